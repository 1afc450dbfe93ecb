/*
 * Defines the bid request sent to the exchange with its nested site, app, device, user and
 * impression objects, plus the image, icon and app-detail types that a bid in the reply carries. A
 * new request comes filled from fixed values and from this machine, so the caller mainly has to
 * add impressions.
 */
using System;
using System.Collections.Generic;

namespace ValvaTo
{
    public class ADXEvritraRequest
    {
        /// <summary>
        /// Fills every member except app and imp: a fixed request id, a fixed site, a device built
        /// from this machine, a fixed user and tmax of 1000. Callers must add ImpItem entries to
        /// imp, which starts empty.
        /// </summary>
        public ADXEvritraRequest() 
        {
            id = "8cffc812598d453194492e75134990e5";

            site = new Site()
            {
                id = "1000",
                name = "享屏",
                domain = "http://www.test.com",
            };
            // The literal "WOW64" is parsed here, not a real browser string, and only the browser
            // version and name it yields go into ua.
            var userAgentParse = new ToolBox.UserAgentParse.UaUnit("WOW64").Parse();
            // os 3 and device_type 3 mean Windows and PC in the codes listed on Device. osv joins
            // Major, Build and Revision and skips Minor, so version 10.0.19045.0 gives
            // "10.19045.0".
            device = new Device()
            {
                ua = $"BrowserVersion/{userAgentParse.BrowserVersion}  BrowserName/{userAgentParse.BrowserName}",
                ip = ComputerHelper.GetIPAddress(),
                os = 3,
                osv = $"{Environment.OSVersion.Version.Major}.{Environment.OSVersion.Version.Build}.{Environment.OSVersion.Version.Revision}",
                device_type = 3
            };
            user = new User()
            {
                id = "C02Z92X3LVDR12345",
                yob = 2000,
                gender = "M",
            };
            tmax = 1000;
        }

        public string id { get; set; }
        public Site site { get; set; }
        /// <summary>
        /// The constructor never sets it, so it stays null unless a caller assigns it; the media is
        /// described through site instead.
        /// </summary>
        public App app { get; set; }
        public Device device { get; set; }
        public User user { get; set; }
        public List<ImpItem> imp { get; set; } = new List<ImpItem>();
        public int tmax { get; set; }
    }
    /// <summary>
    /// One requested slot; slot_id, slot_type, bid_floor, w and h correspond to the camelCase
    /// fields of ADXSLResponseDataItem.
    /// </summary>
    public class ImpItem
    {
        public string id { get; set; }
        public string slot_id { get; set; }
        public int slot_type { get; set; }
        public int bid_floor { get; set; }
        public int w { get; set; }
        public int h { get; set; }
    }

    public class App
    {
        public string id { get; set; }
        public string name { get; set; }
        public string ver { get; set; }
        public string bundle { get; set; }
    }
    public class Site
    {
        /// <summary>
        /// 媒体id 指定为1000
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 媒体名称 传入为： 享屏
        /// </summary>
        public string? name { get; set; }
        /// <summary>
        /// 媒体域名
        /// </summary>
        public string? domain { get; set; }
    }

    public class Device
    {
        /// <summary>
        /// 设备user-agent
        /// </summary>
        public string? ua { get; set; }
        /// <summary>
        /// 设备ip地址
        /// </summary>
        public string ip { get; set; }
        /// <summary>
        /// 设备操作系统：
        ///     0 unknown
        ///     1 android
        ///     2 Windows phone
        ///     3 Windows
        /// </summary>
        public int os { get; set; }
        /// <summary>
        /// 操作系统版本
        /// </summary>
        public string? osv { get; set; }
        /// <summary>
        /// 设备类型：
        ///     0 其他
        ///     1 手机
        ///     2 平板
        ///     3 PC
        ///     4 电视
        ///     5 可穿戴设备
        /// </summary>
        public int device_type { get; set; }
    }

    public class User
    {
        public string id { get; set; }
        /// <summary>
        /// 用户出生年份
        /// </summary>
        public int yob { get; set; }
        /// <summary>
        /// 用户性别：
        ///     M 男
        ///     F 女
        ///     O 其他
        /// </summary>
        public string gender { get; set; }
    }
    /// <summary>
    /// Image, Appicon and Ext are not used by the request: BidItem in the response model holds
    /// them.
    /// </summary>
    public class Image
    {
        /// <summary>
        /// 素材链接服务器
        /// </summary>
        public string url { get; set; }
        /// <summary>
        /// （广告位）宽：像素为单位
        /// </summary>
        public int w { get; set; }
        /// <summary>
        /// （广告位）高：像素为单位
        /// </summary>
        public int h { get; set; }
    }

    public class Appicon
    {
        /// <summary>
        /// 素材链接服务器
        /// </summary>
        public string url { get; set; }
    }

    public class Ext
    {
        /// <summary>
        /// 权限说明链接
        /// </summary>
        public string? app_permission_url { get; set; }
        /// <summary>
        /// 应用版本名称
        /// </summary>
        public string? app_version_name { get; set; }
        /// <summary>
        /// 开发者名称
        /// </summary>
        public string? app_author { get; set; }
        /// <summary>
        /// 隐私政策链接
        /// </summary>
        public string? app_privacy_url { get; set; }
        /// <summary>
        /// APK文件大小（单位：KB）
        /// </summary>
        public int file_size { get; set; }
        /// <summary>
        /// 应用详情页
        /// </summary>
        public string app_info_url { get; set; }
    }
}
