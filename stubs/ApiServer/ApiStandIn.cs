// Stand-in for the app's web API and the ad partner's bid server, which cannot be had here: a small HTTP server
// that serves, from memory, the routes the Refit interfaces in src/Services/WebApis.cs declare.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace ApiServer
{
    /// <summary>
    /// The app's API answers in the envelope {code, msg, data}, code 200 for success; the partner's bid reply
    /// comes raw. Order states: 0 unpaid, 1 paid, 2 cancelled. Nothing is ever paid here: an order stays unpaid
    /// until a test calls MarkPaid on this object, which also makes its buyer a member. The newest version is the
    /// one in app-version.json, until a test holds another.
    /// </summary>
    public class ApiStandIn
    {
        private const int Unpaid = 0, Paid = 1, Cancelled = 2;

        // 1x1 transparent PNG, the image of every ad
        private static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

        // slot type asked -> slot id, slot type number, width, height
        private static readonly Dictionary<string, (string id, int type, int w, int h)> Slots = new()
        {
            ["SPLASH"] = ("4015801", 2, 1280, 720),
            ["NATIVE"] = ("4015802", 3, 640, 360),
        };

        private readonly WebApplication _app;
        private readonly object _lock = new();
        private readonly Dictionary<string, JsonObject> _accounts = new();
        private readonly Dictionary<string, JsonObject> _orders = new();
        private int _orderCount;
        private JsonNode? _newestVersion = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "app-version.json")));

        /// <summary>
        /// Takes ASP.NET Core's arguments (e.g. --urls http://127.0.0.1:5080); without --urls it listens on a
        /// free loopback port.
        /// </summary>
        public ApiStandIn(params string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls("http://127.0.0.1:0");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            _app = builder.Build();
            MapRoutes();
        }

        /// <summary>
        /// The address it listens on, ending in '/', once started.
        /// </summary>
        public string BaseUrl => _app.Urls.First().TrimEnd('/') + "/";

        /// <summary>
        /// Starts listening and returns BaseUrl.
        /// </summary>
        public string Start()
        {
            _app.StartAsync().GetAwaiter().GetResult();
            return BaseUrl;
        }

        public void Run()
        {
            _app.Run();
        }

        /// <summary>
        /// Marks an unpaid order paid, as the payment provider would, and makes its buyer a member; false for an
        /// unknown or cancelled order or an unknown buyer.
        /// </summary>
        public bool MarkPaid(string orderNo, string evritraUserId)
        {
            lock (_lock)
            {
                if (!_orders.TryGetValue(orderNo, out var order) || (int?)order["state"] == Cancelled
                    || !_accounts.TryGetValue(evritraUserId, out var buyer))
                    return false;
                order["state"] = Paid;
                buyer["isMember"] = 1;
                return true;
            }
        }

        /// <summary>
        /// Holds the version (versionCode, versionName, downloadUrl, updateText) that the update check answers.
        /// </summary>
        public void HoldNewestVersion(JsonObject version)
        {
            lock (_lock)
                _newestVersion = version;
        }

        private void MapRoutes()
        {
            // accounts, keyed by evritraUserId
            Post("/api/account/register", (data, _, _) =>
            {
                if (data is not JsonObject account || string.IsNullOrEmpty((string?)account["evritraUserId"]))
                    return Fail(400, "evritraUserId is required");
                account["isMember"] = 0;
                account["memberExpirationDate"] = null;
                _accounts[(string)account["evritraUserId"]!] = account;
                return Ok(account.DeepClone());
            });
            Post("/api/account/query", (data, _, _) =>
                FindAccount(data) is { } account ? Ok(account.DeepClone()) : Fail(404, "no such account"));
            Post("/api/account/update", (data, _, _) =>
            {
                if (FindAccount(data) is not { } account)
                    return Fail(404, "no such account");
                // only the profile is taken from the client; membership is the server's
                foreach (var name in new[] { "evritraUserToken", "userName", "alias", "avatar" })
                    account[name] = data![name]?.DeepClone();
                return Ok(account.DeepClone());
            });
            Post("/api/member/types", (_, _, _) =>
                Ok(JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "member-plans.json")))));

            // orders, keyed by orderNo
            Post("/api/order/create", (data, _, _) =>
            {
                var order = data as JsonObject ?? new JsonObject();
                order["orderNo"] = $"{DateTime.Now:yyyyMMddHHmmss}{++_orderCount:D4}";
                order["state"] = Unpaid;
                _orders[(string)order["orderNo"]!] = order;
                return Ok(order.DeepClone());
            });
            Post("/api/order/query", (data, _, _) =>
                FindOrder(data) is { } order ? Ok(order.DeepClone()) : Fail(404, "no such order"));
            Post("/api/order/pay", (data, _, request) =>
            {
                if (FindOrder(data) is not { } order)
                    return Fail(404, "no such order");
                order["payment"] = data!["payment"]?.DeepClone();
                order["payUrl"] = $"{BaseOf(request)}pay/{order["orderNo"]}";
                return Ok(order.DeepClone());
            });
            Post("/api/order/result", (data, _, _) =>
                FindOrder(data) is { } order
                    ? Ok(new JsonObject { ["orderNo"] = order["orderNo"]?.DeepClone(), ["state"] = order["state"]?.DeepClone() })
                    : Fail(404, "no such order"));
            Post("/api/order/cancel", (data, _, _) =>
            {
                if (FindOrder(data) is not { } order)
                    return Fail(404, "no such order");
                if ((int?)order["state"] == Unpaid)
                    order["state"] = Cancelled;
                return Ok(order.DeepClone());
            });

            // update check: the newest version held
            Post("/api/app/update", (_, _, _) => Ok(_newestVersion?.DeepClone()));

            // ad slot: the body is the slot request itself, not wrapped in data
            Post("/api/ad/slot", (_, body, _) =>
            {
                var asked = (string?)body["data"]?["slot_type"] ?? "";
                if (!Slots.TryGetValue(asked, out var slot))
                    return Fail(404, "no slot of type " + asked);
                return Ok(new JsonArray(new JsonObject
                {
                    ["id"] = slot.id, ["slotId"] = slot.id, ["slotType"] = slot.type, ["bidFloor"] = 0,
                    ["w"] = slot.w, ["h"] = slot.h, ["evritraAppId"] = "1000",
                }));
            });

            // the partner's bid server: one bid for the first imp, answered raw
            _app.MapPost("/adx/bid", async (HttpRequest request) =>
            {
                var bidRequest = JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync()) as JsonObject;
                var reply = new JsonObject { ["errorcode"] = 0, ["id"] = bidRequest?["id"]?.DeepClone() };
                if (bidRequest?["imp"] is not JsonArray { Count: > 0 } imps)
                {
                    reply["errorcode"] = 1;
                    return Results.Content(reply.ToJsonString(), "application/json");
                }
                var imp = imps[0]!;
                var track = $"{BaseOf(request)}adx/track/{imp["slot_id"]}";
                reply["seatbid"] = new JsonArray(new JsonObject
                {
                    ["bid"] = new JsonArray(new JsonObject
                    {
                        ["id"] = Guid.NewGuid().ToString("N"),
                        ["imp_tracks"] = new JsonArray($"{track}/imp?ts=__TSS__"),
                        ["click_tracks"] = new JsonArray($"{track}/click?ts=__TSS__"),
                        ["ad_close_tracks"] = new JsonArray($"{track}/close?ts=__TSS__"),
                        ["image"] = new JsonObject
                        {
                            ["url"] = $"{BaseOf(request)}adx/image/{imp["slot_id"]}.png",
                            ["w"] = imp["w"]?.DeepClone(), ["h"] = imp["h"]?.DeepClone(),
                        },
                        ["title"] = "ValvaTo",
                        ["des"] = "",
                        ["price"] = imp["bid_floor"]?.DeepClone(),
                    }),
                });
                return Results.Content(reply.ToJsonString(), "application/json");
            });
            _app.MapGet("/adx/image/{name}", (string name) => Results.Bytes(BlankPng, "image/png"));
            _app.MapGet("/adx/track/{**path}", (string path) => Results.Ok());
        }

        /// <summary>
        /// Maps a POST whose body is JSON; the handler gets the body's data, the body and the request, under the
        /// lock.
        /// </summary>
        private void Post(string route, Func<JsonNode?, JsonObject, HttpRequest, IResult> handler)
        {
            _app.MapPost(route, async (HttpRequest request) =>
            {
                var body = JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync()) as JsonObject ?? new JsonObject();
                lock (_lock)
                    return handler(body["data"], body, request);
            });
        }

        private JsonObject? FindAccount(JsonNode? data)
        {
            return _accounts.GetValueOrDefault((string?)data?["evritraUserId"] ?? "");
        }

        private JsonObject? FindOrder(JsonNode? data)
        {
            return _orders.GetValueOrDefault((string?)data?["orderNo"] ?? "");
        }

        private static string BaseOf(HttpRequest request)
        {
            return $"{request.Scheme}://{request.Host}/";
        }

        private static IResult Ok(JsonNode? data)
        {
            return Reply(200, "ok", data);
        }

        private static IResult Fail(int code, string msg)
        {
            return Reply(code, msg, null);
        }

        private static IResult Reply(int code, string msg, JsonNode? data)
        {
            var envelope = new JsonObject { ["code"] = code, ["msg"] = msg, ["data"] = data };
            return Results.Content(envelope.ToJsonString(), "application/json");
        }
    }
}
