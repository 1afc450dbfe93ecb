using System.Text.Json.Serialization;

namespace ValvaTo
{
    /// <summary>
    /// Description of an ad slot as returned by the service.
    /// </summary>
    public class ADXEvritraNATIVEResponse
    {

        public string id { get; set; }
        /// <summary>
        /// 请求的广告位ID
        /// </summary>
        public string slotId { get; set; }
        public int slotType { get; set; }
        /// <summary>
        /// bidFloor
        /// </summary>
        public int bidFloor { get; set; }
        /// <summary>
        /// 请求的广告位宽度
        /// </summary>
        public int w { get; set; }
        /// <summary>
        /// 请求的广告位高度
        /// </summary>
        public int h { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string createTime { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public string updateTime { get; set; }
        /// <summary>
        /// 厂商ID
        /// </summary>
        public string manufacturerId { get; set; }
        /// <summary>
        /// appId
        /// </summary>
        public string appId { get; set; }
        /// <summary>
        /// 设备类型ID
        /// </summary>
        public string deviceTypeId { get; set; }
        /// <summary>
        /// 应用市场ID
        /// </summary>
        public string evritraAppId { get; set; }
    }
}
