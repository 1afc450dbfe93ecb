/*
 * Wraps one device record for a bindable device-list entry, exposing its name, connection flag,
 * type, screen-projection state, selection flags and arrow direction. Most properties raise a
 * change event only when the value differs. The constructor stores the object that JsonHelper
 * deserializes from the argument's JSON, not the argument itself.
 */
using ValvaTo.Helper.Log;

namespace ValvaTo
{
    /// <summary>
    /// 新栅格列表xt设备数据模型
    /// </summary>
    public class XTDeviceModel : NotifyObject
    {
        
        /// <summary>
        /// 设备类
        /// </summary>
        private XTDevice mDevice = null;
        /// <summary>
        /// 设备名称
        /// </summary>
        public string mDeviceName = "";
        /// <summary>
        /// 设备是否连接
        /// </summary>
        public bool mIsConnected = false;


        /// <summary>
        /// 延迟显示
        /// </summary>
        private int mDelayShow = 0;
        public XTDevice Device
        {
            get
            {
                return mDevice;
            }
            set
            {
                mDevice = value;
                // Replacing the device also raises IsConnected and IsScreenCasting so bindings
                // re-read them, though IsConnected itself reads mIsConnected rather than the
                // device.
                this.RaisePropertyChanged("Device");
                this.RaisePropertyChanged("IsConnected");
                this.RaisePropertyChanged("IsScreenCasting");
            }
        }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName
        {
            get
            {
                // The name is rebuilt from the current device on every read, using customizedName
                // when it is non-empty and deviceId otherwise. The result overwrites mDeviceName,
                // so a value given to the setter is replaced on the next read.
                if (string.IsNullOrEmpty(mDevice.customizedName))
                {
                    mDeviceName = mDevice.deviceId;
                }
                else
                {
                    mDeviceName = mDevice.customizedName;
                }

                return mDeviceName;
            }
            set
            {
                if (mDeviceName != value)
                {
                    mDeviceName = value;
                    this.RaisePropertyChanged("DeviceName");
                }
            }
        }
        /// <summary>
        /// 设备是否连接
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return mIsConnected;
            }
            set
            {
                if (mIsConnected != value)
                {
                    // Assigning the public fields mIsConnected or mDeviceName directly skips the
                    // change notifications these properties raise.
                    mIsConnected = value;
                    this.RaisePropertyChanged("IsConnected");
                }
            }
        }
        /// <summary>
        /// 设备类型 XT700: 1, XT900PRO: 2, XT700E: 17, XT900US: 51,
        /// </summary>
        public int DeviceType
        {
            get
            {
                // Returns 0 when no device is set. The property is read-only and derived from
                // Device, and the Device setter does not raise a change named DeviceType.
                if (mDevice != null)
                    return mDevice.deviceType;
                else
                    return 0;
            }
        }
        private int _projectionScreenState;
        /// <summary>
        /// 投屏状态 0已退出，1正在投至该设备，2正在使用该设备投屏，3该设备正在投屏，4正在启动投屏，5游戏模式，6正在退出，7正在投至该设备（在4状态下触发投屏会进入该状态），8该设备正在投屏（在3状态下触发投屏会进入该状态）
        /// </summary>
        public int ProjectionScreenState
        {
            get
            {
                return _projectionScreenState;
            }
            set
            {
                if (_projectionScreenState != value)
                {
                    _projectionScreenState = value;
                    this.RaisePropertyChanged("ProjectionScreenState");
                }
            }
        }
        /// <summary>
        /// 延迟显示
        /// </summary>
        public int DelayShow
        {
            get
            {
                return mDelayShow;
            }
            set
            {
                if (mDelayShow != value)
                {
                    mDelayShow = value;
                    this.RaisePropertyChanged("DelayShow");
                }
            }
        }
        private bool _selectFileTransfer;
        /// <summary>
        /// 选中文件传输
        /// </summary>
        public bool SelectFileTransfer
        {
            get
            {
                return _selectFileTransfer;
            }
            set
            {
                if (_selectFileTransfer != value)
                {
                    _selectFileTransfer = value;
                    this.RaisePropertyChanged("SelectFileTransfer");
                }
            }
        }
        private bool _isShowCheckBox;
        /// <summary>
        /// 是否显示多选按钮
        /// </summary>
        public bool IsShowCheckBox
        {
            get
            {
                return _isShowCheckBox;
            }
            set
            {
                if (_isShowCheckBox != value)
                {
                    _isShowCheckBox = value;
                    this.RaisePropertyChanged("IsShowCheckBox");
                }
            }
        }
        private int mTaskType = 0;//传输箭头方向
        /// <summary>
        /// 传输箭头方向
        /// </summary>
        public int TaskType
        {
            get
            {
                return mTaskType;
            }
            set
            {
                if (mTaskType != value)
                {
                    mTaskType = value;
                    this.RaisePropertyChanged("TaskType");
                }
            }
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="device"></param>
        /// <param name="isCenterStar"></param>
        /// <param name="delayShow"></param>
        public XTDeviceModel(XTDevice device, bool isCenterStar = false, int delayShow = 0)
        {
            //先转一次json，是为了和模型脱离测距
            var json = JsonHelper.ToJson(device);
            // Device is set through its property, so its change notifications fire during
            // construction, before DelayShow is assigned.
            Device = JsonHelper.FromJson<XTDevice>(json);
            // The field starts at 0, so this raises DelayShow only when a nonzero delay is passed.
            this.DelayShow = delayShow;
        }
    }
}
