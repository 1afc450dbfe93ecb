using System.Net.WebSockets;
using ValvaTo;
using Timer = System.Timers.Timer;
using System.ComponentModel;

namespace ValvaTo.Model;


/// <summary>
/// Description texts serve as display labels; integer values follow declaration order, so inserting
/// a member shifts every later value.
/// </summary>
public enum FileType : int
{
    /// <summary>
    ///安装包
    /// </summary>
    [Description("安装包")]apk,
    /// <summary>
    ///音频
    /// </summary>
    [Description("音频")]audio,
    /// <summary>
    /// 压缩包
    /// </summary>
    [Description("压缩包")]compress,
    /// <summary>
    /// excel
    /// </summary>
    [Description("excel")]excel,
    /// <summary>
    /// 图片
    /// </summary>
    [Description("图片")]image,
    /// <summary>
    /// 文件
    /// </summary>
    [Description("文件")]File,
    /// <summary>
    /// pdf
    /// </summary>
    [Description("pdf")]pdf,
    /// <summary>
    /// txt
    /// </summary>
    [Description("txt")]txt,
    /// <summary>
    /// 视频
    /// </summary>
    [Description("视频")]video,
    /// <summary>
    /// word
    /// </summary>
    [Description("word")]word,
    /// <summary>
    /// ppt
    /// </summary>
    [Description("ppt")]ppt,
    /// <summary>
    /// 截屏
    /// </summary>
    [Description("截屏")]ScreenShot,
    /// <summary>
    /// 文本
    /// </summary>
    [Description("文本")]Text,
}


/// <summary>
/// As a struct it is copied on assignment, so changes to a copy do not reach the original.
/// </summary>
public struct AndroidDeviceInfo
{
    public string name;
    public string btname;
    public string deviceId;
    public string ip;
    public int an_major;
    public int key;
    public int flag;
    public bool retry;
};
