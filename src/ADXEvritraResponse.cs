using System.Collections.Generic;
using Newtonsoft.Json;

namespace ValvaTo
{
    /// <summary>
    /// Reply to ADXEvritraRequest; seatbid may be null, so check it before reading bids.
    /// </summary>
    public class ADXEvritraResponse
    {
        /// <summary>
        /// 错误码，0为正常返回
        /// </summary>
        public int errorcode { get; set; } = 0;
        /// <summary>
        /// 响应请求ID
        /// </summary>
        public string? id { get; set; }
        /// <summary>
        /// 可竞价广告商
        /// </summary>
        public List<SeatbidItem>? seatbid { get; set; }
        /// <summary>
        /// A normal reply that holds a first bid (seatbid[0].bid[0]), which the ad code reads.
        /// </summary>
        [JsonIgnore]
        public bool HasBid => errorcode == 0 && seatbid?.Count > 0 && seatbid[0].bid?.Count > 0;
    }

    public class SeatbidItem
    {
        public List<BidItem> bid { get; set; }
    }

    /// <summary>
    /// One offered ad: the tracking URL lists belong to the listed ad events, and any list may be
    /// absent from the reply.
    /// </summary>
    public class BidItem
    {
        public string id { get; set; }
        public List<string> imp_tracks { get; set; }
        public List<string> click_tracks { get; set; }
        public List<string> down_start_tracks { get; set; }
        public List<string> dp_tracks { get; set; }
        public List<string> ad_close_tracks { get; set; }
        public List<string> down_complete_tracks { get; set; }
        public List<string> install_start_tracks { get; set; }
        public List<string> install_complete_tracks { get; set; }
        public string appname { get; set; }
        public string bundle { get; set; }
        public Image image { get; set; }
        public List<Image> images { get; set; }
        public Appicon appicon { get; set; }
        public string title { get; set; }
        public string des { get; set; }
        public string universal_link { get; set; }
        public bool is_deep { get; set; }
        public string deeplink { get; set; }
        public bool is_download { get; set; }
        public string file_url { get; set; }
        public string landing_url { get; set; }
        public int macro { get; set; }
        public int price { get; set; }
        public Ext ext { get; set; }
    }
}
