using ValvaTo.Model;

namespace ValvaTo.Model.EventHandles.CmdEvent
{
    /// <summary>
    /// 开始投屏，SDK 原始消息
    /// </summary>
    public class BeginPhoneCastEvent
    {
        public string jsonData { get; set; } = "";
    }

    /// <summary>
    /// 电脑蓝牙地址、端口与名称
    /// </summary>
    public class Bluetooth_Mac_Event
    {
        public SDKMsgInfo newData { get; set; } = null!;
    }

    /// <summary>
    /// WiFi Direct 状态
    /// </summary>
    public class DeviceWifiDirectorState_Event
    {
        public SDKMsgInfo newData { get; set; } = null!;
    }
}
