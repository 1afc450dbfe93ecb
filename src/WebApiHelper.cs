/*
 * Client for the app's HTTP APIs, reached through one lazily created shared instance. Each public
 * method builds a Refit client for an API interface at a stored base URL, wraps its argument with
 * app and device fields through GetDefaultSendDto, sends it as JSON, and unpacks the reply with
 * ConvertTarget. ConvertTarget gives null on a blank body, a code other than 200, or empty data.
 * GetAdvertisingInfo sends its request unwrapped, and GetAdFromEvritra uses the second base URL
 * and parses the whole reply without the code and data envelope.
 */
namespace ValvaTo
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using ValvaTo.Helper.Log;
    using ValvaTo.Model;
    using ValvaTo.Services;
    using Refit;

    public class WebApiHelper
    {
        private static WebApiHelper? _webApiHelper;

        public static WebApiHelper Instance
        {
            get
            {
                // Created on first access and never replaced afterwards.
                if (_webApiHelper == null)
                    _webApiHelper = new WebApiHelper();

                return _webApiHelper;
            }
        }

        /// <summary>
        /// Both base URLs are read from AppService once, when the shared instance is built, so
        /// later changes there are not seen by it.
        /// </summary>
        private readonly string _apiServerUrl = AppService.Instance.ApiServerUrl;
        private readonly string _apiEvritraUrl = AppService.Instance.ApiEvritraUrl;

        #region 账号api

        /// <summary>
        /// 注册新账号
        /// </summary>
        /// <param name="registerDto"></param>
        /// <returns></returns>
        public async Task<AccountDto?> Register(AccountDto registerDto)
        {
            var apiUrl = _apiServerUrl;
            // A new Refit client is generated on every call; each method below repeats this
            // pattern.
            var api = RestService.For<IAccountApi>(apiUrl);
            var responseResult = await api.Register(GetDefaultSendDto(registerDto).ToJson());
            return ConvertTarget<AccountDto?>(responseResult);
        }

        /// <summary>
        /// 查询账号
        /// </summary>
        public async Task<AccountDto?> QueryMemberInfo(AccountDto info)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IAccountApi>(apiUrl);
            var responseResult = await api.QueryMemberInfo(GetDefaultSendDto(info).ToJson());
            // A blank reply gives null here; ConvertTarget would return null for it as well.
            if (!string.IsNullOrWhiteSpace(responseResult))
            {
                return ConvertTarget<AccountDto?>(responseResult);
            } 
            
            return null;
        }

        /// <summary>
        /// 修改账号信息
        /// </summary>
        public async Task<AccountDto?> UpdataMemberInfo(AccountDto accountDto)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IAccountApi>(apiUrl);
            var responseResult = await api.UpdateMemberInfo(GetDefaultSendDto(accountDto).ToJson());
            return ConvertTarget<AccountDto?>(responseResult);
        }

        /// <summary>
        /// 查询用户会员类型
        /// </summary>
        public async Task<List<MemberDto>?> QueryMemberTypes(AccountDto info)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IAccountApi>(apiUrl);
            var responseResult = await api.QueryMemberTypes(GetDefaultSendDto(info).ToJson());
            return ConvertTarget<List<MemberDto>?>(responseResult);
        }
        #endregion

        #region 广告API

        /// <summary>
        /// 查询广告信息
        /// </summary>
        public async Task<List<ADXSLResponseDataItem>?> GetAdvertisingInfo(ADXSLRequest info)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IAdvertisingApi>(apiUrl);
            // Unlike the other server calls, the request is serialized as it is, without the
            // SendDto fields.
            var responseResult = await api.GetAdvertisingInfo(info.ToJson());
            return ConvertTarget<List<ADXSLResponseDataItem>?>(responseResult);
        }

        /// <summary>
        /// 从合作方广告服务器获取广告信息
        /// </summary>
        public async Task<ADXEvritraResponse?> GetAdFromEvritra(ADXEvritraRequest info)
        {
            var apiUrl = _apiEvritraUrl;
            var api = RestService.For<IEvritraApi>(apiUrl);
            var jsonData = info.ToJson();
            // The request JSON is logged before sending, and the raw reply is written to Trace
            // afterwards.
            LogHelper.Info("从Lenovo服务器获取广告信息----jsonData：" + jsonData);
            var responseResult = await api.GetAd(jsonData);
            Trace.WriteLine(responseResult);
            // The reply is parsed directly as ADXEvritraResponse, with no check of a code or data
            // envelope.
            return responseResult.FromJson<ADXEvritraResponse?>();
        }

        #endregion

        #region 订单相关api

        /// <summary>
        /// 创建订单
        /// </summary>
        /// <returns></returns>
        public async Task<OrderDto?> CreateOrder(OrderDto orderInfo)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IOrderApi>(apiUrl);
            var responseResult = await api.CreateOrder(GetDefaultSendDto(orderInfo).ToJson());

            return ConvertTarget<OrderDto?>(responseResult);
        }

        /// <summary>
        /// 查询订单信息
        /// </summary>
        /// <returns></returns>
        public async Task<OrderDto?> QueryOrderDetail(OrderDto orderInfo)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IOrderApi>(apiUrl);
            var responseResult = await api.QueryOrderDetail(GetDefaultSendDto(orderInfo).ToJson());

            return ConvertTarget<OrderDto?>(responseResult);
        }

        /// <summary>
        /// 订单支付
        /// </summary>
        /// <returns></returns>
        public async Task<OrderDto?> OrderPay(OrderDto orderInfo)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IOrderApi>(apiUrl);
            var responseResult = await api.OrderPay(GetDefaultSendDto(orderInfo).ToJson());

            return ConvertTarget<OrderDto?>(responseResult);
        }

        /// <summary>
        /// 第三方检查支付结果
        /// </summary>
        /// <returns></returns>
        public async Task<OrderPaymentResult?> GetPaymentResult(OrderDto orderInfo)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IOrderApi>(apiUrl);
            var responseResult = await api.GetPaymentResult(GetDefaultSendDto(orderInfo).ToJson());

            return ConvertTarget<OrderPaymentResult?>(responseResult);
        }

        /// <summary>
        /// 取消订单
        /// </summary>
        /// <returns></returns>
        public async Task<OrderDto?> OrderCancel(OrderDto orderInfo)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IOrderApi>(apiUrl);
            var responseResult = await api.OrderCancel(GetDefaultSendDto(orderInfo).ToJson());
            return ConvertTarget<OrderDto?>(responseResult);
        }
        #endregion

        /// <summary>
        /// 检查软件升级
        /// </summary>
        public async Task<VersionUpdateInfo?> GetAppUpdate(AccountDto account)
        {
            var apiUrl = _apiServerUrl;
            var api = RestService.For<IUpdateApi>(apiUrl);
            var responseResult = await api.GetAppUpdate(GetDefaultSendDto(account).ToJson());
            return ConvertTarget<VersionUpdateInfo?>(responseResult);
        }

        #region private

        /// <summary>
        /// 向发送数据的类中，添加默认的参数
        /// </summary>
        private SendDto<T> GetDefaultSendDto<T>(T t)
        {
            // Reads AppService and ServiceSystem on every call, so these fields carry their values
            // at send time, unlike the base URLs; the caller's object goes in data.
            var res = new SendDto<T>();
            res.companyId = AppService.Instance.CompanyId;
            res.osType = AppService.Instance.OsType;
            res.osVersion = AppService.Instance.OsVersion;
            res.appId = AppService.Instance.EvritraAppId;
            res.appVersionCode = AppService.Instance.GetVersionCode();
            res.appVersionName = AppService.Instance.AppVersionName;
            res.deviceModel = ServiceSystem.ComputerSystemProduct;
            res.deviceManufactor = ServiceSystem.BrandName;
            res.deviceId = ServiceSystem.SN;
            res.data = t;
            return res;
        }

        /// <summary>
        /// 将接口获取的json转类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="responseResult"></param>
        private static T? ConvertTarget<T>(string responseResult)
        {
            // Empty or whitespace replies give default, which is null for the nullable targets
            // used here.
            if (string.IsNullOrWhiteSpace(responseResult))
            {
                return default;
            }

            // The reply must be the ApiResultDto envelope; data is turned back into text with
            // ToString and parsed a second time as T, so this relies on the parsed data object
            // printing as JSON.
            var apiResult = responseResult.FromJson<ApiResultDto?>();
            var responseData = apiResult?.data?.ToString();
            // A null envelope makes code null, which is not 200, so it also gives default:
            // {"code":200,"data":{...}} yields a T, while {"code":500,...} or code 200 with null
            // data yields default.
            if (apiResult?.code != 200 || string.IsNullOrEmpty(responseData))
                return default;
            else
                return responseData.FromJson<T?>();
        }
        #endregion
    }

    /// <summary>
    /// 返回值统一格式
    /// </summary>
    public class ApiResultDto
    {
        /// <summary>
        /// ConvertTarget compares this with 200; any other value makes the calling method return
        /// null.
        /// </summary>
        public int code { get; set; }
        public string? msg { get; set; }

        /// <summary>
        /// Kept as object so any JSON shape can be held until ConvertTarget re-parses it into the
        /// requested type.
        /// </summary>
        public object? data { get; set; }
    }
}
