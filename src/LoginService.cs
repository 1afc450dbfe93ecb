/*
 * Wraps a native sign-in library for one app id, then mirrors the signed-in user into app state
 * and a membership web service. Login asks the native library to sign in and reports the outcome
 * to the analytics singleton. On success it runs VerifyMember, which reads the id, token and
 * profile from the native library, then looks the member up on the server and registers or updates
 * it. VerifyMember stores the result in AppService.Instance.Account and the member flag in user
 * settings, then raises its events. Logout clears the local part only once the native status no
 * longer reads online, and IsLogin and the profile getters query the native library on every call.
 */
using ValvaTo.Model;
using ValvaTo.Services;
using ValvaTo.Helper.Setting;
using Refit;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace ValvaTo
{
    /// <summary>
    /// One shared instance is reached through Instance; the constructor registers callbacks with
    /// the native library, so every instance built with new registers them again.
    /// </summary>
    public class LoginService
    {
        static LoginService _loginService = null;
        public static LoginService Instance
        {
            get
            {
                // Created on the first read; every later read returns that same object, so the
                // native Init runs once through this path.
                if (_loginService == null)
                    _loginService = new LoginService();

                return _loginService;
            }
        }


        /// <summary>
        /// Queries the native status on every read; only code 1 counts as signed in, so offline
        /// code 2 and any error code both read as false.
        /// </summary>
        public bool IsLogin => CheckLoginStatus().Item1 == 1;
        /// <summary>
        /// ID平台应用id
        /// </summary>
        private static readonly string REALM = AppService.Instance.EvritraAppId;

        /// <summary>
        /// 登录回调
        /// </summary>
        private LOGIN_CALLBACK login_Callback;

        /// <summary>
        /// 退出登录回调
        /// </summary>
        private LOGOUT_CALLBACK logout_Callback;

        /// <summary>
        /// 绑定关联账户回调
        /// </summary>
        private BIND_CALLBACK bind_Callback;

        /// <summary>
        /// 账户注册回调
        /// </summary>
        private REGISTER_CALLBACK register_Callback;


        /// <summary>
        /// Raised by VerifyMember with the account it built from native data (id, token, app id,
        /// name, alias, avatar), not with the server's reply, after the server step or its
        /// HttpRequestException fallback.
        /// </summary>
        public Action<AccountDto> UserVerifyComplete;

        /// <summary>
        /// Raised by VerifyMember with an empty message and -1 once the user id and token were
        /// found and the server step is done, whether or not an account came back; the native login
        /// callback does not raise it.
        /// </summary>
        public Action<string, int> LoginCallbackAction;

        /// <summary>
        /// Raised from the native logout callback with the native error code passed through
        /// unchanged.
        /// </summary>
        public Action<int> LogoutCallbackAction;


        public LoginService()
        {
            // REALM is read once when the type initializes, so the app id must already be
            // available before the first instance is built.
            this.Init();
        }

        public void Init()
        {
            // Each Init call appends another handler to these delegate fields, so a second call
            // makes each native callback run its handler twice.
            this.login_Callback += new LOGIN_CALLBACK(this.LoginCallback);
            this.logout_Callback += new LOGOUT_CALLBACK(this.LogoutCallback);

            // The delegates are held in instance fields before being handed to native code, which
            // keeps them referenced for as long as this instance lives.
            LsfNativeMethod.Init(REALM, login_Callback, logout_Callback, bind_Callback);
        }

        private void LoginCallback(string message, int errorCode)
        {

        }

        private void LogoutCallback(int errorCode)
        {
            LogoutCallbackAction?.Invoke(errorCode);
        }

        /// <summary>
        /// 登录状态
        /// </summary>
        /// <returns>在Item1中表示状态状态，1为：用户在线；2 用户离线; 在Item2中表示状态说明，并返回system sdk中定义状态 int 值</returns>
        public (int, string) CheckLoginStatus()
        {
            //@return 当前登录状态，1 用户在线；2 用户离线; 0 - 99 错误码
            int result = LsfNativeMethod.GetLoginStatus(REALM);
            // On the offline branch Item1 carries the raw native code, so a caller can tell
            // offline (2) from an error code even though Item2 reads "offline" for both.
            if (result == 1)
                return (1, "online");
            else
                return (result, "offline");
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <returns></returns>
        public async Task<AccountDto> Login()
        {
            LogHelper.Info("---EvritraID---Login()---REALM:" + REALM);
            int result = LsfNativeMethod.Login(REALM, IntPtr.Zero, this.login_Callback);
            // A nonzero result counts as failure: A1003 is reported, the native error text is
            // logged and null is returned without touching Account or settings.
            if (result != 0)
            {
                //LOGIN_VERIFY_FAILURE
                LudpService.Instance.ActionA1003();
                string errorcode = LsfNativeMethod.GetLastError();
                LogHelper.Info("---EvritraID---Login()---Error:" + errorcode);
                return null;
            }

            LogHelper.Info("---EvritraID---Login()---Success---result:" + result);
            // A1002 is reported before VerifyMember runs, so it is sent even when verification
            // later returns null.
            LudpService.Instance.ActionA1002();

            // Null here means the user id or token was missing, or verification threw.
            return await VerifyMember();
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        public void Logout()
        {
            LogHelper.Info("---EvritraID---Logout()---REALM:" + REALM);
            int result = LsfNativeMethod.Logout(REALM, logout_Callback);
            // A nonzero result only logs the native error, once as info and once as error; Account
            // and settings stay as they were.
            if (result != 0)
            {
                string errorcode = LsfNativeMethod.GetLastError();
                LogHelper.Info("---EvritraID---Logout()---Error:" + errorcode);
                LogHelper.Error($"Logout Error:{errorcode}");
            }
            else
            {
                // A zero result is not taken as proof of sign-out: local state is cleared only
                // when the native status no longer reads online, and the success line is logged in
                // both cases.
                if (!IsLogin)
                {
                    AppService.Instance.Account = null;

                    //清除本地记录的MemberId
                    SettingsModel settings = SettingsService.Instance.GetUserSettings();
                    settings.IsMember = 0;
                    SettingsService.Instance.SaveSettings(settings);
                }


                LogHelper.Info("Logout Success");
            }
        }

        /// <summary>
        /// 获取用户账号名称   
        /// </summary>
        /// <returns></returns>
        public string GetUserName()
        {
            string userName = LsfNativeMethod.GetUserName(REALM);
            // A null name is logged as an error yet still returned, so VerifyMember stores null as
            // userName.
            if (userName == null)
                LogHelper.Error($"GetUserName Error:{LsfNativeMethod.GetLastError()}");

            LogHelper.Info("---EvritraID---GetUserName:" + userName);

            return userName;
        }
        /// <summary>
        /// 获取用户头像地址
        /// </summary>
        /// <returns></returns>
        public string GetHeadPortrait()
        {
            bool iscache = false;
            string ST = LsfNativeMethod.GetST(REALM, iscache);
            // A null or empty token returns null without logging, since the avatar lookup needs
            // it.
            if (string.IsNullOrEmpty(ST))
                return null;
            string headurl = LsfNativeMethod.GetHeadPortrait1(REALM, ST);
            if (headurl == null)
            {
                string errorcode = LsfNativeMethod.GetLastError();
                LogHelper.Error($"GetHeadPortrait Error:{LsfNativeMethod.GetLastError()}");
            }

            LogHelper.Info("---EvritraID---GetHeadPortrait:" + headurl);

            return headurl;
        }

        public string GetNiceName()
        {
            bool iscache = false;
            string ST = LsfNativeMethod.GetST(REALM, iscache);
            // Only null stops here; an empty token goes on to the nickname lookup.
            if (ST == null)
            {
                var errorcode = LsfNativeMethod.GetLastError();
                LogHelper.Error($"GetST Error:{LsfNativeMethod.GetLastError()}");
                // When ST or nickname lookup fails, no name (null) is returned; the error text is
                // only logged, so it never becomes the account alias.
                return null;
            }

            string name = LsfNativeMethod.GetNickName1(REALM, ST);
            if (name == null)
            {
                var errorcode = LsfNativeMethod.GetLastError();
                LogHelper.Error($"GetNickName1 Error:{LsfNativeMethod.GetLastError()}");
                return null;
            }
            // An empty nickname differs from a failed lookup: it yields a fixed prompt string,
            // which VerifyMember then sends to the server as the alias.
            if (name == "")
                return "请设置昵称";

            LogHelper.Info("---EvritraID---GetNiceName:" + name);
            return name;
        }

        /// <summary>
        /// 打开用户中心
        /// </summary>
        public void OpenUserCenter()
        {
            LsfNativeMethod.OpenUserCenter();
        }

        public async Task<AccountDto> VerifyMember()
        {

            try
            {
                //获取用户Id
                string userId = LsfNativeMethod.GetUserId(REALM);
                // An empty user id or token ends verification with null before anything is sent or
                // stored, and neither event is raised.
                if (string.IsNullOrEmpty(userId))
                    return null;

                bool usercache = false;
                string ST = LsfNativeMethod.GetST(REALM, usercache);
                if (string.IsNullOrEmpty(ST))
                    return null;
                // The three getters below each call the native library again, and the alias and
                // avatar getters each fetch their own token.
                var sendAccount = new AccountDto() { evritraUserId = userId, evritraUserToken = ST, evritraAppId = REALM };
                sendAccount.userName = GetUserName();
                sendAccount.alias = GetNiceName();
                sendAccount.avatar = GetHeadPortrait();

                AccountDto account;

                try
                {
                    // A null lookup is treated as an unknown member and triggers Register;
                    // otherwise UpdataMemberInfo refreshes the server copy, and whichever reply
                    // comes back, possibly null, becomes account.
                    account = await WebApiHelper.Instance.QueryMemberInfo(sendAccount);
                    if (account == null)
                        //账户不存在，注册新用户
                        account = await WebApiHelper.Instance.Register(sendAccount);
                    else
                        account = await WebApiHelper.Instance.UpdataMemberInfo(sendAccount);


                    DateTime dt = DateTime.Today;


                    if (account != null && account.memberExpirationDate != null)
                    {
                        // Parseable expiration text is rewritten to year-month-day only, dropping
                        // any time part; text that does not parse is kept as received.
                        if (DateTime.TryParse(account.memberExpirationDate, out dt))
                        {
                            account.memberExpirationDate = dt.ToString("yyyy-MM-dd");
                        }
                    }

                }
                catch (HttpRequestException)
                {
                    // A network failure in any of the three calls falls back to the locally built
                    // account, so sign-in still completes with native data.
                    account = sendAccount;
                }


                UserVerifyComplete?.Invoke(sendAccount);

                SettingsModel settings = SettingsService.Instance.GetUserSettings();
                // When account is null, Account keeps its previous value and the settings are
                // saved back unchanged.
                if (account != null)
                {
                    // The stored token is the native one fetched above, replacing whatever the
                    // server returned.
                    account.evritraUserToken = ST;
                    AppService.Instance.Account = account;
                    settings.IsMember = account.isMember;
                }
                LoginCallbackAction?.Invoke("", -1);


                SettingsService.Instance.SaveSettings(settings);


                LogHelper.Debug($"VerifyMember：{account}");
                LogHelper.Info("---EvritraID---VerifyMember:" + account?.ToString());
                return account;

            }
            catch(Exception ex)
            {
                // Any other exception returns null with only a debug log; events already raised
                // earlier in the try are not undone.
                LogHelper.Debug($"VerifyMember ERROR：{ex.ToString()}");
                return null;
            }
        }

    }
}
