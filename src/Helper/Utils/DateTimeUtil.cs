using System;

namespace ValvaTo.Helper.Utils
{
    /// <summary>
    /// 时间工具
    /// </summary>
    public static class DateTimeUtil
    {
        /// <summary>
        /// Fills the time-stamp macro __TSS__ of an ad-tracking URL with the current Unix time in
        /// milliseconds, e.g. "…/imp?ts=__TSS__" becomes "…/imp?ts=1718000000000".
        /// </summary>
        public static string ReplaceTSS(string url)
        {
            return url.Replace("__TSS__", DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString());
        }
    }
}
