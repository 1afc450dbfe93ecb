using ValvaTo.Services;

namespace ValvaTo.Model.EventHandles
{
    /// <summary>
    /// 打开会员页
    /// </summary>
    public class MemberEventHandle
    {
    }

    /// <summary>
    /// 关闭子页面
    /// </summary>
    public class CloseSubViewEventHandle
    {
    }

    /// <summary>
    /// 版本检查结果
    /// </summary>
    public class UpdateEventHandle
    {
        public bool isUpdate { get; set; }

        public UpdateCheckState UpdateCheckState { get; set; }

        public string Msg { get; set; } = "";
    }

    /// <summary>
    /// 打开蓝牙的结果
    /// </summary>
    public class OpenBluetoothEventArgs
    {
        public bool Success { get; set; }
    }

    /// <summary>
    /// 显示或隐藏反控提示
    /// </summary>
    public class ShowCostHidEventArgs
    {
        public bool Show { get; set; }
    }

    /// <summary>
    /// 显示蓝牙不支持提示
    /// </summary>
    public class ShowBLEViewEvent
    {
        public bool ShowBLE { get; set; }
    }

    /// <summary>
    /// 显示或隐藏蓝牙未开启提示
    /// </summary>
    public class ShowCastMsgViewEvent
    {
        public bool Show { get; set; }
    }

    /// <summary>
    /// 关闭音频选择弹窗
    /// </summary>
    public class CloseAudioSelectPopupEvent
    {
    }
}
