/*
 * Every backend request body uses this wrapper. The payload of type T goes in data, next to the
 * fields that describe the app and the device.
 */
namespace ValvaTo.Model
{
    /// <summary>
    /// 接口请求的统一格式：应用与设备信息，加上 data 中的请求内容
    /// </summary>
    public class SendDto<T>
    {
        public string? companyId { get; set; }
        public string? osType { get; set; }
        public string? osVersion { get; set; }
        public string? appId { get; set; }
        public int appVersionCode { get; set; }
        public string? appVersionName { get; set; }
        public string? deviceModel { get; set; }
        public string? deviceManufactor { get; set; }
        public string? deviceId { get; set; }
        public T? data { get; set; }
    }
}
