namespace ValvaTo.Model
{
    /// <summary>
    /// 手机屏幕信息, from the video-size message. No member is read: its arrival alone refreshes
    /// the cast window.
    /// </summary>
    public class DeviceScreenInfo
    {
    }
}
