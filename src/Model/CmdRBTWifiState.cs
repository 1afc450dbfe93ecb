namespace ValvaTo.Model
{
    /// <summary>
    /// 电脑蓝牙与 WLAN 的开关状态，0 为关闭
    /// </summary>
    public class CmdRBTWifiState
    {
        public int bluetoothState { get; set; }
        public int wifiState { get; set; }
    }
}
