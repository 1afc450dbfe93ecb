/*
 * Turns three appSettings entries into typed values, and each getter catches any exception and
 * returns a fixed default instead. A missing or unreadable setting therefore never throws to the
 * caller.
 */
using System;
using System.Configuration;

namespace ValvaTo;

public static class AppConfigHelper
{
    public static bool IsRC
    {
        get
        {
            try
            {
                // A missing key converts to 0 and yields false, but non-numeric text throws and
                // the catch returns true.
                var isrc = Convert.ToInt32(ConfigurationManager.AppSettings["IsRC"]);
                return isrc == 1;
            }
            catch
            {
                return true;
            }
        }
    }

    /// <summary>
    /// 是否显示测试界面
    /// </summary>
    public static bool ShowTestView
    {
        get
        {
            try
            {
                var showTestView = ConfigurationManager.AppSettings["showTestView"].ToString();
                return showTestView == "1";
            }
            catch
            {
                return false;
            }
        }
    }

    public static int DeviceHeartbeat
    {
        get
        {
            try
            {
                var heartbeat = Convert.ToInt32(ConfigurationManager.AppSettings["DeviceHeartbeat"]);
                // Zero, negative or absent values become 15; for example "0" gives 15 and "30"
                // gives 30.
                return heartbeat < 1 ? 15 : heartbeat;
            }
            catch
            {
                return 15;
            }
        }
    }
}
