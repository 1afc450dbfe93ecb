/*
 * Exposes the native LsfSdk.dll account library to managed code through P/Invoke declarations.
 * Init takes optional login, logout and bind callbacks, and the other imports query login state,
 * tokens and user data or start login, group-login and half-to-full-account flows. Imports that
 * return a string pointer get a public wrapper that decodes it as ANSI text. The option-taking
 * wrappers copy a managed options object into an unmanaged struct whose string fields are BSTR
 * pointers, pass its address for one native call, then free the block and each string they
 * allocated.
 */
using System;
using System.Runtime.InteropServices;

namespace ValvaTo
{
    public sealed class LsfNativeMethod
    {
        /// <summary>
        /// Meant for comparison with GetLoginStatus results; these are static readonly rather than
        /// const, so they are read at run time and cannot be used as switch case labels.
        /// </summary>
        public static readonly int LSF_ONLINE = 1;  //  LSF 登录状态：已登录
        public static readonly int LSF_OFFLINE = 0;     // LSF 登录状态：已注销
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="login_listener">登录回调函数（可选）</param>
        /// <param name="logout_listener">登出回调函数（可选）</param>
        /// <param name="bind_listener">绑定回调函数（可选）</param>
        [DllImport("LsfSdk.dll", EntryPoint = "Init")]
        public static extern int Init([In, MarshalAs(UnmanagedType.LPWStr)] string realm = "",
            [In, MarshalAs(UnmanagedType.FunctionPtr)] LOGIN_CALLBACK login_listener = null,
            [In, MarshalAs(UnmanagedType.FunctionPtr)] LOGOUT_CALLBACK logout_listener = null,
            [In, MarshalAs(UnmanagedType.FunctionPtr)] BIND_CALLBACK bind_listener = null);

        /// <summary>
        /// 获取登录状态
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <returns>登录状态 LSF_ONLINE，LSF_OFFLINE</returns>
        [DllImport("LsfSdk.dll", EntryPoint = "GetLoginStatus")]
        public static extern int GetLoginStatus([In, MarshalAs(UnmanagedType.LPWStr)] string realm);


        /// <summary>
        /// 将登录UI唤出，以窗口形式展示登录界面，若已登录过，则展示欢迎界面。为避免用户登录神速而来不及看到欢迎界面，建议不要自行关闭登录界面，让SDK自行关闭，传入的回调listener会在获取权限后被立刻调用。
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="parentWindow">parentWindow是父窗口，0为顶层窗口</param>
        /// <param name="callback">返回数据的回调函数，如果置空则传入全局回调</param>
        [DllImport("LsfSdk.dll", EntryPoint = "Login")]
        private static extern int Login([In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.SysInt)] IntPtr parentWindow,
            [In, MarshalAs(UnmanagedType.FunctionPtr)] LOGIN_CALLBACK callback,
            [In, MarshalAs(UnmanagedType.SysInt)] IntPtr loginOptions);
        /// <summary>
        /// Starts login without an options struct: the native options argument is IntPtr.Zero.
        /// </summary>
        public static int Login(string realm, IntPtr parentWindow, LOGIN_CALLBACK callback)
        {
            // Calls the private four-argument import; overload resolution picks it because
            // IntPtr.Zero matches its IntPtr parameter, not the LoginOptions one.
            return Login(realm, parentWindow, callback, IntPtr.Zero);
        }
        /// <summary>
        /// Copies the managed LoginOptions field by field into LoginOptions_SDK, where string
        /// fields are IntPtr. Portal, countdown, countdown_default_action, lang, version and the
        /// preserve fields are assigned directly without conversion.
        /// </summary>
        public static int Login(string realm, IntPtr parentWindow, LOGIN_CALLBACK callback, LoginOptions loginOptions)
        {

            // Each string field becomes a BSTR allocated by StringToBSTR, freed after the call.
            var loginOption = new LoginOptions_SDK();
            loginOption.Portal = loginOptions.Portal;
            loginOption.CustomPhotoFullPath = Marshal.StringToBSTR(loginOptions.CustomPhotoFullPath);
            loginOption.LoginTxt = Marshal.StringToBSTR(loginOptions.LoginTxt);
            loginOption.RealmImg = Marshal.StringToBSTR(loginOptions.RealmImg);
            loginOption.MainColor = Marshal.StringToBSTR(loginOptions.MainColor);
            // This overload ignores loginOptions.Hideqq and loginOptions.Hidesina and always sends
            // the string "1" for both; LoginByGroup copies them from the caller instead.
            loginOption.Hideqq = Marshal.StringToBSTR("1");
            loginOption.Hidesina = Marshal.StringToBSTR("1");
            loginOption.Hidewechat = Marshal.StringToBSTR(loginOptions.Hidewechat);
            loginOption.UserType = Marshal.StringToBSTR(loginOptions.UserType);
            loginOption.UAgreementTxt = Marshal.StringToBSTR(loginOptions.UAgreementTxt);
            loginOption.UAgreementUrl = Marshal.StringToBSTR(loginOptions.UAgreementUrl);
            loginOption.countdown = loginOptions.countdown;
            loginOption.countdown_default_action = loginOptions.countdown_default_action;
            loginOption.lang = loginOptions.lang;
            loginOption.version = loginOptions.version;
            loginOption.preserve1 = loginOptions.preserve1;
            loginOption.preserve2 = loginOptions.preserve2;
            loginOption.preserve3 = loginOptions.preserve3;
            // SizeOf gives the unmanaged layout size of the struct, which is how many bytes
            // StructureToPtr writes, so the block fits it exactly.
            int dataSize = Marshal.SizeOf(typeof(LoginOptions_SDK));
            IntPtr intPtr = Marshal.AllocHGlobal(dataSize);
            Marshal.StructureToPtr(loginOption, intPtr, true);
            // If the SDK stores the callback to call after this returns, the caller must keep the
            // delegate referenced, because the function pointer alone does not stop it from being
            // garbage collected.
            var result = Login(realm, parentWindow, callback, intPtr);
            // FreeHGlobal releases only the struct memory, not the strings its fields point to,
            // which is why FreeBSTRs still has to run.
            Marshal.FreeHGlobal(intPtr);
            // The ten pointers freed here must match the ten StringToBSTR calls above; a string
            // field added to the copy must also be added here, or its BSTR is never freed.
            FreeBSTRs(loginOption.CustomPhotoFullPath, loginOption.LoginTxt, loginOption.RealmImg, loginOption.MainColor, loginOption.Hideqq,
                loginOption.Hidesina, loginOption.Hidewechat, loginOption.UserType, loginOption.UAgreementTxt, loginOption.UAgreementUrl);
            // The native return code is passed back unchanged; a failure raises no exception here,
            // so callers must check the value themselves.
            return result;
        }

        /// <summary>
        /// 用户退出登录
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="listener">回调方法实例</param>
        [DllImport("LsfSdk.dll", EntryPoint = "Logout")]
        public static extern int Logout(
            [In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.FunctionPtr)] LOGOUT_CALLBACK listener);

        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="usecache">是否使用本地缓存</param>
        /// <returns>用户的ST</returns>
        [DllImport("LsfSdk.dll", EntryPoint = "GetST")]
        public static extern IntPtr getST([In, MarshalAs(UnmanagedType.LPWStr)] string realm, bool usecache);

        /// <summary>
        /// Calls the native GetST and decodes the returned pointer as ANSI text; this wrapper only
        /// reads that buffer and never frees it.
        /// </summary>
        public static string GetST(string realm, bool usecache)
        {
            var ptr = getST(realm, usecache);
            // PtrToStringAnsi returns null when the pointer is IntPtr.Zero, so callers must handle
            // a null token.
            var buffer = Marshal.PtrToStringAnsi(ptr);
            return buffer;
        }

        /// <summary>
        /// 获取Lsf用户名
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId"</param>
        [DllImport("LsfSdk.dll", EntryPoint = "GetLsfUserName")]
        private static extern IntPtr GetLsfUserName([In, MarshalAs(UnmanagedType.LPWStr)] string realm);

        /// <summary>
        /// Same pattern as GetST. Decoding as ANSI means non-ASCII names depend on the system code
        /// page, even though realm went in as UTF-16.
        /// </summary>
        public static string GetUserName(string realm)
        {
            var ptr = GetLsfUserName(realm);
            var buffer = Marshal.PtrToStringAnsi(ptr);
            return buffer;
        }

        /// <summary>
        /// 获取Lsf用户ID
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        [DllImport("LsfSdk.dll", EntryPoint = "GetLsfUserId")]
        private static extern IntPtr GetLsfUserId([In, MarshalAs(UnmanagedType.LPWStr)] string realm);

        /// <summary>
        /// Returns the user ID as the text read from the native pointer, with no parsing to a
        /// number; a zero pointer gives null.
        /// </summary>
        public static string GetUserId(string realm)
        {
            var ptr = GetLsfUserId(realm);
            var buffer = Marshal.PtrToStringAnsi(ptr);
            return buffer;
        }

        /// <summary>
        ///  使用ST登录 （从其他外部渠道接入我们本系统，只需要得到他们认可过的ST即可换取本系统的ST）
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="st">外部ST</param>
        /// <param name="loginToken">给外部结算系统使用用户ST</param>
        /// <param name="callback">回调函数实例</param>
        [DllImport("LsfSdk.dll", EntryPoint = "LoginBySt")]
        public static extern int LoginBySt(
            [In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.LPWStr)] string st,
            [In, MarshalAs(UnmanagedType.LPWStr)] string loginToken,
            [In, MarshalAs(UnmanagedType.FunctionPtr)] LOGIN_CALLBACK callback);

        /// <summary>
        /// 打开用户信息中心
        /// </summary>
        [DllImport("LsfSdk.dll", EntryPoint = "OpenUserCenter")]
        public static extern int OpenUserCenter();

        /// <summary>
        /// 检测是否有登录用户
        /// </summary>
        [DllImport("LsfSdk.dll", EntryPoint = "IsExistLoginUser")]
        public static extern int IsExistLoginUser([In, MarshalAs(UnmanagedType.LPWStr)] string processName = "");

        /// <summary>
        /// 校验账号是否合法
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="password">密码</param>
        /// <param name="account">账号</param>
        /// <param name="st">st</param>
        [DllImport("LsfSdk.dll", EntryPoint = "CheckAccount")]
        public static extern int CheckAccount(
            [In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.LPWStr)] string password,
            [In, MarshalAs(UnmanagedType.LPWStr)] string account,
            [In, MarshalAs(UnmanagedType.LPWStr)] string st);

        /// <summary>
        /// 账号同步统计数据 注销(退出）
        /// </summary>
        [DllImport("LsfSdk.dll", EntryPoint = "Close")]
        public static extern int Close();


        /// <summary>
        /// 获取最后一次错误信息
        /// </summary>
        [DllImport("LsfSdk.dll", EntryPoint = "GetLsfLastError")]
        public static extern IntPtr GetLsfLastError();
        /// <summary>
        /// Decodes the native error text pointer as ANSI; the result is null when the SDK returns a
        /// zero pointer.
        /// </summary>
        public static string GetLastError()
        {
            var ptr = GetLsfLastError();
            var buffer = Marshal.PtrToStringAnsi(ptr);
            return buffer;
        }



        /// <summary>
        /// 获取分组登录状态
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        [DllImport("LsfSdk.dll", EntryPoint = "GetLoginStatusByGroup")]
        public static extern int GetLoginStatusByGroup([In, MarshalAs(UnmanagedType.LPWStr)] string realm);

        /// <summary>
        /// realm is sent as LPWStr, like the other imports in this class.
        /// </summary>
        [DllImport("LsfSdk.dll", EntryPoint = "LoginByGroup")]
        private static extern int LoginByGroup([In, MarshalAs(UnmanagedType.LPWStr)] string realm,
         nint parentWindow,
          LOGIN_CALLBACK listener, nint loginOptions);
        /// <summary>
        /// Group login with no options struct, like the three-argument Login. nint and IntPtr are
        /// the same runtime type, so either can be passed as parentWindow.
        /// </summary>
        public static int LoginByGroup(string realm,
            nint parentWindow,
            LOGIN_CALLBACK callback)
        {
            // The private import declares no MarshalAs on its callback, but a delegate parameter
            // is still marshaled as a function pointer by default.
            return LoginByGroup(realm, parentWindow, callback, IntPtr.Zero);
        }
        /// <summary>
        /// Group counterpart of the options overload of Login, with the same copy, call and free
        /// sequence.
        /// </summary>
        public static int LoginByGroup(string realm,
            nint parentWindow,
            LOGIN_CALLBACK callback, LoginOptions loginOptions)
        {

            var loginOption = new LoginOptions_SDK();
            loginOption.Portal = loginOptions.Portal;
            loginOption.CustomPhotoFullPath = Marshal.StringToBSTR(loginOptions.CustomPhotoFullPath);
            loginOption.LoginTxt = Marshal.StringToBSTR(loginOptions.LoginTxt);
            loginOption.RealmImg = Marshal.StringToBSTR(loginOptions.RealmImg);
            loginOption.MainColor = Marshal.StringToBSTR(loginOptions.MainColor);
            // Hideqq and Hidesina come from the caller here, not the fixed "1" that Login sends.
            loginOption.Hideqq = Marshal.StringToBSTR(loginOptions.Hideqq);
            loginOption.Hidesina = Marshal.StringToBSTR(loginOptions.Hidesina);
            loginOption.Hidewechat = Marshal.StringToBSTR(loginOptions.Hidewechat);
            loginOption.UserType = Marshal.StringToBSTR(loginOptions.UserType);
            loginOption.UAgreementTxt = Marshal.StringToBSTR(loginOptions.UAgreementTxt);
            loginOption.UAgreementUrl = Marshal.StringToBSTR(loginOptions.UAgreementUrl);
            loginOption.countdown = loginOptions.countdown;
            loginOption.countdown_default_action = loginOptions.countdown_default_action;
            loginOption.lang = loginOptions.lang;
            loginOption.version = loginOptions.version;
            loginOption.preserve1 = loginOptions.preserve1;
            loginOption.preserve2 = loginOptions.preserve2;
            loginOption.preserve3 = loginOptions.preserve3;
            // The unmanaged block and the BSTR fields inside it live only for the native call and
            // are freed right after it.
            int dataSize = Marshal.SizeOf(typeof(LoginOptions_SDK));
            IntPtr intPtr = Marshal.AllocHGlobal(dataSize);
            Marshal.StructureToPtr(loginOption, intPtr, true);
            // As with Login, the caller must keep the callback delegate alive if the SDK calls it
            // after this returns.
            var result = LoginByGroup(realm, parentWindow, callback, intPtr);
            Marshal.FreeHGlobal(intPtr);
            // The list of freed pointers must stay in step with the ten StringToBSTR calls above.
            FreeBSTRs(loginOption.CustomPhotoFullPath, loginOption.LoginTxt, loginOption.RealmImg, loginOption.MainColor, loginOption.Hideqq,
                loginOption.Hidesina, loginOption.Hidewechat, loginOption.UserType, loginOption.UAgreementTxt, loginOption.UAgreementUrl);
            return result;
        }

        /// <summary>
        /// 使用ST登录 （从其他外部渠道接入我们本系统，只需要得到他们认可过的ST即可换取本系统的ST）
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="st">外部ST</param>
        /// <param name="loginToken">用户ST（外部结算系统使用）</param>
        /// <param name="listener">Lsf登录回调委托实例</param>
        [DllImport("LsfSdk.dll", EntryPoint = "LoginByStAndGroup")]
        public static extern int LoginByStAndGroup(
            [In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.LPWStr)] string st,
            [In, MarshalAs(UnmanagedType.LPWStr)] string loginToken,
            [In, MarshalAs(UnmanagedType.FunctionPtr)] LOGIN_CALLBACK listener);

        /// <summary>
        /// 用户退出登录
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId"</param>
        /// <param name="listener">回调方法实例</param>
        [DllImport("LsfSdk.dll", EntryPoint = "LogoutByGroup")]
        public static extern int LogoutByGroup(
            [In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.FunctionPtr)] LOGOUT_CALLBACK listener);


        /// <summary>
        /// 获取用户LSFST
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="usecache">是否使用本地缓存</param>
        /// <param name="groupName">LSF Client Grop AppId</param>
        [DllImport("LsfSdk.dll", EntryPoint = "GetSTByGroup")]
        private static extern IntPtr getSTByGroup([In, MarshalAs(UnmanagedType.LPWStr)] string realm, bool usecache, [In, MarshalAs(UnmanagedType.LPWStr)] string groupName);

        /// <summary>
        /// 获取用户LSFST
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="usecache">是否使用本地缓存</param>
        /// <param name="groupName">LSF Client Grop AppId</param>
        public static string GetSTByGroup(string realm, bool usecache, string groupName)
        {
            // realm and groupName are both sent as LPWStr.
            var ptr = getSTByGroup(realm, usecache, groupName);
            // The token is read as ANSI text although realm and groupName went in as UTF-16; a
            // zero pointer gives null.
            var buffer = Marshal.PtrToStringAnsi(ptr);
            return buffer;
        }

        /// <summary>
        /// 获取登录用户名称
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        [DllImport("LsfSdk.dll", EntryPoint = "GetLsfUserNameByGroup")]
        public static extern IntPtr GetLsfUserNameByGroup([In, MarshalAs(UnmanagedType.LPWStr)] string realm);

        /// <summary>
        /// 获取登录用户名称
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        public static string GetUserNameByGroup(string realm)
        {
            // Wraps the public import GetLsfUserNameByGroup, which callers can also call directly
            // to get the raw pointer.
            var ptr = GetLsfUserNameByGroup(realm);
            var buffer = Marshal.PtrToStringAnsi(ptr);
            return buffer;
        }

        /// <summary>
        /// 获取登录用户ID
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        [DllImport("LsfSdk.dll", EntryPoint = "GetLsfUserIdByGroup")]
        public static extern IntPtr GetLsfUserIdByGroup([In, MarshalAs(UnmanagedType.LPWStr)] string realm);

        /// <summary>
        /// 获取登录用户ID
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        public static string GetUserIdByGroup(string realm)
        {
            // Same ANSI decoding as the non-group GetUserId; a zero pointer gives null.
            var ptr = GetLsfUserIdByGroup(realm);
            var buffer = Marshal.PtrToStringAnsi(ptr);
            return buffer;
        }

        /// <summary>
        /// 用户会话状态无效时，重新登录
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="st">ST</param>
        /// <param name="loginToken">用户ST</param>
        /// <param name="listener">回调方法</param>
        [DllImport("LsfSdk.dll", EntryPoint = "ReLogin")]
        public static extern int ReLogin(
            [In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.LPWStr)] string st,
            [In, MarshalAs(UnmanagedType.LPWStr)] string loginToken,
            [In, MarshalAs(UnmanagedType.FunctionPtr)] LOGIN_CALLBACK listener);

        /// <summary>
        /// 判断是否是半账号
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="Token">现在登录token</param>
        [DllImport("LsfSdk.dll", EntryPoint = "isHalfAccount")]
        public static extern int isHalfAccount([In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.LPWStr)] string Token);

        /// <summary>
        /// 重试半账号变完整账号
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="st">用户ST</param>
        /// <param name="parentWindow">parentWindow是父窗口，0为顶层窗口</param>
        /// <param name="callback">联运背书权限回调(返回数据在cJson中)。</param>
        [DllImport("LsfSdk.dll", EntryPoint = "HalfAccount2FullAccount")]
        public static extern int HalfAccount2FullAccount(
            [In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.LPWStr)] string st,
            [In, MarshalAs(UnmanagedType.SysInt)] IntPtr parentWindow,
            [In, MarshalAs(UnmanagedType.SysInt)] IntPtr half2fulloptions,
            [In, MarshalAs(UnmanagedType.FunctionPtr)] BIND_CALLBACK callback);
        /// <summary>
        /// Converts a managed Half2FullOptions into Half2FullOptions_SDK and passes its address to
        /// the native HalfAccount2FullAccount. The In and MarshalAs attributes on this method's own
        /// parameters have no effect because it is not extern; marshaling happens only when the
        /// values reach the import.
        /// </summary>
        public static int HalfAccount2FullAccount2(
            [In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.LPWStr)] string st,
            [In, MarshalAs(UnmanagedType.SysInt)] IntPtr parentWindow,
            Half2FullOptions half2fulloptions,
            [In, MarshalAs(UnmanagedType.FunctionPtr)] BIND_CALLBACK callback)
        {
            var loginOption = new Half2FullOptions_SDK();
            // portal and lang are copied directly; only the seven string fields become BSTRs, and
            // those seven are exactly the ones freed after the call.
            loginOption.portal = half2fulloptions.portal;
            loginOption.CustomPhotoFullPath = Marshal.StringToBSTR(half2fulloptions.CustomPhotoFullPath);
            loginOption.LoginTxt = Marshal.StringToBSTR(half2fulloptions.LoginTxt);
            loginOption.RealmImg = Marshal.StringToBSTR(half2fulloptions.RealmImg);
            loginOption.MainColor = Marshal.StringToBSTR(half2fulloptions.MainColor);
            loginOption.UserType = Marshal.StringToBSTR(half2fulloptions.UserType);
            loginOption.UAgreementTxt = Marshal.StringToBSTR(half2fulloptions.UAgreementTxt);
            loginOption.UAgreementUrl = Marshal.StringToBSTR(half2fulloptions.UAgreementUrl);
            loginOption.lang = half2fulloptions.lang;
            // The block is sized from the unmanaged layout of Half2FullOptions_SDK, not of the
            // managed options type.
            int dataSize = Marshal.SizeOf(typeof(Half2FullOptions_SDK));
            IntPtr intPtr = Marshal.AllocHGlobal(dataSize);
            // The same ownership rule as the login wrappers applies. This struct block and the
            // BSTR fields inside it are freed after the call.
            Marshal.StructureToPtr(loginOption, intPtr, true);

            // If the SDK keeps the bind callback to run after this returns, the caller must hold a
            // reference to the delegate for that long.
            int result = HalfAccount2FullAccount(realm, st, parentWindow, intPtr, callback);
            Marshal.FreeHGlobal(intPtr);
            // Seven frees, one for each StringToBSTR call above; keep the two lists in step.
            FreeBSTRs(loginOption.CustomPhotoFullPath, loginOption.LoginTxt, loginOption.RealmImg, loginOption.MainColor,
                loginOption.UserType, loginOption.UAgreementTxt, loginOption.UAgreementUrl);
            return result;
        }
        /// <summary>
        /// 重试半账号变完整账号
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="st">用户ST</param>
        /// <param name="parentWindow">parentWindow是父窗口，0为顶层窗口</param>
        /// <param name="groupName">账号同步分组</param>
        /// <param name="callback">联运背书权限回调(返回数据在cJson中)。</param>
        [DllImport("LsfSdk.dll", EntryPoint = "HalfAccount2FullAccountByGroup")]
        public static extern int HalfAccount2FullAccountByGroup(
            [In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.LPWStr)] string st,
            [In, MarshalAs(UnmanagedType.SysInt)] IntPtr parentWindow,
            [In, MarshalAs(UnmanagedType.LPWStr)] string groupName,
            [In, MarshalAs(UnmanagedType.SysInt)] IntPtr half2fulloptions,
            [In, MarshalAs(UnmanagedType.FunctionPtr)] BIND_CALLBACK callback);
        /// <summary>
        /// 重试半账号变完整账号
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="parentWindow">parentWindow是父窗口，0为顶层窗口</param>
        /// <param name="st">用户ST</param>
        /// <param name="groupName">账号同步分组</param>
        /// <param name="callback">联运背书权限回调(返回数据在cJson中)。</param>
        public static int HalfAccount2FullAccountByGroup2(
            [In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.LPWStr)] string st,
            [In, MarshalAs(UnmanagedType.SysInt)] IntPtr parentWindow,
            [In, MarshalAs(UnmanagedType.LPWStr)] string groupName,
            Half2FullOptions half2fulloptions,
            [In, MarshalAs(UnmanagedType.FunctionPtr)] BIND_CALLBACK callback)
        {
            // Same conversion as HalfAccount2FullAccount2, with groupName forwarded as an extra
            // UTF-16 argument.
            var loginOption = new Half2FullOptions_SDK();
            loginOption.portal = half2fulloptions.portal;
            loginOption.CustomPhotoFullPath = Marshal.StringToBSTR(half2fulloptions.CustomPhotoFullPath);
            loginOption.LoginTxt = Marshal.StringToBSTR(half2fulloptions.LoginTxt);
            loginOption.RealmImg = Marshal.StringToBSTR(half2fulloptions.RealmImg);
            loginOption.MainColor = Marshal.StringToBSTR(half2fulloptions.MainColor);
            loginOption.UserType = Marshal.StringToBSTR(half2fulloptions.UserType);
            loginOption.UAgreementTxt = Marshal.StringToBSTR(half2fulloptions.UAgreementTxt);
            loginOption.UAgreementUrl = Marshal.StringToBSTR(half2fulloptions.UAgreementUrl);
            loginOption.lang = half2fulloptions.lang;
            int dataSize = Marshal.SizeOf(typeof(Half2FullOptions_SDK));
            IntPtr intPtr = Marshal.AllocHGlobal(dataSize);
            Marshal.StructureToPtr(loginOption, intPtr, true);
            // The arguments follow the import's order: realm, st, parentWindow, groupName, options
            // pointer, callback. Because realm, st and groupName are all strings, swapping two of
            // them would still compile.
            int result = HalfAccount2FullAccountByGroup(realm, st, parentWindow, groupName, intPtr, callback);
            Marshal.FreeHGlobal(intPtr);
            FreeBSTRs(loginOption.CustomPhotoFullPath, loginOption.LoginTxt, loginOption.RealmImg, loginOption.MainColor,
                loginOption.UserType, loginOption.UAgreementTxt, loginOption.UAgreementUrl);
            return result;
        }

        /// <summary>
        /// Frees the option strings that StringToBSTR allocated for a native call, once it returns.
        /// </summary>
        private static void FreeBSTRs(params IntPtr[] bstrs)
        {
            // Each pointer must be freed only once and must come from StringToBSTR; freeing it
            // twice or freeing another kind of pointer gives undefined behavior.
            foreach (var bstr in bstrs)
                Marshal.FreeBSTR(bstr);
        }

        /// <summary>
        /// 获取昵称
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="st">完整账号的登录Token</param>
        [DllImport("LsfSdk.dll", EntryPoint = "GetNickName")]
        public static extern IntPtr GetNickName(
            [In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.LPWStr)] string st);

        /// <summary>
        /// Needs a distinct name because a method with the same parameters as the public
        /// GetNickName import could not be declared. It decodes the result as ANSI, and a zero
        /// pointer gives null.
        /// </summary>
        public static string GetNickName1(string realm,
            string st)
        {
            var ptr = GetNickName(realm, st);
            var buffer = Marshal.PtrToStringAnsi(ptr);
            return buffer;
        }

        /// <summary>
        /// 获取头像URL
        /// </summary>
        /// <param name="realm">LSF Client SDK AppId</param>
        /// <param name="st">ST</param>
        [DllImport("LsfSdk.dll", EntryPoint = "GetHeadPortrait")]
        public static extern IntPtr GetHeadPortrait(
            [In, MarshalAs(UnmanagedType.LPWStr)] string realm,
            [In, MarshalAs(UnmanagedType.LPWStr)] string st);

        /// <summary>
        /// Named apart from the GetHeadPortrait import for the same reason as GetNickName1; it
        /// returns the decoded ANSI string, or null for a zero pointer.
        /// </summary>
        public static string GetHeadPortrait1(string realm,
             string st)
        {
            var ptr = GetHeadPortrait(realm, st);
            var buffer = Marshal.PtrToStringAnsi(ptr);
            return buffer;
        }


        /// <summary>
        /// Hands a REGISTER_CALLBACK to the SDK as a function pointer; if the SDK stores it, the
        /// caller must keep the delegate referenced for as long as it can be called.
        /// </summary>
        [DllImport("LsfSdk.dll", EntryPoint = "RegisterCallback")]
        public static extern int RegisterCallback([In, MarshalAs(UnmanagedType.FunctionPtr)] REGISTER_CALLBACK register_callback);
        /// <summary>
        /// Passes the callback straight to the public import and returns its code unchanged.
        /// </summary>
        public static int RegisterCallback1(REGISTER_CALLBACK register_callback)
        {
            return RegisterCallback(register_callback);
        }
    }
}
