using System;
using System.Timers;
using Timer = System.Timers.Timer;

namespace ValvaTo.Model
{
    /// <summary>
    /// A found phone, parsed from the SDK's device JSON, and an entry of the device list. A
    /// connection to it (IsConnecting set) that is not made or ended (IsConnecting cleared)
    /// within ConnectTimeout raises EventDisconnecTimeOut.
    /// </summary>
    public class CmdRDeviceInfo : NotifyObject
    {
        private string _keyindex = "";
        private string _name = "";
        private int _paireStatue;
        private int _state;
        private bool _isConnected;
        private bool _isConnecting;
        private bool _isCosting;
        private string _msg = "";
        private readonly object timerLock = new object();
        private Timer? connectTimer;

        /// <summary>
        /// 连接等待应答的时长
        /// </summary>
        public static TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>
        /// 连接超时，sender 为该设备
        /// </summary>
        public event EventHandler<object>? EventDisconnecTimeOut;

        public string keyindex
        {
            get { return _keyindex; }
            set { _keyindex = value; RaisePropertyChanged(nameof(keyindex)); }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged(nameof(name)); }
        }

        /// <summary>
        /// 设备的原始 JSON，连接、投屏时交给 SDK
        /// </summary>
        public string jsonData { get; set; } = "";

        /// <summary>
        /// 1: iOS
        /// </summary>
        public int devicetype { get; set; }
        public string? phoneip { get; set; }
        public string? commport { get; set; }
        public string? dataport { get; set; }

        /// <summary>
        /// 配对、连接状态: the id of the last SDK message about the device (Freelink.MSG_ID), or
        /// the app's own 0, 1003 (the PC is connecting to it) and 1007 (another device is)
        /// </summary>
        public int paireStatue
        {
            get { return _paireStatue; }
            set { _paireStatue = value; RaisePropertyChanged(nameof(paireStatue)); }
        }

        public int state
        {
            get { return _state; }
            set { _state = value; RaisePropertyChanged(nameof(state)); }
        }

        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                _isConnected = value;
                RaisePropertyChanged(nameof(IsConnected));
            }
        }

        public bool IsConnecting
        {
            get { return _isConnecting; }
            set
            {
                _isConnecting = value;
                RaisePropertyChanged(nameof(IsConnecting));
                RestartConnectTimer(value);
            }
        }

        public bool IsCosting
        {
            get { return _isCosting; }
            set { _isCosting = value; RaisePropertyChanged(nameof(IsCosting)); }
        }

        /// <summary>
        /// When set, the next port message only updates the ports.
        /// </summary>
        public bool IsShareAction { get; set; }

        /// <summary>
        /// 由 PC 发起连接
        /// </summary>
        public bool pcAction { get; set; }

        public string Msg
        {
            get { return _msg; }
            set { _msg = value; RaisePropertyChanged(nameof(Msg)); }
        }

        /// <summary>
        /// 投屏开始、结束时间
        /// </summary>
        public DateTime starttime { get; set; }
        public DateTime endtime { get; set; }

        /// <summary>
        /// 设备的文件传输，状态小于 7 为传输中. Runtime state, not part of the device JSON, so it is
        /// neither saved with the device nor read from the SDK.
        /// </summary>
        internal TaskModel? taskmodel;

        /// <summary>
        /// Stops the wait for an answer and, when start, begins a new one.
        /// </summary>
        private void RestartConnectTimer(bool start)
        {
            lock (timerLock)
            {
                connectTimer?.Dispose();
                connectTimer = null;
                if (!start)
                {
                    return;
                }
                connectTimer = new Timer(ConnectTimeout.TotalMilliseconds) { AutoReset = false };
                connectTimer.Elapsed += ConnectTimer_Elapsed;
                connectTimer.Start();
            }
        }

        private void ConnectTimer_Elapsed(object? sender, ElapsedEventArgs e)
        {
            lock (timerLock)
            {
                // A wait stopped or begun again in the meantime has nothing to report.
                if (sender != connectTimer)
                {
                    return;
                }
            }
            IsConnecting = false;
            EventDisconnecTimeOut?.Invoke(this, EventArgs.Empty);
        }
    }
}
