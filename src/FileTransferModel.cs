using ValvaTo;
using ValvaTo.Model;
using System.Windows;

namespace ValvaTo;

//文件发送信息
public struct TransferFileInfo
{
    /// <summary>
    /// The id names a file within a task and pairs with fileId in the progress and state structs.
    /// </summary>
    public string id; //文件唯一id
    public string name; //文件名
    public string extensionName; //后缀名
    public long size; //字节大小
    public string hashCode;

    /// <summary>
    ///     0:未校验
    ///     1:已校验
    ///     -1:校验失败
    /// </summary>
    public HashCheckState hashCodeCheckStat;

    /// <summary>
    ///     文件路径,发送方存在此属性,接收方不存在此属性
    /// </summary>
    public string path;

    /// <summary>
    ///     相对路径 包含文件名称
    ///     接收方存储的一切相对路径
    /// </summary>
    public string relativePath;

    public FileState stat;
    public ErrorCode errorCode;
    public long doneTime;
    public int progress;
    public long transferLength;
    /// <summary>
    /// offSet and transferLength count bytes against size; progress is a separate int field.
    /// </summary>
    public long offSet;
}


//发送文件控制请求结构体
public struct TransferFileControlRequest
{
    public string taskId; //任务Id

    public string socketSession; //会话Id

    /// <summary>
    /// Private fields are never set in this struct, so they only take a value through serialization
    /// or reflection.
    /// </summary>
    private TransferFileInfo fileInfo; //文件信息 如果当前操作集体到某个文件使用此文件信息

    private CancelTaskPolicy cancelTaskPolicy;
}

//子文件传输状态
public struct SubFileTransferState
{
    private string taskId;
    private string fileId;
    /// <summary>
    /// This comment lists the values -1, 0, 1, 2 and 4; check it against FileState before relying
    /// on it.
    /// </summary>
    private FileState stat; // -1: 出错, 0:未开始; 1:接收中; 2:已接收; 4: 取消;
    private TaskType type; // 0:发方; 1:收方;
    private ErrorCode errorCode;
};

public struct SubFileTransferError
{
    private string taskId;
    private string fileId;
    private int errorCode;
    private int type; // 0:发方; 1:收方;
};

//子文件传输进度
public struct SubFileTransferProgress
{
    /// <summary>
    /// Public fields, unlike the private ones in SubFileTransferState, let this struct be filled
    /// and read directly.
    /// </summary>
    public string taskId;
    public string fileId;
    public int progress;
    public long transferLength;
    /// <summary>
    /// An int here, where SubFileTransferState uses TaskType for the same sender or receiver flag.
    /// </summary>
    public int type; // 0:发方; 1:收方;
}
