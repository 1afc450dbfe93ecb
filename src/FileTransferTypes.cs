using System.Collections.Generic;

namespace ValvaTo;

//任务状态回调
public struct FileTransferState
{
    public string taskId; //任务Id
    public TaskState stat;
    public TaskType type; // 0:发方; 1:收方;
    public ErrorCode errorCode;
}

//任务进度回调
public struct FileTransferProgress
{
    public string taskId;
    public int progress; //百分比
    public long transferLength; //已传输字节
    public long transferRate; //字节/秒
}

//收到的传输请求
public struct FileTransferRequestInfo
{
    public string taskId;
    public string senderDeviceName;
    public List<TransferFileInfo> fileList;
}

//任务信息 (GetTask 返回的 JSON)
public struct FileTransferTask
{
    public FileTransferRequestInfo requestInfo;
}

//任务错误回调
public struct FileTransferError
{
}

//批量文件传输
public class BatchFilesTransferModel
{
}

//取消任务策略
public enum CancelTaskPolicy
{
}

//错误码
public enum ErrorCode
{
    Error = 0, //错误，初始值
    NetworkError,
    IOError,
    FileNotExist,
    FolderNotExist,
    UnInit,
    Inited,
    ConnectUnInit,
    FileReadLengthAbnormal
}

//子文件状态
public enum FileState
{
    f_InError = -1, //出错
    f_Waiting = 0, //未开始
    f_Transmitting = 1, //接收中
    f_TransferDone = 2, //已接收
    f_TransferCancel = 4 //取消
}

//文件校验状态
public enum HashCheckState
{
    Unchecked = 0, //未校验
    Checked = 1, //已校验
    CheckFailed = -1 //校验失败
}
