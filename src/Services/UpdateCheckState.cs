namespace ValvaTo.Services;

/// <summary>
/// None means the check succeeded with nothing to do; ForceUpdate ranks above Update as a separate
/// outcome.
/// </summary>
public enum UpdateCheckState : int
{
    /// <summary>
    /// 正常
    /// </summary>
    None = 0,
    /// <summary>
    /// 网络错误
    /// </summary>
    NetworkError = 1,
    /// <summary>
    /// 服务端错误
    /// </summary>
    ServiceError = 2,
    /// <summary>
    /// 强制更新
    /// </summary>
    ForceUpdate = 3,
    /// <summary>
    /// 更新
    /// </summary>
    Update = 4
}
