using Timer = System.Timers.Timer;
using Microsoft.Win32;
using System.Windows;

namespace ValvaTo;
/// <summary>
/// Values run implicitly from Wait = 0 to Expire = 5, so new members belong at the end to keep
/// stored values.
/// </summary>
public enum PayState : int
{
    /// <summary>
    /// 等待
    /// </summary>
    Wait,
    /// <summary>
    /// 支付中
    /// </summary>
    InProgress,
    /// <summary>
    /// 支付取消
    /// </summary>
    Canceled,
    /// <summary>
    /// 已支付
    /// </summary>
    Finished,
    /// <summary>
    /// 支付错误
    /// </summary>
    Error,
    /// <summary>
    /// 超时
    /// </summary>
    Expire,
}

/// <summary>
/// Delegates handed to native code must be kept referenced for as long as the native side may call
/// them.
/// </summary>
public delegate void TRACKEVENT_CALLBACK(int errorCode);
public delegate void REGISTER_CALLBACK(string result);
