/*
 * Sends app analytics events through a native analytics library, using one shared instance whose
 * constructor configures that library. Each public Action method stands for one event code: it
 * picks a category string ("report", "show" or "click") and a private Track helper. The helper
 * gathers the current user info as JSON plus the method's arguments as key/value pairs, then
 * passes them with the code's enum name to the native TrackEvent call. Building the user info
 * reads login status from LoginService.Instance on every event, so the first event can create that
 * singleton, whose Login in turn reports A1002 and A1003 through this class.
 */
using ValvaTo.Services;
using System;
using System.Collections.Generic;
using System.Web;

namespace ValvaTo
{
    /// <summary>
    /// Singleton over the native analytics library. Each event carries evritra_id_info plus zero
    /// to three string properties chosen by the Track helper used.
    /// </summary>
    public class LudpService
    {
        private static LudpService instance;

        public static LudpService Instance
        {
            get
            {
                // Created on the first read and reused afterwards, so the native library is
                // configured once through this path.
                if (instance == null)
                    instance = new LudpService();

                return instance;
            }
        }


        /// <summary>
        /// The constructor calls Initialize unconditionally, so a second instance built with new
        /// configures the native library again.
        /// </summary>
        public LudpService()
        {
            Initialize();
        }

        public void Initialize()
        {
            LUDP_CONFIG ludpConfig = new LUDP_CONFIG
            {
                AppToken = "YOUR_LUDP_APP_TOKEN",
                AppVersionName = "0.0.3",
                AppVersionCode = 3,
                CustomProxy = false,
                LogLevel = 2,
                CacheMaxSize = 0
            };

            // Initialize is public, so calling it directly sends the same configuration to the
            // native library a second time.
            LudpNativeMethods.Initialize2(IntPtr.Zero, ludpConfig);
        }

        public void Finish()
        {
            LudpNativeMethods.Finish(true);
        }

        public string EvritraInfoJsonData()
        {
            string json = "";
            // IsLogin queries the native login status on each call, so every tracked event
            // performs that query before its properties are built.
            if (LoginService.Instance.IsLogin == false)
            {
                // Signed-out users get all three fields empty, so member is "" here, unlike the
                // "no" a signed-in non-member gets.
                json = "{\"lenovoid\":\"\", \"username\":\"\", \"member\":\"\"}";
            }
            else
            {
                // A null Account interpolates to "", giving empty id and name; both are escaped
                // as JSON string text. member is "yes" only when isMember is exactly 1, so a
                // signed-in user whose Account is null reports "no".
                string lenovoid = HttpUtility.JavaScriptStringEncode($"{AppService.Instance.Account?.evritraUserId}");
                string username = HttpUtility.JavaScriptStringEncode($"{AppService.Instance.Account?.userName}");
                string member = AppService.Instance.Account?.isMember == 1 ? "yes" : "no";
                // The escaped values are wrapped in quotes by hand; for example a user name a"b is
                // written as a\"b, which keeps the JSON valid.
                json = "{\"lenovoid\":\"" + lenovoid + "\", \"username\":\"" + username + "\", \"member\":\"" + member + "\"}";
            }
            return json;
        }

        /// <summary>
        /// All Track helpers share the same shape: evritra_id_info first, then their extra keys in
        /// the order added. The keys "type", "from", "source", "status", "appState" and "error" are
        /// fixed strings, and changing one reports the data under a different name.
        /// </summary>
        private void TrackEvent(string sCategory, LudpActionType actionType)
        {
            // A fresh list is built for every event; actionType.ToString() yields the enum
            // member's name, so LudpActionType.I1000 is sent as the text I1000.
            List<Tuple<string, string>> json = new List<Tuple<string, string>>();
            json.Add(new Tuple<string, string>("evritra_id_info", EvritraInfoJsonData()));
            // Every helper in this class passes an empty string and 0 as the third and fourth
            // native arguments.
            LudpNativeMethods.TrackEvent(sCategory, actionType.ToString(), "", 0, json);
        }

        private void TrackEventError(string sCategory, LudpActionType actionType, string errorStr)
        {
            List<Tuple<string, string>> json = new List<Tuple<string, string>>();
            json.Add(new Tuple<string, string>("evritra_id_info", EvritraInfoJsonData()));
            // The error text is added as given, right after the user info.
            json.Add(new Tuple<string, string>("error", errorStr));
            LudpNativeMethods.TrackEvent(sCategory, actionType.ToString(), "", 0, json);
        }

        private void TrackEventType(string sCategory, LudpActionType actionType, string typeStr)
        {
            List<Tuple<string, string>> json = new List<Tuple<string, string>>();
            json.Add(new Tuple<string, string>("evritra_id_info", EvritraInfoJsonData()));
            // Used for single-value events such as F1001's Y/N login flag and L1000's popup type.
            json.Add(new Tuple<string, string>("type", typeStr));
            LudpNativeMethods.TrackEvent(sCategory, actionType.ToString(), "", 0, json);
        }

        private void TrackEventSource(string sCategory, LudpActionType actionType, string sourceStr)
        {
            List<Tuple<string, string>> json = new List<Tuple<string, string>>();
            json.Add(new Tuple<string, string>("evritra_id_info", EvritraInfoJsonData()));
            // Source is the only extra key; most T-series video events use this helper.
            json.Add(new Tuple<string, string>("source", sourceStr));
            LudpNativeMethods.TrackEvent(sCategory, actionType.ToString(), "", 0, json);
        }

        private void TrackEventSourceType(string sCategory, LudpActionType actionType, string sourceStr, string typeStr)
        {
            List<Tuple<string, string>> json = new List<Tuple<string, string>>();
            json.Add(new Tuple<string, string>("evritra_id_info", EvritraInfoJsonData()));
            // Key order here is source, then type; T1006 and T1015 use it.
            json.Add(new Tuple<string, string>("source", sourceStr));
            json.Add(new Tuple<string, string>("type", typeStr));
            LudpNativeMethods.TrackEvent(sCategory, actionType.ToString(), "", 0, json);
        }

        private void TrackEventFrom(string sCategory, LudpActionType actionType, string formStr)
        {
            List<Tuple<string, string>> json = new List<Tuple<string, string>>();
            json.Add(new Tuple<string, string>("evritra_id_info", EvritraInfoJsonData()));
            // The parameter is named formStr but the key sent is "from"; callers pass their from
            // argument straight through.
            json.Add(new Tuple<string, string>("from", formStr));
            LudpNativeMethods.TrackEvent(sCategory, actionType.ToString(), "", 0, json);
        }

        private void TrackEventTypeFrom(string sCategory, LudpActionType actionType, string typeStr, string formStr)
        {
            List<Tuple<string, string>> json = new List<Tuple<string, string>>();
            json.Add(new Tuple<string, string>("evritra_id_info", EvritraInfoJsonData()));
            // This helper and TrackEventFromType send the same two keys and differ only in order:
            // type comes before from here.
            json.Add(new Tuple<string, string>("type", typeStr));
            json.Add(new Tuple<string, string>("from", formStr));
            LudpNativeMethods.TrackEvent(sCategory, actionType.ToString(), "", 0, json);
        }

        private void TrackEventFromType(string sCategory, LudpActionType actionType, string formStr, string typeStr)
        {
            List<Tuple<string, string>> json = new List<Tuple<string, string>>();
            json.Add(new Tuple<string, string>("evritra_id_info", EvritraInfoJsonData()));
            // Here from comes before type; A1000, AD1012 and HY1001 use this order.
            json.Add(new Tuple<string, string>("from", formStr));
            json.Add(new Tuple<string, string>("type", typeStr));
            LudpNativeMethods.TrackEvent(sCategory, actionType.ToString(), "", 0, json);
        }

        private void TrackEventFromTypeError(string sCategory, LudpActionType actionType, string formStr, string typeStr, string errorStr)
        {
            List<Tuple<string, string>> json = new List<Tuple<string, string>>();
            json.Add(new Tuple<string, string>("evritra_id_info", EvritraInfoJsonData()));
            json.Add(new Tuple<string, string>("from", formStr));
            json.Add(new Tuple<string, string>("type", typeStr));
            // The only helper with three extra keys; L1011 uses it to report a failed login's
            // from, type and error.
            json.Add(new Tuple<string, string>("error", errorStr));
            LudpNativeMethods.TrackEvent(sCategory, actionType.ToString(), "", 0, json);
        }

        private void TrackEventStatus(string sCategory, LudpActionType actionType, string statusStr)
        {
            List<Tuple<string, string>> json = new List<Tuple<string, string>>();
            json.Add(new Tuple<string, string>("evritra_id_info", EvritraInfoJsonData()));
            // F1002 uses this with the status text its caller passes in.
            json.Add(new Tuple<string, string>("status", statusStr));
            LudpNativeMethods.TrackEvent(sCategory, actionType.ToString(), "", 0, json);
        }

        private void TrackEventTypeStatus(string sCategory, LudpActionType actionType, string typeStr, string statusStr)
        {
            List<Tuple<string, string>> json = new List<Tuple<string, string>>();
            json.Add(new Tuple<string, string>("evritra_id_info", EvritraInfoJsonData()));
            // Type goes before status; the two-argument L1001 overload uses this.
            json.Add(new Tuple<string, string>("type", typeStr));
            json.Add(new Tuple<string, string>("status", statusStr));
            LudpNativeMethods.TrackEvent(sCategory, actionType.ToString(), "", 0, json);
        }

        private void TrackEventAppStateStatus(string sCategory, LudpActionType actionType, string appStateStr, string statusStr)
        {
            List<Tuple<string, string>> json = new List<Tuple<string, string>>();
            json.Add(new Tuple<string, string>("evritra_id_info", EvritraInfoJsonData()));
            // T1016 is the only caller and passes its app state and status strings through
            // unchanged.
            json.Add(new Tuple<string, string>("appState", appStateStr));
            json.Add(new Tuple<string, string>("status", statusStr));
            LudpNativeMethods.TrackEvent(sCategory, actionType.ToString(), "", 0, json);
        }


        //点击注册
        public void ActionI1000()
        {
            // The category is the first native argument, so the same action code sent with another
            // category arrives as a different category/action pair.
            TrackEvent("report", LudpActionType.I1000);
        }

        //点击登录
        public void ActionI1001()
        {
            TrackEvent("report", LudpActionType.I1001);
        }

        //点击服务条款
        public void ActionI1002()
        {
            // I1002 to I1004 go under "show", while I1005 to I1007 go under "click".
            TrackEvent("show", LudpActionType.I1002);
        }

        //点击app信息展示 
        public void ActionI1003()
        {
            TrackEvent("show", LudpActionType.I1003);
        }

        //点击关注微信公众号 
        public void ActionI1004()
        {
            TrackEvent("show", LudpActionType.I1004);
        }

        //点击返回
        public void ActionI1005()
        {
            TrackEvent("click", LudpActionType.I1005);
        }

        //点击关注
        public void ActionI1006()
        {
            TrackEvent("click", LudpActionType.I1006);
        }

        //点击不在提示
        public void ActionI1007()
        {
            TrackEvent("click", LudpActionType.I1007);
        }

        //app下载/安装/打开 相关页面
        public void ActionU1000()
        {
            // U1000 to U1002 use "show" and U1003 and U1004 use "click", none with extra keys.
            TrackEvent("show", LudpActionType.U1000);
        }

        //点击下载安装
        public void ActionU1001()
        {
            TrackEvent("show", LudpActionType.U1001);
        }

        //点击立即打开
        public void ActionU1002()
        {
            TrackEvent("show", LudpActionType.U1002);
        }
        //点击下次更新
        public void ActionU1003()
        {
            TrackEvent("click", LudpActionType.U1003);
        }

        //点击前往下载
        public void ActionU1004()
        {
            TrackEvent("click", LudpActionType.U1004);
        }

        //应用启动回传
        public void ActionSS0000()
        {
            // If Account has not been set yet, a signed-in user's id and name go out empty in this
            // event.
            TrackEvent("report", LudpActionType.SS0000);
        }

        //会员35天免费试用-二维码弹窗-点击曝光
        public void ActionF1000()
        {
            TrackEvent("report", LudpActionType.F1000);
        }

        //笔记优化-云同步-Notebook端-点击免费试用
        public void ActionF1001()
        {
            // The login flag is worked out at send time, Y when the native status reads online and
            // N otherwise, and sent under the type key.
            var message = LoginService.Instance.IsLogin ? "Y" : "N";
            TrackEventType("report", LudpActionType.F1001, message);
        }

        //会员35天免费试用-有Y/N/F权益的状态
        public void ActionF1002(string statusStr)
        {
            var message = LoginService.Instance.IsLogin ? "Y" : "N";
            // Only statusStr is sent, under the status key, alongside the user info.
            TrackEventStatus("report", LudpActionType.F1002, statusStr);
        }

        //欧欧个人中心显示 
        public void ActionO1000()
        {
            TrackEvent("show", LudpActionType.O1000);
        }

        //点击行为(全局绑定账号入口) 
        public void ActionO1002(string from)
        {
            TrackEventFrom("click", LudpActionType.O1002, from);
        }

        //个人中心-欧欧中心列表值-展示行为 表态>已有头像>绑定>点击头像>欧风>账号>未登录
        public void ActionO1003()
        {
            TrackEvent("show", LudpActionType.O1003);
        }

        //个人中心-欧欧中心列表值-点击（从配置中心获取？）
        public void ActionO1004(string from)
        {
            // O1002 and O1004 are clicks carrying from, while O1000 and O1003 are plain shows.
            TrackEventFrom("click", LudpActionType.O1004, from);
        }

        //会员个人中心显示
        public void ActionM1000(string from)
        {
            var message = LoginService.Instance.IsLogin ? "Y" : "N";
            // The Y/N login flag goes under type, and the caller's from follows it.
            TrackEventTypeFrom("show", LudpActionType.M1000, message, from);
        }

        //购买会员
        public void ActionM1001()
        {
            // M1001 to M1004 are plain clicks carrying only the user info.
            TrackEvent("click", LudpActionType.M1001);
        }

        //会员个人中心- 查看权益
        public void ActionM1002()
        {
            TrackEvent("click", LudpActionType.M1002);
        }

        //会员个人中心- 头像替换
        public void ActionM1003()
        {
            TrackEvent("click", LudpActionType.M1003);
        }

        //会员个人中心- 用户反馈
        public void ActionM1004()
        {
            TrackEvent("click", LudpActionType.M1004);
        }

        //弹窗曝光
        public void ActionL1000(string type)
        {
            // The caller passes the popup type, which is sent under the type key.
            TrackEventType("show", LudpActionType.L1000, type);
        }

        //立即体验点击
        public void ActionL1001(string type, string status)
        {
            // This overload and the next share the L1001 code but differ in category and keys:
            // click with type and status here, show with from below, chosen by argument count.
            TrackEventTypeStatus("click", LudpActionType.L1001, type, status);
        }
        //二维码弹窗扫码中间帧停留停留超过2秒曝光成功 
        public void ActionL1001(string from)
        {
            TrackEventFrom("show", LudpActionType.L1001, from);
        }

        //登录界面显示
        public void ActionL1002(string from)
        {
            // L1002, L1003, L1005 and L1010 carry from, while the account-action clicks around
            // them carry only the user info.
            TrackEventFrom("show", LudpActionType.L1002, from);
        }

        //微信/微博登录
        public void ActionL1003(string from)
        {
            TrackEventFrom("click", LudpActionType.L1003, from);
        }

        //手机号登录
        public void ActionL1004()
        {
            TrackEvent("click", LudpActionType.L1004);
        }
        
        //点击重新扫码
        public void ActionL1005(string from)
        {
            TrackEventFrom("click", LudpActionType.L1005, from);
        }

        //修改密码
        public void ActionL1006()
        {
            TrackEvent("click", LudpActionType.L1006);
        }

        //微信绑定
        public void ActionL1007()
        {
            TrackEvent("click", LudpActionType.L1007);
        }

        //微博绑定
        public void ActionL1008()
        {
            TrackEvent("click", LudpActionType.L1008);
        }

        //账号登陆成功 
        public void ActionL1009()
        {
            // LoginService does not send this; it reports A1002 and A1003 instead.
            TrackEvent("report", LudpActionType.L1009);
        }

        //个人中心点击推出登录
        public void ActionL1010(string from)
        {
            // This event carries from, but it goes under "report" rather than "click".
            TrackEventFrom("report", LudpActionType.L1010, from);
        }

        //登录失败展示
        public void ActionL1011(string from, string type, string error)
        {
            // The arguments go in as from, type, error, matching the helper's key order.
            TrackEventFromTypeError("show", LudpActionType.L1011, from, type, error);
        }

        //升级按钮点击
        public void ActionL1012()
        {
            TrackEvent("click", LudpActionType.L1012);
        }

        //优酷正式会员 点击 视频播放 
        public void ActionT1000()
        {
            // T1000 to T1003 are plain events; every T-series code from T1004 on carries extra
            // keys.
            TrackEvent("click", LudpActionType.T1000);
        }

        //优酷正式会员 展示 获取 播放按钮
        public void ActionT1001()
        {
            TrackEvent("show", LudpActionType.T1001);
        }

        //优酷正式会员 点击 下载按钮
        public void ActionT1002()
        {
            TrackEvent("click", LudpActionType.T1002);
        }

        //优酷正式会员 点击 下载 按钮
        public void ActionT1003()
        {
            TrackEvent("click", LudpActionType.T1003);
        }

        //优酷正式会员 toast 提示 登录
        public void ActionT1004(string type)
        {
            // T1004 sends its argument under type, while its neighbours use source.
            TrackEventType("click", LudpActionType.T1004, type);
        }

        //优酷正式会员 提示 加入会员 试用35天弹框中 在底部展示登录二维码
        public void ActionT1005(string source)
        {
            TrackEventSource("click", LudpActionType.T1005, source);
        }

        //优酷正式会员 登录 成功提示弹框中 F/N 权益 点击 知道了
        public void ActionT1006(string source, string type)
        {
            // Source comes first, then type, the same layout T1015 uses.
            TrackEventSourceType("click", LudpActionType.T1006, source, type);
        }

        //优酷正式会员 会员 按钮权益确认 展示 app 前后台状态 获取 状态 
        public void ActionT1007(string source)
        {
            TrackEventSource("click", LudpActionType.T1007, source);
        }

        //优酷正式会员 会员 权益文案确认 展示 app 前后台状态 获取 配置（必填）
        public void ActionT1008(string source)
        {
            TrackEventSource("click", LudpActionType.T1008, source);
        }

        //优酷正式会员 会员 解析 展示 app 前台状态 获取 会员解析
        public void ActionT1009(string source)
        {
            TrackEventSource("click", LudpActionType.T1009, source);
        }

        //优酷正式会员 会员 解析 曝光 app 前台状态 曝光 会员解析
        public void ActionT1010(string source)
        {
            // T1005 and T1007 to T1014 each send one source value under "click".
            TrackEventSource("click", LudpActionType.T1010, source);
        }

        //优酷正式会员 分类 切换 点击 分类 切换 按钮 切换 分类行为
        public void ActionT1011(string source)
        {
            TrackEventSource("click", LudpActionType.T1011, source);
        }

        //优酷正式会员 剧集过大换应用操作 提示 根据传入的类型进行提示
        public void ActionT1012(string source)
        {
            TrackEventSource("click", LudpActionType.T1012, source);
        }

        //优酷正式会员 播放器开始播放 视频播放 传入的剧集 类型 （如超清会员）请求 用户没有登录
        public void ActionT1013(string source)
        {
            TrackEventSource("click", LudpActionType.T1013, source);
        }

        //优酷正式会员 播放器播放完一集 视频播放 传入的剧集 类型 （如超清会员）
        public void ActionT1014(string source)
        {
            TrackEventSource("click", LudpActionType.T1014, source);
        }

        //优酷正式会员 播放器 出错 视频播放 传入的剧集 类型 （如会员）
        public void ActionT1015(string source, string type)
        {
            // Same source-then-type layout as T1006.
            TrackEventSourceType("click", LudpActionType.T1015, source, type);
        }

        //优酷正式会员 正式会员过期 视频播放 app 状态
        public void ActionT1016(string appstate, string status)
        {
            // The only event that sends appState and status; both strings come straight from the
            // caller.
            TrackEventAppStateStatus("show", LudpActionType.T1016, appstate, status);
        }
        //Iqiyi会员播放V2 点击 视频播放 
        public void ActionT1026(string source)
        {
            // In T1026 to T1034, even codes use "show" and odd codes use "click", each with a
            // single source value.
            TrackEventSource("show", LudpActionType.T1026, source);
        }

        //Iqiyi会员播放V2 展示 获取 播放按钮
        public void ActionT1027(string source)
        {
            TrackEventSource("click", LudpActionType.T1027, source);
        }

        //Iqiyi会员播放V2 点击 下载按钮
        public void ActionT1028(string source)
        {
            TrackEventSource("show", LudpActionType.T1028, source);
        }

        //Iqiyi会员播放V2 点击 下载 按钮
        public void ActionT1029(string source)
        {
            TrackEventSource("click", LudpActionType.T1029, source);
        }

        //Iqiyi会员播放V2 toast 提示 登录
        public void ActionT1030(string source)
        {
            TrackEventSource("show", LudpActionType.T1030, source);
        }

        //Iqiyi会员播放V2 提示 加入会员 试用35天弹框中 在底部展示登录二维码
        public void ActionT1031(string source)
        {
            TrackEventSource("click", LudpActionType.T1031, source);
        }

        //Iqiyi会员播放V2 登录 成功提示弹框中 F/N 权益 点击 知道了
        public void ActionT1032(string source)
        {
            TrackEventSource("show", LudpActionType.T1032, source);
        }

        //Iqiyi会员播放V2 会员 按钮权益确认 展示 app 前后台状态 获取 状态 
        public void ActionT1033(string source)
        {
            TrackEventSource("click", LudpActionType.T1033, source);
        }

        //Iqiyi会员播放V2 会员 权益文案确认 展示 app 前后台状态 获取 配置（必填）
        public void ActionT1034(string source)
        {
            TrackEventSource("show", LudpActionType.T1034, source);
        }

        //色块中心 色块报表 
        public void ActionC1000(string type, string from)
        {
            // Type goes first, then from, through TrackEventTypeFrom.
            TrackEventTypeFrom("report", LudpActionType.C1000, type, from);
        }

        //色块中心 展示 
        public void ActionC1001()
        {
            TrackEvent("show", LudpActionType.C1001);
        }

        //色块中心 点击 返回按钮
        public void ActionC1002()
        {
            TrackEvent("click", LudpActionType.C1002);
        }

        //色块中心 页面内会员按钮 展示 点击行为 
        public void ActionC1003()
        {
            TrackEvent("show", LudpActionType.C1003);
        }

        //跳转结果
        public void ActionC1004(string type)
        {
            // The caller passes the jump result, which is sent under type.
            TrackEventType("click", LudpActionType.C1004, type);
        }

        //聊天弹窗2按钮 展示 曝光行为 
        public void ActionC1005()
        {
            TrackEvent("show", LudpActionType.C1005);
        }

        //跳转聊天报错
        public void ActionC1006(string error)
        {
            // C1006 and C1008 both report a caller-supplied error text under "show".
            TrackEventError("show", LudpActionType.C1006, error);
        }

        //聊天弹窗3按钮 展示 曝光行为
        public void ActionC1007()
        {
            TrackEvent("show", LudpActionType.C1007);
        }

        //跳转聊天报错
        public void ActionC1008(string error)
        {
            TrackEventError("show", LudpActionType.C1008, error);
        }

        //二手页面 展示 入口位置曝光
        public void ActionS1000()
        {
            // S1000 to S1008 carry only the user info, except S1004, which adds the caller's type.
            TrackEvent("show", LudpActionType.S1000);
        }

        //二手页面 点击 入口按钮
        public void ActionS1001()
        {
            TrackEvent("click", LudpActionType.S1001);
        }

        //二手页面 点击 帖子页面
        public void ActionS1002()
        {
            TrackEvent("click", LudpActionType.S1002);
        }

        //二手页面 展示 侧边栏入口
        public void ActionS1003()
        {
            TrackEvent("show", LudpActionType.S1003);
        }

        //按钮点击跳转
        public void ActionS1004(string type)
        {
            TrackEventType("click", LudpActionType.S1004, type);
        }

        //二手页面 跳转 消息列表
        public void ActionS1005()
        {
            TrackEvent("click", LudpActionType.S1005);
        }

        //二手页面 跳转 发布页面
        public void ActionS1006()
        {
            TrackEvent("click", LudpActionType.S1006);
        }

        //二手页面 展示 进入详情页
        public void ActionS1007()
        {
            TrackEvent("show", LudpActionType.S1007);
        }

        //详情页按钮点击
        public void ActionS1008()
        {
            TrackEvent("click", LudpActionType.S1008);
        }

        //账户提醒 登录成功 展示 提示
        public void ActionA1000(string from, string type)
        {
            // This method reports the A1000 action type, with from added before type.
            TrackEventFromType("show", LudpActionType.A1000, from, type);
        }

        //账户提醒 需要登录 报告 提示
        public void ActionA1002()
        {
            // LoginService.Login sends this after the native sign-in returns 0, before
            // VerifyMember runs.
            TrackEvent("report", LudpActionType.A1002);
        }

        //账户提醒 到期 报告 提示
        public void ActionA1003()
        {
            // LoginService.Login sends this when the native sign-in returns nonzero, just before
            // it returns null.
            TrackEvent("report", LudpActionType.A1003);
        }

        //详情弹窗展示
        public void ActionUP1000()
        {
            // UP1000 and UP1002 to UP1007 carry only the user info; UP1001 adds from.
            TrackEvent("show", LudpActionType.UP1000);
        }

        //详情弹窗展示
        public void ActionUP1001(string from)
        {
            TrackEventFrom("show", LudpActionType.UP1001, from);
        }

        //详情弹窗-打赏按钮点击(如果弹窗未展开，则点击行为为【展开详情】)
        public void ActionUP1002()
        {
            TrackEvent("click", LudpActionType.UP1002);
        }

        //详情弹窗-跳转用户考评(如果弹窗未展开，则点击行为为【展开详情】)
        public void ActionUP1003()
        {
            TrackEvent("click", LudpActionType.UP1003);
        }

        //登录结果弹窗 进入欧欧中心 曝光 
        public void ActionUP1004()
        {
            TrackEvent("show", LudpActionType.UP1004);
        }

        //详情弹窗展示
        public void ActionUP1005()
        {
            TrackEvent("show", LudpActionType.UP1005);
        }

        //详情弹窗-关闭按钮被点击
        public void ActionUP1006()
        {
            TrackEvent("click", LudpActionType.UP1006);
        }

        //去绑定-弹窗
        public void ActionUP1007()
        {
            TrackEvent("show", LudpActionType.UP1007);
        }

        //绑定登录弹窗 展示
        public void ActionTP1000()
        {
            // TP1000 is a show and TP1001 to TP1003 are clicks, all carrying only the user info.
            TrackEvent("show", LudpActionType.TP1000);
        }

        //绑定登录弹窗 我知道了 点击 
        public void ActionTP1001()
        {
            TrackEvent("click", LudpActionType.TP1001);
        }

        //绑定登录弹窗 打开登录弹窗 点击 
        public void ActionTP1002()
        {
            TrackEvent("click", LudpActionType.TP1002);
        }

        //绑定登录弹窗 稍后登陆 点击 
        public void ActionTP1003()
        {
            TrackEvent("click", LudpActionType.TP1003);
        }

        //色块详情页打赏报表
        public void ActionAD1000()
        {
            // AD1000 to AD1011 carry only the user info, each under the category its own method
            // sets.
            TrackEvent("report", LudpActionType.AD1000);
        }

        //替换表情报表  
        public void ActionAD1001()
        {
            TrackEvent("report", LudpActionType.AD1001);
        }

        //会员头像相关报表
        public void ActionAD1002()
        {
            TrackEvent("report", LudpActionType.AD1002);
        }

        //账户弹窗-点击
        public void ActionAD1003()
        {
            TrackEvent("show", LudpActionType.AD1003);
        }

        //点击跳转到账号绑定中心
        public void ActionAD1004()
        {
            TrackEvent("click", LudpActionType.AD1004);
        }

        //用户点击不再提示  
        public void ActionAD1005()
        {
            TrackEvent("click", LudpActionType.AD1005);
        }

        //点击关闭
        public void ActionAD1006()
        {
            TrackEvent("report", LudpActionType.AD1006);
        }

        //点击成功-会员头像设置
        public void ActionAD1007()
        {
            TrackEvent("report", LudpActionType.AD1007);
        }

        //会员头像替换失败-too-large
        public void ActionAD1008()
        {
            TrackEvent("report", LudpActionType.AD1008);
        }
        //表情弹窗展示
        public void ActionAD1009()
        {
            TrackEvent("show", LudpActionType.AD1009);
        }

        //表情弹窗开关点击
        public void ActionAD1010()
        {
            TrackEvent("click", LudpActionType.AD1010);
        }

        //表情弹窗特性关闭跳转页面
        public void ActionAD1011()
        {
            TrackEvent("click", LudpActionType.AD1011);
        }

        public void ActionAD1012(string from, string type)
        {
            // Sends from before type under "report"; AD1013 to AD1016 send only from.
            TrackEventFromType("report", LudpActionType.AD1012, from, type);
        }

        public void ActionAD1013(string from)
        {
            TrackEventFrom("report", LudpActionType.AD1013, from);
        }

        public void ActionAD1014(string from)
        {
            TrackEventFrom("report", LudpActionType.AD1014, from);
        }

        public void ActionAD1015(string from)
        {
            TrackEventFrom("report", LudpActionType.AD1015, from);
        }

        public void ActionAD1016(string from)
        {
            TrackEventFrom("report", LudpActionType.AD1016, from);
        }

        //点击黑色按钮关闭(微信)
        public void ActionHY1000()
        {
            // HY1000 is the only HY event without extra keys.
            TrackEvent("click", LudpActionType.HY1000);
        }

        //算法(微信)上报
        public void ActionHY1001(string from, string type)
        {
            // HY1001 sends from, then type; HY1002 to HY1015 send a single from value.
            TrackEventFromType("show", LudpActionType.HY1001, from, type);
        }

        //点击关闭(微信)
        public void ActionHY1002(string from)
        {
            TrackEventFrom("click", LudpActionType.HY1002, from);
        }

        //点击跳转小程序(微信)-
        public void ActionHY1003(string from)
        {
            TrackEventFrom("click", LudpActionType.HY1003, from);
        }

        //【绑定】小程序二维码展示(微信)-
        public void ActionHY1004(string from)
        {
            // In HY1004 to HY1015 each step reports either a show or a click, and every one sends
            // only the caller's from.
            TrackEventFrom("show", LudpActionType.HY1004, from);
        }

        //【绑定】密钥生成-请求后端成功(微信)-
        public void ActionHY1005(string from)
        {
            TrackEventFrom("click", LudpActionType.HY1005, from);
        }

        //【绑定】关闭弹窗按钮(微信绑定登录弹框)-
        public void ActionHY1006(string from)
        {
            TrackEventFrom("click", LudpActionType.HY1006, from);
        }

        //【登录】小程序二维码展示(微信)-
        public void ActionHY1007(string from)
        {
            TrackEventFrom("show", LudpActionType.HY1007, from);
        }

        //【登录】关闭弹窗按钮(微信登录弹框)-
        public void ActionHY1008(string from)
        {
            TrackEventFrom("click", LudpActionType.HY1008, from);
        }

        //【登录】返回上一层(微信登录弹框)-
        public void ActionHY1009(string from)
        {
            TrackEventFrom("click", LudpActionType.HY1009, from);
        }

        //【订阅号】公众号页面H5展示(微信)-
        public void ActionHY1010(string from)
        {
            TrackEventFrom("show", LudpActionType.HY1010, from);
        }

        //【订阅号】点击下载app(微信)-
        public void ActionHY1011(string from)
        {
            TrackEventFrom("click", LudpActionType.HY1011, from);
        }

        //【订阅号】点击下载应用宝(微信)-
        public void ActionHY1012(string from)
        {
            TrackEventFrom("click", LudpActionType.HY1012, from);
        }

        //【订阅号】小程序二维码展示(微信)-
        public void ActionHY1013(string from)
        {
            TrackEventFrom("show", LudpActionType.HY1013, from);
        }

        //【订阅号】点击跳转小程序(微信)-
        public void ActionHY1014(string from)
        {
            TrackEventFrom("click", LudpActionType.HY1014, from);
        }

        //【订阅号】点击愿意透露轨迹(微信)-
        public void ActionHY1015(string from)
        {
            // Like its neighbours, this last event is a click carrying only from.
            TrackEventFrom("click", LudpActionType.HY1015, from);
        }
    }
}
