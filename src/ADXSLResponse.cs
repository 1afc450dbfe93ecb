/*
 * Reply with a status code, an optional message and a list of slot records, each giving a slot's
 * ids, type, floor price, width and height; slotId, slotType, bidFloor, w and h line up with
 * ImpItem in the bid request.
 */
using System.Collections.Generic;

namespace ValvaTo
{
    public class ADXSLResponse
    {
        public int code { get; set; }
        public string? msg { get; set; }
        public List<ADXSLResponseDataItem> data { get; set; }
    }

    public class ADXSLResponseDataItem
    {
        public string id { get; set; }
        /// <summary>
        /// 再次返回请求的广告位ID
        /// </summary>
        public string slotId { get; set; }
        public int slotType { get; set; }
        /// <summary>
        /// 向ADX系统注册时得到的广告位底价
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
        /// The timestamps stay raw strings; nothing here parses them.
        /// </summary>
        public string createTime { get; set; }
        public string updateTime { get; set; }
        public string manufacturerId { get; set; }
        /// <summary>
        /// 享屏的appId
        /// </summary>
        public string appId { get; set; }
        public string deviceTypeId { get; set; }
        public string evritraAppId { get; set; }
    }
}
