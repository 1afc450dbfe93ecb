using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace ValvaTo.Helper
{
    public static class NetworkInterfaceHelper
    {
        /// <summary>
        /// True when a Wi-Fi Direct adapter (the virtual adapter that carries the PC's hotspot) is
        /// up.
        /// </summary>
        public static bool IsWiFiDirectUp()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Any(ni =>
                ni.OperationalStatus == OperationalStatus.Up
                && ni.NetworkInterfaceType == NetworkInterfaceType.Wireless80211
                && ni.Description.Contains("Wi-Fi Direct", StringComparison.OrdinalIgnoreCase));
        }
    }
}
