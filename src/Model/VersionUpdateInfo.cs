/*
 * Plain data for the server's newest release: its number, display name, download address and
 * notes. The three strings may be null.
 */
namespace ValvaTo.Model
{
    /// <summary>
    /// 服务端的最新版本；versionCode 大于本机版本号时有更新
    /// </summary>
    public class VersionUpdateInfo
    {
        public int versionCode { get; set; }

        public string? versionName { get; set; }

        public string? downloadUrl { get; set; }

        /// <summary>
        /// 更新说明
        /// </summary>
        public string? updateText { get; set; }
    }
}
