using System;
using System.Configuration;
using ValvaTo.Model;

namespace ValvaTo.Services
{
    /// <summary>
    /// The app's state: the signed-in account, the API addresses and what the app reports about
    /// itself to the backend.
    /// </summary>
    public partial class AppService
    {
        public static AppService Instance { get; } = new AppService();

        /// <summary>
        /// The backend's account of the signed-in user; null when signed out.
        /// </summary>
        public AccountDto? Account { get; set; }

        /// <summary>
        /// Only an isMember of exactly 1 counts; no account is never a member.
        /// </summary>
        public bool IsMember => Account?.isMember == 1;

        /// <summary>
        /// Read from App.config appSettings. WebApiHelper reads both once, when it is first built.
        /// </summary>
        public string ApiServerUrl { get; set; } = ConfigurationManager.AppSettings["ApiServerUrl"] ?? "";
        public string ApiEvritraUrl { get; set; } = ConfigurationManager.AppSettings["ApiEvritraUrl"] ?? "";

        public string CompanyId { get; } = "GALRORA";
        public string OsType { get; } = "Windows";
        public string OsVersion { get; } = Environment.OSVersion.Version.ToString();
        /// <summary>
        /// ID平台应用id (LSF realm)
        /// </summary>
        public string EvritraAppId { get; } = "YOUR_APP_ID";
        public string AppVersionName => GetAppVersion();

        /// <summary>
        /// The assembly's four-part version, e.g. "1.0.0.3".
        /// </summary>
        public string GetAppVersion()
        {
            return typeof(AppService).Assembly.GetName().Version!.ToString();
        }

        /// <summary>
        /// The last part of the four-part version, as the feedback page sends it.
        /// </summary>
        public int GetVersionCode()
        {
            return typeof(AppService).Assembly.GetName().Version!.Revision;
        }
    }
}
