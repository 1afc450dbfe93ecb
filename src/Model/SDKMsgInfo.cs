namespace ValvaTo.Model
{
    /// <summary>
    /// A message from the phone-link SDK, parsed from its JSON. msgid is a Freelink.MSG_ID; the
    /// other members are filled as the message carries them.
    /// </summary>
    public class SDKMsgInfo
    {
        public int msgid { get; set; }
        public string? msgidDetail { get; set; }
        public int state { get; set; }
        public long keyindex { get; set; }
        /// <summary>
        /// 配对前后的设备 keyindex
        /// </summary>
        public long oldkeyindex { get; set; }
        public long newkeyindex { get; set; }
        /// <summary>
        /// 已配对的蓝牙设备
        /// </summary>
        public CmdRDeviceInfo[]? list { get; set; }
        public string? phoneip { get; set; }
        public string? commport { get; set; }
        public string? dataport { get; set; }
        /// <summary>
        /// 重连次数
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// 0: only a listed phone may connect
        /// </summary>
        public int connect_method { get; set; }
        public string? dev_name { get; set; }
        public int dev_type { get; set; }
        /// <summary>
        /// 电脑蓝牙地址、热点与 SDK 版本（二维码与文件传输）
        /// </summary>
        public string? mac { get; set; }
        public string? ip { get; set; }
        public string? port { get; set; }
        public string? ssip { get; set; }
        public string? pwd { get; set; }
        public string? clientversion { get; set; }
        public string? bluetoothname { get; set; }
        public string? sdkversion { get; set; }
        public int hasPassword { get; set; }
        public int paire { get; set; }
    }
}
