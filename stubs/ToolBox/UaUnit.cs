// Stand-in for ToolBox's user-agent parser (the library is not served here): hands on to the UAParser package.
using System.Linq;
using UAParser;

namespace ToolBox.UserAgentParse
{
    /// <summary>
    /// One user-agent string, parsed on demand.
    /// </summary>
    public class UaUnit
    {
        private readonly string _userAgent;

        public UaUnit(string userAgent)
        {
            _userAgent = userAgent;
        }

        /// <summary>
        /// The browser named by the user agent and its version (e.g. "Chrome", "120.0.6099"); UAParser's
        /// "Other" and an empty version when it names none.
        /// </summary>
        public UaInfo Parse()
        {
            var ua = Parser.GetDefault().ParseUserAgent(_userAgent ?? "");
            return new UaInfo
            {
                BrowserName = ua.Family,
                BrowserVersion = string.Join(".", new[] { ua.Major, ua.Minor, ua.Patch }.Where(p => !string.IsNullOrEmpty(p))),
            };
        }
    }

    /// <summary>
    /// What UaUnit.Parse found.
    /// </summary>
    public class UaInfo
    {
        public string BrowserName { get; set; } = "";

        public string BrowserVersion { get; set; } = "";
    }
}
