namespace ValvaTo.Model;

/// <summary>
/// The user's settings, kept by SettingsService in a JSON file.
/// </summary>
public class SettingsModel
{
    /// <summary>
    /// 1 会员
    /// </summary>
    public int IsMember { get; set; }
    /// <summary>
    /// 接收文件的保存目录
    /// </summary>
    public string FilesTransferPath { get; set; } = "";
    /// <summary>
    /// 上次提示更新的日期 yyyy-MM-dd
    /// </summary>
    public string LastUpdateTime { get; set; } = "";
    /// <summary>
    /// 1 提示更新
    /// </summary>
    public int IsUpdateTip { get; set; } = 1;
}
