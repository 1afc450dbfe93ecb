/*
 * Request body whose fields all start at fixed defaults except data, which stays null until set;
 * ADXSLRequestSlotType carries the slot type, "BANNER" by default.
 */
namespace ValvaTo
{
    public class ADXSLRequest
    {
        //公司名称
        public string companyId { get; set; } = "GALRORA0001";
        //操作系统类型
        public string osType { get; set; } = "Windows";
        //操作系统版本
        public string osVersion { get; set; } = "windows11";
        public string appId { get; set; } = "com.galrora.valvato";
        public int appVersionCode { get; set; } = 1;
        public string appVersionName { get; set; } = "ValvaTo";
        public string deviceModel { get; set; } = "com.galrora.valvato";
        public string deviceManufactor { get; set; } = "Evritra";
        public ADXSLRequestSlotType data { get; set; }

    }

    public class ADXSLRequestSlotType
    {
        //广告类型，如 BANNER 类型
        public string slot_type { get; set; } = "BANNER";
    }
}
