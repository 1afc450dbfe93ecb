/*
 * Base device record that XTDevice extends. Every string starts as "" rather than null, and the
 * numbers start at fixed defaults.
 */
using System.Runtime.CompilerServices;

namespace ValvaTo
{
    public class XTDeviceBase
    {
        public int version { get; set; } = 0;
        public string deviceId { get; set; } = "";
        public int dataport { get; set; }
        public string deviceName { get; set; } = "";
        public string customizedName { get; set; } = "";
        public string currentRoom { get; set; } = "";
        public string groupCode { get; set; } = "";
        public string ip { get; set; } = "";
        public int commport { get; set; } = 0;
        /// <summary>
        /// currentRoomSize defaults to 2 and signalStrength to -128, while the other numbers start
        /// at 0.
        /// </summary>
        public int currentRoomSize { get; set; } = 2;
        public int deviceType { get; set; } = 0;
        public int signalStrength { get; set; } = -128;
        public string hotspotName { get; set; } = "";
        public string hotspotIp { get; set; } = "";
        public string connectedWifi { get; set; } = "";
        public string centerSvr { get; set; } = "";
        public string authorization { get; set; } = "";
        /// <summary>
        /// Connection state is an int, 0 by default, not a bool.
        /// </summary>
        public int isConnected { get; set; } = 0;
        public int os { get; set; } = 0;
        public string osVersion { get; set; } = "";
        public XTDeviceBase()
        {

        }

    }
}
