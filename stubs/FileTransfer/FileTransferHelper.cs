// Stand-in for the file-transfer engine (the device SDK's transfer library) behind FileTransferHelper.
// It is compiled into ValvaTo, since its events carry the program's own types. No phone is here: nothing
// goes over the network and no transfer request ever comes in. A send reads the given files from disk and
// reports its progress and end state through the events, in the TaskState values TaskModel handles.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ValvaTo;

public class FileTransferHelper
{
    private const int taskIdBufferSize = 514;
    private const int taskBufferSize = 1024 * 1024;
    private const int chunkSize = 64 * 1024;

    public static FileTransferHelper Instance { get; } = new FileTransferHelper();

    public event Action<int, string>? eventFTLog;
#pragma warning disable CS0067 // raised only when a phone sends a request or reports an error, which no phone here does
    public event Action<FileTransferRequestInfo>? eventFTRequest;
    public event Action<FileTransferError>? eventFTError;
#pragma warning restore CS0067
    public event Action<FileTransferState>? eventFTState;
    public event Action<FileTransferProgress>? eventFTProgress;

    private string deviceId = "";
    private string deviceName = "";
    private int controlPort;
    private int dataPort;
    private readonly ConcurrentDictionary<string, Job> jobs = new ConcurrentDictionary<string, Job>();

    private class Job
    {
        public FileTransferTask Task;
        public volatile bool Cancelled;
        public int Running;
    }

    /// <summary>
    /// Keeps this machine's id, name and ports; 0 is success.
    /// </summary>
    public int Init(string deviceId, string deviceName, int controlPort, int dataPort)
    {
        this.deviceId = deviceId;
        this.deviceName = deviceName;
        this.controlPort = controlPort;
        this.dataPort = dataPort;
        eventFTLog?.Invoke(0, $"init {this.deviceId} {this.deviceName} {this.controlPort}/{this.dataPort}");
        return 0;
    }

    /// <summary>
    /// Sends the comma-joined files or folders: writes the new task id as UTF-16 into the 514-byte buffer
    /// and returns 0, then reads the files on a pool thread. A path that does not exist gives FileNotExist
    /// (FolderNotExist for a folder transfer).
    /// </summary>
    public int RequestFileTransfer(string ip, int controlPort, int dataPort, int transferType, string fileNames, ref byte response)
    {
        var fileList = new List<TransferFileInfo>();
        foreach (string path in fileNames.Split(','))
        {
            if (!File.Exists(path) && !Directory.Exists(path))
            {
                return (int)(transferType == 1 ? ErrorCode.FolderNotExist : ErrorCode.FileNotExist);
            }
            string full = Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));
            string root = Path.GetDirectoryName(full) ?? full;
            long size = 0;
            foreach (string file in FilePropertyHelper.GetFileList(new List<string> { full }, ref size)!)
            {
                fileList.Add(new TransferFileInfo
                {
                    id = Guid.NewGuid().ToString("N"),
                    name = Path.GetFileNameWithoutExtension(file),
                    extensionName = Path.GetExtension(file),
                    size = new FileInfo(file).Length,
                    path = file,
                    relativePath = Path.GetRelativePath(root, file)
                });
            }
        }
        string taskId = Guid.NewGuid().ToString("N");
        WriteUnicode(taskId, ref response, taskIdBufferSize);
        var job = new Job { Running = 1 };
        job.Task.requestInfo = new FileTransferRequestInfo { taskId = taskId, senderDeviceName = deviceName, fileList = fileList };
        jobs[taskId] = job;
        Start(job);
        return 0;
    }

    /// <summary>
    /// Writes the task's JSON as UTF-16 into the 1 MiB buffer; 0 is success.
    /// </summary>
    public int GetTask(string taskId, ref byte buffer)
    {
        if (!jobs.TryGetValue(taskId, out Job? job))
        {
            return -1;
        }
        string json;
        lock (job)
        {
            json = JsonHelper.ToJson(job.Task);
        }
        return WriteUnicode(json, ref buffer, taskBufferSize) ? 0 : -1;
    }

    /// <summary>
    /// Runs a task that has ended once more, to the given phone.
    /// </summary>
    public int ReTask(string taskId, string phoneIp)
    {
        if (!jobs.TryGetValue(taskId, out Job? job) || Interlocked.CompareExchange(ref job.Running, 1, 0) != 0)
        {
            return -1;
        }
        eventFTLog?.Invoke(0, $"retask {taskId} {phoneIp}");
        lock (job)
        {
            List<TransferFileInfo> fileList = job.Task.requestInfo.fileList;
            for (int i = 0; i < fileList.Count; i++)
            {
                TransferFileInfo file = fileList[i];
                file.stat = FileState.f_Waiting;
                file.errorCode = ErrorCode.Error;
                fileList[i] = file;
            }
        }
        job.Cancelled = false;
        Start(job);
        return 0;
    }

    /// <summary>
    /// Stops a running task, which then reports TaskState.Cancel.
    /// </summary>
    public int CancelFileTransfer(string taskId, string reason)
    {
        if (!jobs.TryGetValue(taskId, out Job? job) || Volatile.Read(ref job.Running) == 0)
        {
            return -1;
        }
        job.Cancelled = true;
        eventFTLog?.Invoke(0, $"cancel {taskId} {reason}");
        return 0;
    }

    /// <summary>
    /// Logs the answer to a received request (reject 0 accepts into savePath, 1 rejects); no phone waits for it.
    /// </summary>
    public int FileTransferResponse(string taskId, int reject, string savePath, int type)
    {
        eventFTLog?.Invoke(0, $"response {taskId} reject:{reject} {savePath}");
        return 0;
    }

    private void Start(Job job)
    {
        Task.Run(() =>
        {
            try
            {
                Run(job);
            }
            finally
            {
                Interlocked.Exchange(ref job.Running, 0);
            }
        });
    }

    private void Run(Job job)
    {
        string taskId = job.Task.requestInfo.taskId;
        List<TransferFileInfo> fileList = job.Task.requestInfo.fileList;
        RaiseState(taskId, TaskState.CheckLocalFileInfo, ErrorCode.Error);
        if (fileList.Count == 0)
        {
            RaiseState(taskId, TaskState.TransferNoFile, ErrorCode.Error);
            return;
        }
        RaiseState(taskId, TaskState.Transmitting, ErrorCode.Error);
        long total = 0;
        foreach (TransferFileInfo file in fileList)
        {
            total += file.size;
        }
        long done = 0;
        int lastPercent = -1;
        var watch = Stopwatch.StartNew();
        byte[] chunk = new byte[chunkSize];
        for (int i = 0; i < fileList.Count; i++)
        {
            TransferFileInfo file = fileList[i];
            ErrorCode error = ErrorCode.Error;
            try
            {
                using FileStream stream = File.OpenRead(file.path);
                long length = 0;
                int read;
                while (!job.Cancelled && (read = stream.Read(chunk, 0, chunk.Length)) > 0)
                {
                    length += read;
                    done += read;
                    int percent = total > 0 ? (int)Math.Min(100, done * 100 / total) : 100;
                    if (percent != lastPercent)
                    {
                        lastPercent = percent;
                        long rate = (long)(done / Math.Max(watch.Elapsed.TotalSeconds, 0.001));
                        eventFTProgress?.Invoke(new FileTransferProgress { taskId = taskId, progress = percent, transferLength = done, transferRate = rate });
                    }
                }
                if (!job.Cancelled && length != file.size)
                {
                    error = ErrorCode.FileReadLengthAbnormal;
                }
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
            {
                error = ErrorCode.FileNotExist;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                error = ErrorCode.IOError;
            }
            if (job.Cancelled)
            {
                RaiseState(taskId, TaskState.Cancel, ErrorCode.Error);
                return;
            }
            file.stat = error == ErrorCode.Error ? FileState.f_TransferDone : FileState.f_InError;
            file.errorCode = error;
            lock (job)
            {
                fileList[i] = file;
            }
            if (error != ErrorCode.Error)
            {
                RaiseState(taskId, TaskState.InError, error);
                return;
            }
        }
        RaiseState(taskId, TaskState.TransferDone, ErrorCode.Error);
    }

    private void RaiseState(string taskId, TaskState stat, ErrorCode errorCode)
    {
        eventFTState?.Invoke(new FileTransferState { taskId = taskId, stat = stat, type = TaskType.sender, errorCode = errorCode });
    }

    /// <summary>
    /// Writes the text as UTF-16 with a null terminator into the caller's buffer of the given length.
    /// </summary>
    private static bool WriteUnicode(string text, ref byte buffer, int length)
    {
        Span<byte> span = MemoryMarshal.CreateSpan(ref buffer, length);
        int count = Encoding.Unicode.GetByteCount(text);
        if (count + 2 > length)
        {
            return false;
        }
        Encoding.Unicode.GetBytes(text, span);
        span[count] = 0;
        span[count + 1] = 0;
        return true;
    }
}
