namespace ValvaTo.Services;

/// <summary>
/// Integer values are explicit so a stored or transmitted state keeps its meaning if members are
/// reordered.
/// </summary>
public enum DownloadTaskState : int
{
    /// <summary>
    /// 等待中
    /// </summary>
    Wait = 0,
    /// <summary>
    /// 进行中
    /// </summary>
    InProgress = 1,
    /// <summary>
    /// 已取消
    /// </summary>
    Canceled = 2,
    /// <summary>
    /// 已完成
    /// </summary>
    Finished = 3,
    /// <summary>
    /// 错误
    /// </summary>
    Error = 4,
    /// <summary>
    /// 超时
    /// </summary>
    Timeout = 5,
}
