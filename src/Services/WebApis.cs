/*
 * Refit client interfaces, one per area of the backend, plus one for the ad partner's bid server.
 * The class-level Headers attribute applies to every method, so none of them repeats the content
 * type. Route paths are relative, so the host comes from the base address of whatever Refit client
 * is built from each interface.
 */
using System.Threading.Tasks;
using Refit;

namespace ValvaTo.Services
{
    // 后端接口：每个方法把 WebApiHelper 序列化好的 JSON 原样作为请求体发出，返回应答原文。

    /// <summary>
    /// 账号与会员类型
    /// </summary>
    [Headers("Content-Type: application/json")]
    public interface IAccountApi
    {
        [Post("/api/account/register")]
        Task<string> Register([Body] string json);

        [Post("/api/account/query")]
        Task<string> QueryMemberInfo([Body] string json);

        [Post("/api/account/update")]
        Task<string> UpdateMemberInfo([Body] string json);

        [Post("/api/member/types")]
        Task<string> QueryMemberTypes([Body] string json);
    }

    /// <summary>
    /// 广告位
    /// </summary>
    [Headers("Content-Type: application/json")]
    public interface IAdvertisingApi
    {
        [Post("/api/ad/slot")]
        Task<string> GetAdvertisingInfo([Body] string json);
    }

    /// <summary>
    /// 合作方广告服务器（ApiEvritraUrl），应答不带 ApiResultDto 外壳
    /// </summary>
    [Headers("Content-Type: application/json")]
    public interface IEvritraApi
    {
        [Post("/adx/bid")]
        Task<string> GetAd([Body] string json);
    }

    /// <summary>
    /// 订单与支付
    /// </summary>
    [Headers("Content-Type: application/json")]
    public interface IOrderApi
    {
        /// <summary>
        /// The orderNo in the reply is the key that the query, pay, result and cancel routes below
        /// look the order up by.
        /// </summary>
        [Post("/api/order/create")]
        Task<string> CreateOrder([Body] string json);

        [Post("/api/order/query")]
        Task<string> QueryOrderDetail([Body] string json);

        [Post("/api/order/pay")]
        Task<string> OrderPay([Body] string json);

        /// <summary>
        /// The state in the reply is 0 for unpaid, 1 for paid and 2 for cancelled, as ApiStandIn
        /// answers it.
        /// </summary>
        [Post("/api/order/result")]
        Task<string> GetPaymentResult([Body] string json);

        [Post("/api/order/cancel")]
        Task<string> OrderCancel([Body] string json);
    }

    /// <summary>
    /// 版本更新
    /// </summary>
    [Headers("Content-Type: application/json")]
    public interface IUpdateApi
    {
        [Post("/api/app/update")]
        Task<string> GetAppUpdate([Body] string json);
    }
}
