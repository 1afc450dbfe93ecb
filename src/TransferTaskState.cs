using System.Runtime.CompilerServices;

namespace ValvaTo;

/// <summary>
///     传输任务状态
/// </summary>
public enum TaskState
{
    /// <summary>
    ///     等待状态 - 接收方/发送方
    /// </summary>
    Waiting = 0,

    /// <summary>
    ///     本地文件验证
    /// </summary>
    CheckLocalFileInfo = 1,

    /// <summary>
    ///     确认中 - 接收方
    /// </summary>
    Confirming = 2,

    /// <summary>
    ///     拒绝 - 接受方
    /// </summary>
    Reject = 3,

    /// <summary>
    ///     暂停 - 接受方
    /// </summary>
    Suspended = 4,

    /// <summary>
    ///     传输中 - 大家
    /// </summary>
    Transmitting = 5,

    /// <summary>
    ///     用户取消  - 大家
    /// </summary>
    TransferCancel = 6,

    /// <summary>
    ///     传输完成 - 大家
    /// </summary>
    TransferDone = 7,

    /// <summary>
    ///     被动取消 - 接受方新增
    /// </summary>
    Cancel = 8,

    /// <summary>
    ///     发送方独有
    /// </summary>
    Oversized = 9,

    /// <summary>
    ///     发送方独有
    /// </summary>
    TransferNoFile = 10,

    /// <summary>
    ///     错误 - 大家
    /// </summary>
    RemoteInError = 11,

    /// <summary>
    /// Values 12 to 14 report a lost link or pairing rather than a user or remote decision.
    /// </summary>
    WlanClose = 12,
    BleClose = 13,

    UnPair = 14,

    /// <summary>
    /// InError is 99, apart from the sequence, so new states can go from 15 upwards without
    /// clashing.
    /// </summary>
    InError = 99
}

//响应类型
public enum ResponseType
{
    /// <summary>
    /// Names are lower case and may be matched by name when serialised, so renaming one changes the
    /// message.
    /// </summary>
    confirming,
    reject,
    suspended,
    cancel,
    oversized
}

//任务类型
public enum TaskType
{
    /// <summary>
    /// sender is 0 and receiver is 1, matching the 0 and 1 type comments in the transfer structs.
    /// </summary>
    sender,
    receiver
}
