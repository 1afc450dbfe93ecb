/*
 * Holds the bindable display state of one file-transfer task and turns transfer-state reports into
 * UI text, colours, visibility and icons. SetMsg is the entry point. It queues work on the WPF
 * dispatcher, stores the reported state and error code, and for two states fetches the task's JSON
 * through FileTransferHelper to fill file totals or failure counts. Completion, and reads of
 * TextTransferError in failure or cancel states, start five-second countdown loops on pool threads
 * that update a button caption and then hide the task; both loops share the LoopCountdown flag.
 * Countdown separately watches Progress for about 30 seconds and raises EventWaitingTimeOut if it
 * never leaves zero.
 */
using log4net;
using ValvaTo.Helper.Log;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// 文件传输相关
    /// </summary>
    public class TaskModel : NotifyObject
    {
        private int rate_mb = 1024 * 1024;
        private int rate_kb = 1024;
        /// <summary>
        /// 缓存区大小
        /// </summary>
        private const int bufferSize = 1024 * 1024;
        /// <summary>
        /// Captions for the confirm button during the two countdowns. The completion loop writes
        /// the first and the error loop writes the second, and each loop resets its own caption to
        /// the five-second text when it ends.
        /// </summary>
        private string transferDoneCountdown;
        private string transferErrorCountdown;
        private int _fileCount;
        private string _fileId;
        private TaskState _currentState;
        private ErrorCode _errorCode;
        private TaskType _taskType;
        private int _deviceType;
        private Model.FileType _fileTypeView;
        private string _receiveImageSource;
        private bool isSending;
        private bool isVisible = false;
        private string taskStateMsg = "taskStateMsg";
        #region 普通字段
        /// <summary>
        /// 任务ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 设备ID
        /// </summary>
        public string DeviceId { get; set; }
        /// <summary>
        /// 需接收的文件个数
        /// </summary>
        public int FileCount
        {
            get { return _fileCount; }
            set
            {
                _fileCount = value;
                // SetMsg overwrites this twice over a task's life: with the total number of files
                // at CheckLocalFileInfo, and with the number of unfinished files at InError.
                this.RaisePropertyChanged("FileCount");
            }
        }
        /// <summary>
        /// 任务状态消息（如：等待对方接收，传输完成等）
        /// </summary>
        public string TaskStateMsg
        {
            get { return taskStateMsg; }
            set
            {
                // Raises a change only when the text really differs, so repeating the same message
                // raises nothing; most bound properties below follow the same rule.
                if (value != taskStateMsg)
                {
                    taskStateMsg = value;
                    this.RaisePropertyChanged("TaskStateMsg");
                }
            }
        }

        /// <summary>
        /// 文件ID
        /// </summary>
        public string FileId
        {
            get { return _fileId; }
            set
            {
                _fileId = value;
                this.RaisePropertyChanged("FileId");
            }
        }
        /// <summary>
        /// 当前任务是否倒计时状态
        /// </summary>
        public bool LoopCountdown { get; set; }
        /// <summary>
        /// 当前任务状态
        /// </summary>
        public TaskState CurrentState
        {
            get { return _currentState; }
            set
            {
                _currentState = value;
                this.RaisePropertyChanged("CurrentState");
                // TextTransferError is derived from CurrentState, so its change is raised here
                // too. A binding that re-reads it then runs its getter, which for some states
                // reports to LudpService and starts an error countdown.
                this.RaisePropertyChanged("TextTransferError");
            }
        }
        /// <summary>
        /// 当前错误码
        /// </summary>
        public ErrorCode CurrentErrorCode
        {
            get { return _errorCode; }
            set
            {
                _errorCode = value;
                // SetMsg sets this from each report before its state switch, and the InError
                // branch then reads taskState.errorCode directly rather than this property.
                this.RaisePropertyChanged("CurrentErrorCode");
            }
        }
        /// <summary>
        /// 任务id
        /// </summary>
        public string TaskId { get; set; }
        /// <summary>
        /// 任务类型
        /// </summary>
        public TaskType TaskType
        {
            get { return _taskType; }
            set
            {
                _taskType = value;
                this.RaisePropertyChanged("TaskType");
                // These three texts are computed from TaskType on every read, so they are
                // re-raised whenever it changes; TextTransferError also depends on CurrentState.
                this.RaisePropertyChanged("TaskTypeContent");
                this.RaisePropertyChanged("TextTransferEnd");
                this.RaisePropertyChanged("TextTransferError");
            }
        }
        /// <summary>
        /// 标题label描述
        /// </summary>
        public string TaskTypeContent
        {
            get
            {
                // Any value other than sender, including receiver, gives the receiving caption;
                // TextTransferEnd below uses the same test.
                return TaskType == TaskType.sender ? "正在发送" : "正在接收";
            }
        }
        /// <summary>
        /// 传输完成文案
        /// </summary>
        public string TextTransferEnd
        {
            get
            {
                return TaskType == TaskType.sender ? "发送成功，请在移动端查看" : "已成功接收，点击右上角文件夹查看";
            }
        }
        /// <summary>
        /// 传输失败文案
        /// </summary>
        public string TextTransferError
        {
            get
            {
                // Starts as the generic failure text. Receiver InError and RemoteInError keep it,
                // and any state or task type without a case returns it unchanged with no side
                // effect.
                string result = "文件传输失败";
                // This getter is not a plain read. For the failure and cancel states below it
                // calls LudpService and starts a new ErrorCountdown every time it is evaluated, so
                // each read during such a state begins another five-second loop.
                switch (this.TaskType)
                {
                    case TaskType.sender:
                        switch (this.CurrentState)
                        {
                            // On the sending side, peer rejection, peer cancellation and local or
                            // remote errors each pass a reason to ActionC1006, pick a message and
                            // start the countdown. RemoteInError and InError share one branch.
                            case TaskState.Reject:
                                {
                                    LudpService.Instance.ActionC1006("移动端已拒绝");
                                    result = "移动端已拒绝";
                                    this.ErrorCountdown();
                                    break;
                                }
                            case TaskState.TransferCancel:
                                {
                                    LudpService.Instance.ActionC1006("移动端已取消接收");
                                    result = "移动端已取消接收";
                                    this.ErrorCountdown();
                                    break;
                                }
                            case TaskState.RemoteInError:
                            case TaskState.InError:
                                {
                                    LudpService.Instance.ActionC1006("InError");
                                    result = "发送失败，请重新发送";
                                    this.ErrorCountdown();
                                    break;
                                }
                            default:
                                {

                                    break;
                                }
                        }
                        break;
                    case TaskType.receiver:
                        // On the receiving side each case reports the state name through
                        // ActionC1008 and starts the countdown. Only TransferCancel replaces the
                        // default message, and Reject has no case here.
                        switch (this.CurrentState)
                        {
                            case TaskState.RemoteInError:
                                {
                                    LudpService.Instance.ActionC1008("RemoteInError");
                                    this.ErrorCountdown();
                                }
                                break;
                            case TaskState.InError:
                                {
                                    LudpService.Instance.ActionC1008("InError");
                                    this.ErrorCountdown();
                                }
                                break;
                            case TaskState.TransferCancel:
                                {
                                    LudpService.Instance.ActionC1008("TransferCancel");
                                    result = "接收失败,请重试";
                                    this.ErrorCountdown();
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
                return result;
            }
        }

        /// <summary>
        /// 任务正在传入的文件列表
        /// </summary>
        public List<TransferFileInfo> ReviceFileList { get; set; }
        /// <summary>
        /// 任务开始时间
        /// </summary>
        public DateTime starttime { get; set; }
        /// <summary>
        /// 任务结束时间
        /// </summary>
        public DateTime endtime { get; set; }

        /// <summary>
        /// Raised by Countdown from a pool thread, with null as its argument, when Progress stays
        /// at 0 for about 30 seconds.
        /// </summary>
        public event EventHandler<object> EventWaitingTimeOut;
        /// <summary>
        /// 设备类型:PT300=0;XT700=1,XT900=2, PMX600=3;
        /// </summary>
        public int DeviceType
        {
            get { return _deviceType; }
            set
            {
                // Raises DeviceType only when the number changes.
                if (value != _deviceType)
                {
                    _deviceType = value;
                    this.RaisePropertyChanged("DeviceType");
                }
            }
        }
        /// <summary>
        /// 文件类型
        /// </summary>
        public Model.FileType FileTypeView
        {
            get { return _fileTypeView; }
            set
            {
                _fileTypeView = value;
                //如果值是文档类型，则需要动态显示文件类型图片
                SetImageSource(value);
                // The icon is set before FileTypeView's own change is raised. Every assignment
                // replaces ReceiveImageSource with the normal icon, including an icon that
                // SetErrorImageSource had switched to its disabled variant.
                this.RaisePropertyChanged("FileTypeView");
            }
        }
        /// <summary>
        /// 文件类型的图片资源
        /// </summary>
        public string ReceiveImageSource
        {
            get { return _receiveImageSource; }
            set
            {
                // Holds a resource path inside the ValvaTo assembly, written by SetImageSource or
                // SetErrorImageSource.
                _receiveImageSource = value;
                this.RaisePropertyChanged("ReceiveImageSource");
            }
        }
        /// <summary>
        /// 是否是文件，0是文本消息，1是文件
        /// </summary>
        public bool IsFile { get; set; }
        /// <summary>
        /// 是否正在传输
        /// </summary>
        public bool IsSending { get { return isSending; } set { isSending = value; RaisePropertyChanged("IsSending"); } }
        #endregion
        #region 属性字段
        /// <summary>
        /// 内容主动完成倒计时
        /// </summary>
        public string TransferDoneCountdown
        {
            get { return transferDoneCountdown; }
            // Also written from the completion countdown's pool thread, once per second and once
            // more when that loop ends.
            set { transferDoneCountdown = value; RaisePropertyChanged("TransferDoneCountdown"); }
        }
        /// <summary>
        /// 内容主动完成倒计时
        /// </summary>
        public string TransferErrorCountdown
        {
            get { return transferErrorCountdown; }
            set { transferErrorCountdown = value; RaisePropertyChanged("TransferErrorCountdown"); }
        }
        /// <summary>
        /// 是否可见
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                // Both countdowns, the Cancel branch of SetMsg and ReSet set this to false to hide
                // the task.
                isVisible = value;
                this.RaisePropertyChanged("IsVisible");
            }
        }
        #endregion
        #region 绑定字段
        //绑定key:进度条
        private int progress;
        /// <summary>
        /// 传输进度
        /// </summary>
        public int Progress
        {
            get { return progress; }
            set
            {
                // Countdown polls this value, and any nonzero value ends its wait without a
                // timeout.
                if (value != progress)
                {
                    progress = value;
                    this.RaisePropertyChanged("Progress");
                }
            }
        }
        //绑定key:进度条显隐
        private System.Windows.Visibility progressBarVisibility = System.Windows.Visibility.Visible;
        /// <summary>
        /// 是否显示传输进度条，传输完成
        /// </summary>
        public System.Windows.Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set
            {
                if (value != progressBarVisibility)
                {
                    progressBarVisibility = value;
                    this.RaisePropertyChanged("ProgressBarVisibility");
                }
            }
        }

        //绑定key:任务状态前景色
        private string taskStateForeground;
        /// <summary>
        /// 任务状态前景色
        /// </summary>
        public string TaskStateForeground
        {
            get { return taskStateForeground; }
            set
            {
                // Holds colour strings in #AARRGGBB or #RRGGBB form. SetMsg uses blue for
                // confirming, transmitting and finished tasks, and red for cancelled or
                // network-failed ones.
                if (value != taskStateForeground)
                {
                    taskStateForeground = value;
                    this.RaisePropertyChanged("TaskStateForeground");
                }
            }
        }
        //绑定key:进度条背景色
        private string progressBarForeground = "#1A6BFC";
        /// <summary>
        /// 进度条背景色
        /// </summary>
        public string ProgressBarForeground
        {
            get { return progressBarForeground; }
            set
            {
                // SetMsg sets this back to blue at the start of every call, so the translucent
                // failure colour lasts only until the next state report.
                if (value != progressBarForeground)
                {
                    progressBarForeground = value;
                    this.RaisePropertyChanged("ProgressBarForeground");
                }
            }
        }

        //绑定key:任务状态显示状态，提示框显示状态
        private System.Windows.Visibility taskStateVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// 任务状态显示状态，提示框显示状态
        /// </summary>
        public System.Windows.Visibility TaskStateVisibility
        {
            get { return taskStateVisibility; }
            set
            {
                if (value != taskStateVisibility)
                {
                    taskStateVisibility = value;
                    this.RaisePropertyChanged("TaskStateVisibility");
                }
            }
        }
        /// <summary>
        /// 传输速率
        /// </summary>
        private string transferRate;
        /// <summary>
        /// 传输速率
        /// </summary>
        public string TransferRate
        {
            get { return transferRate; }
            set
            {
                if (value != transferRate)
                {
                    transferRate = value;
                    this.RaisePropertyChanged("TransferRate");
                }
            }
        }
        //绑定key:文件传输大小
        private string transferLength;
        /// <summary>
        /// 文件传输大小
        /// </summary>
        public string TransferLength
        {
            get { return transferLength; }
            set
            {
                // SetMsg compares this string with the literal "0KB" to choose the cancel message.
                // Only that exact text gives the short "cancelled" wording, and any other value,
                // null included, gives the "some files failed" wording.
                if (value != transferLength)
                {
                    transferLength = value;
                    this.RaisePropertyChanged("TransferLength");
                }
            }
        }
        /// <summary>
        /// Raw byte total of the task's files, filled at CheckLocalFileInfo next to the formatted
        /// SumFileSize. It stays 0 until that state is handled with a successful GetTask and a
        /// non-null file list.
        /// </summary>
        public long taskSumFileSize = 0;
        //绑定key:文件总大小
        private string sumFileSize;
        /// <summary>
        /// 文件总大小
        /// </summary>
        public string SumFileSize
        {
            get { return sumFileSize; }
            set
            {
                if (value != sumFileSize)
                {
                    sumFileSize = value;
                    this.RaisePropertyChanged("SumFileSize");
                }
            }
        }
        //绑定key:文件名称
        private string firstFileName;
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FirstFileName
        {
            get { return firstFileName; }
            set
            {
                if (value != firstFileName)
                {
                    firstFileName = value;
                    this.RaisePropertyChanged("FirstFileName");
                }
            }
        }
        //绑定key:失败文件数量
        private int errorCount;
        /// <summary>
        /// 失败文件数量
        /// </summary>
        public int ErrorCount
        {
            get { return errorCount; }
            set
            {
                // Recomputed in the InError branch of SetMsg as the number of files not in the
                // done state. It keeps its old value when GetTask fails there.
                if (value != errorCount)
                {
                    errorCount = value;
                    this.RaisePropertyChanged("ErrorCount");
                }
            }
        }
        //绑定key:传输速率显隐
        private System.Windows.Visibility transferRateVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// 传输速率显隐
        /// </summary>
        public System.Windows.Visibility TransferRateVisibility
        {
            get { return transferRateVisibility; }
            set
            {
                if (value != transferRateVisibility)
                {
                    transferRateVisibility = value;
                    this.RaisePropertyChanged("TransferRateVisibility");
                }
            }
        }

        /// <summary>
        /// Stores the full name as given; only the getter shortens it.
        /// </summary>
        private string deviceName = null;
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName
        {
            get
            {
                // Both null and empty names come back as null.
                if (string.IsNullOrEmpty(deviceName))
                {
                    return null;
                }
                else
                {
                    // Bytes, not characters, decide truncation: a 20-character ASCII name is 20
                    // bytes and is returned whole.
                    var bytes = Encoding.UTF8.GetBytes(deviceName);
                    // 保留20个字节
                    if (bytes.Length > 20)
                    {
                        // The longest start of the name that fits in 20 bytes, so a name of
                        // multi-byte characters is cut too.
                        int length = Math.Min(20, deviceName.Length);
                        while (Encoding.UTF8.GetByteCount(deviceName.Substring(0, length)) > 20)
                            length--;
                        // With ten characters of three UTF-8 bytes each (30 bytes), length starts
                        // at 10 and drops past 27, 24 and 21 bytes to 6 characters (18 bytes). The
                        // result is those 6 characters plus "...", so the suffix is not counted in
                        // the 20-byte limit.
                        return deviceName.Substring(0, length) + "...";
                    }
                    else
                        return deviceName;
                }
            }
            set
            {
                // The raw value is stored and the change is raised even when it is unchanged.
                deviceName = value;
                this.RaisePropertyChanged("DeviceName");
            }
        }
        #endregion

        /// <summary>
        /// 传输失败后倒计时关闭
        /// </summary>
        private void ErrorCountdown()
        {
            // Runs on a pool thread so the one-second sleeps do not block the UI. The property
            // changes below are therefore raised from that thread.
            Task.Run(() =>
            {
                // LoopCountdown is shared with the completion countdown in SetMsg. Setting it
                // false elsewhere stops either loop at its next check, and starting either loop
                // sets it back to true.
                this.LoopCountdown = true;
                // Shows 5, 4, 3, 2, 1 one second apart, about five seconds in all, unless the flag
                // is cleared first.
                for (int i = 5; i > 0; i--)
                {
                    if (!this.LoopCountdown)
                    {
                        break;
                    }
                    this.TransferErrorCountdown = $"确定（{i}）";
                    Thread.Sleep(1000);
                }
                // Hides the task whether the loop ran out or was stopped, then restores the
                // caption for the next countdown.
                this.IsVisible = false;
                this.TransferErrorCountdown = "确定（5）";
            });
        }

        /// <summary>
        /// 重置信息,传输完成之后点击返回按钮清空当前页面信息
        /// </summary>
        public void ReSet()
        {
            // Only the first file name and the visibility are cleared; state, progress, sizes,
            // counts and colours keep their values.
            this.FirstFileName = null;
            this.IsVisible = false;
        }
        /// <summary>
        /// 根据传输状态管理UI信息
        /// </summary>
        /// <param name="taskState">
        /// <得到文件传输状态回调的{taskId:""/*任务ID*/,stat:"",/*文件状态*/errorCode:""/*错误码*/}FileTransferState>
        /// </param>
        public void SetMsg(FileTransferState taskState)
        {
            // BeginInvoke queues the work on the UI dispatcher and returns at once, so SetMsg can
            // be called from any thread while the fields below change later, in the order the
            // calls were queued.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                //初始化进度条背景色
                this.ProgressBarForeground = "#1A6BFC";

                // The trace prints the previous state next to the reported one, because
                // CurrentState is overwritten just after it.
                Trace.WriteLine("--------------" + CurrentState.ToString() + "----taskState.stat" + taskState.stat.ToString());
                //状态设置
                // /*状态, 0:等待, 1:检查中, 2:等待对方确认, 3:拒绝, 4: 对方进入阻断性错误挂起, 5: 传输中, 6:传输取消, 7: 传输完成, 8: 自己手动取消, 9: sdk代码取消, 10:白屏强制取消无提示, 11:超过14天离线任务过期取消, 12:传输异常, 13:磁盘不可用, 14:没有网络，15:文件大小超限，16:传输内容没有文件，17:底层传输文件发起端遇到远端错误，18:底层传输文件接收端遇到文件或网络错误
                CurrentState = taskState.stat;
                Trace.WriteLine("++++++++++++" + CurrentState.ToString());
                //错误码
                CurrentErrorCode = taskState.errorCode;
                // Only the reported stat is switched on. CurrentState, CurrentErrorCode and the
                // bar colour reset are already applied, even for states that have no branch of
                // their own.
                switch (taskState.stat)
                {
                    //等待
                    case TaskState.Waiting:
                        {
                            // The waiting state uses dim white text and hides both the progress
                            // bar and the rate until transmission starts.
                            TaskStateForeground = "#99FFFFFF";
                            this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                            this.TransferRateVisibility = System.Windows.Visibility.Collapsed;
                        }
                        break;
                    //检查本地文件列表信息状态设置
                    case TaskState.CheckLocalFileInfo:
                        {
                            //检查文件目录
                            byte[] availableBytes = new byte[bufferSize];
                            //任务信息
                            var res = FileTransferHelper.Instance.GetTask(taskState.taskId, ref availableBytes[0]);
                            // GetTask fills the 1 MiB buffer through a reference to its first
                            // byte. A return of 0 means success; any other code is only logged
                            // below, leaving totals, name and count as they were.
                            if (0 == res)
                            {
                                // The whole buffer is decoded as UTF-16 (Encoding.Unicode), not
                                // just the bytes the JSON uses, before JsonHelper parses it into a
                                // FileTransferTask.
                                var fileTransferString = System.Text.Encoding.Unicode.GetString(availableBytes);
                                var model = JsonHelper.FromJson<FileTransferTask>(fileTransferString);
                                if (model.requestInfo.fileList != null)
                                {
                                    long sumFileSize = 0;
                                    foreach (var file in model.requestInfo.fileList)
                                    {
                                        //文件大小累加
                                        sumFileSize += file.size;
                                    }
                                    // Files of 1,000 and 2,500 bytes give 3,500 here, and that
                                    // same total goes through GetRateString for the display
                                    // string.
                                    this.taskSumFileSize = sumFileSize;
                                    //总大小
                                    this.SumFileSize = FilePropertyHelper.GetRateString(sumFileSize);
                                    //第一个文件的名称
                                    var item = model.requestInfo.fileList.FirstOrDefault();

                                    // Uses the first entry's name with its extension appended,
                                    // while FileCount below counts every entry.
                                    this.FirstFileName = item.name + item.extensionName;
                                    //文件总数量
                                    this.FileCount = model.requestInfo.fileList.Count;
                                }
                                else
                                {
                                    //异常文件列表为空
                                }
                            }
                            else
                            {
                                //检查文件目录GetTask发生错误
                                LogHelper.Error($"GetTask {taskState.taskId} 失败: {res}");
                            }
                        }
                        break;
                    //等待对方确认中
                    case TaskState.Confirming:
                        {
                            // Confirming only recolours the state text blue and leaves every
                            // visibility as it was.
                            TaskStateForeground = "#1A6BFC";
                        }
                        break;
                    //对方拒绝
                    case TaskState.Reject:
                        {
                            // Shows the rejection notice and hides the progress bar; the rate
                            // visibility is left unchanged.
                            this.TaskStateMsg = "对方已拒绝";
                            this.TaskStateVisibility = System.Windows.Visibility.Visible;
                            this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                        }
                        break;
                    // Suspended has no branch content, so only the updates made before the switch
                    // apply.
                    case TaskState.Suspended:
                        break;
                    //传输中
                    case TaskState.Transmitting:
                        {
                            // Transmitting clears and hides any earlier notice and shows the rate.
                            this.TaskStateMsg = "";
                            TaskStateForeground = "#1A6BFC";
                            // This writes the field directly, so no change notification is raised
                            // for it here. The start of SetMsg already raised the same colour.
                            progressBarForeground = "#1A6BFC";
                            this.TaskStateVisibility = System.Windows.Visibility.Collapsed;
                            this.TransferRateVisibility = System.Windows.Visibility.Visible;
                        }
                        break;
                    //对方取消
                    case TaskState.TransferCancel:
                        {
                            // taskState.type, not this.TaskType, picks the sending or receiving
                            // text here and in the later branches.
                            if (taskState.type == TaskType.sender)
                            {
                                if (this.TransferLength == "0KB")
                                {
                                    this.TaskStateMsg = "对方已取消";
                                }
                                else
                                {
                                    this.TaskStateMsg = "对方已取消，部分文件发送失败";
                                }

                            }
                            else
                            {
                                // For a receiving task the file icon switches to its disabled
                                // variant before the message is chosen.
                                SetErrorImageSource(this.FileTypeView);

                                if (this.TransferLength == "0KB")
                                {
                                    this.TaskStateMsg = "对方已取消";
                                }
                                else
                                {
                                    this.TaskStateMsg = "对方已取消，部分文件接收失败";
                                }

                            }

                            try
                            {
                                // Sets the failed look, a translucent white bar and red state
                                // text, hides the rate and shows the notice. The progress bar
                                // keeps whatever visibility it had.
                                ProgressBarForeground = "#14FFFFFF";
                                TaskStateForeground = "#FF4747";
                                this.TransferRateVisibility = System.Windows.Visibility.Collapsed;
                                this.TaskStateVisibility = System.Windows.Visibility.Visible;
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                        break;
                    //传输完成   
                    case TaskState.TransferDone:
                        {
                            if (taskState.type == TaskType.sender)
                            {
                                this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                                this.TaskStateMsg = "已发送";
                                // endtime is recorded only for sending tasks; nothing in this
                                // class sets starttime.
                                endtime = DateTime.Now;
                            }
                            else
                            {
                                // A receiving task reports through ActionC1007 and passes this
                                // task to FileTransferViewModel.Instance.TransferDoneHanler before
                                // the shared display changes below.
                                LudpService.Instance.ActionC1007();
                                this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                                this.TaskStateMsg = "已接收";
                                FileTransferViewModel.Instance.TransferDoneHanler(this);

                            }
                            this.TaskStateVisibility = System.Windows.Visibility.Visible;
                            this.TaskStateForeground = "#1A6BFC";
                            progressBarForeground = "#1A6BFC";
                            this.TransferRateVisibility = System.Windows.Visibility.Collapsed;
                            // This completion countdown is the same loop as ErrorCountdown but
                            // writes TransferDoneCountdown and first calls ActionC1005 on the pool
                            // thread. It hides the task after about five seconds unless
                            // LoopCountdown is cleared.
                            Task.Run(() =>
                            {
                                LudpService.Instance.ActionC1005();
                                this.LoopCountdown = true;
                                for (int i = 5; i > 0; i--)
                                {
                                    if (!this.LoopCountdown)
                                    {
                                        break;
                                    }
                                    this.TransferDoneCountdown = $"确定（{i}）";
                                    Thread.Sleep(1000);
                                }
                                this.IsVisible = false;
                                this.TransferDoneCountdown = "确定（5）";
                            });
                        }
                        break;
                    //自己手动取消（自己取消）
                    case TaskState.Cancel:
                        {
                            if (taskState.type == TaskType.sender)
                            {
                                // A local cancel shows a different message for each side, and on
                                // the receiving side the icon also switches to its disabled
                                // variant.
                                this.TaskStateMsg = "取消发送";
                            }
                            else
                            {
                                SetErrorImageSource(this.FileTypeView);
                                this.TaskStateMsg = "取消接收";
                            }
                            ProgressBarForeground = "#14FFFFFF";
                            TaskStateForeground = "#FF4747";
                            this.TransferRateVisibility = System.Windows.Visibility.Collapsed;
                            this.TaskStateVisibility = System.Windows.Visibility.Visible;
                            // The task is hidden at once; no countdown runs for a local cancel.
                            this.IsVisible = false;
                        }
                        break;
                    // Oversized and TransferNoFile have no branch content, so only the state, the
                    // error code and the bar colour reset from before the switch apply.
                    case TaskState.Oversized:
                        break;
                    case TaskState.TransferNoFile:
                        break;
                    //对方进入阻断性错误导致挂起
                    case TaskState.RemoteInError:
                        {
                            // A remote blocking error shows its notice and hides both the bar and
                            // the rate, but it leaves the colours as the last state set them.
                            TaskStateMsg = "对方进入阻断性错误导致任务终止";
                            TaskStateVisibility = Visibility.Visible;
                            this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                            this.TransferRateVisibility = System.Windows.Visibility.Collapsed;
                        }
                        break;
                    //自己进入传输失败
                    case TaskState.InError:
                        {
                            // Default failure message. The errorCode switch below replaces it for
                            // every listed code, so it remains only for codes without a case.
                            TaskStateMsg = "传输失败";
                            TaskStateVisibility = Visibility.Visible;
                            this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                            this.TransferRateVisibility = System.Windows.Visibility.Collapsed;

                            //计算未完成的任务数ErrorCount
                            byte[] availableBytes = new byte[bufferSize];
                            //任务信息
                            var res = FileTransferHelper.Instance.GetTask(taskState.taskId, ref availableBytes[0]);
                            if (0 == res)
                            {
                                var fileTransferString = System.Text.Encoding.Unicode.GetString(availableBytes);
                                var model = JsonHelper.FromJson<FileTransferTask>(fileTransferString);
                                // Resetting before counting keeps repeated InError reports from
                                // adding up.
                                ErrorCount = 0;
                                // As at CheckLocalFileInfo, a task without a file list leaves
                                // FileCount as it was.
                                if (model.requestInfo.fileList != null)
                                {
                                    foreach (var file in model.requestInfo.fileList)
                                    {
                                        // Every file state other than f_TransferDone counts as
                                        // failed.
                                        if (file.stat != FileState.f_TransferDone)
                                        { ErrorCount++; }
                                    }
                                    // After this, FileCount holds the failed files rather than the
                                    // total. For example, five files with three done give
                                    // ErrorCount 2 and FileCount 2.
                                    FileCount = ErrorCount;
                                }
                            }
                            else
                            {
                                //检查文件目录GetTask发生错误
                                LogHelper.Error($"GetTask {taskState.taskId} 失败: {res}");
                            }


                            // Most listed codes hide the bar and rate again. NetworkError keeps
                            // the progress bar visible in the failed colours,
                            // FileReadLengthAbnormal changes only the message, and unlisted codes
                            // keep the text set above.
                            switch (taskState.errorCode)
                            {
                                case ErrorCode.Error:
                                    //错误，初始值
                                    this.TaskStateMsg = "错误，初始值";
                                    this.TaskStateVisibility = System.Windows.Visibility.Visible;
                                    this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                                    this.TransferRateVisibility = System.Windows.Visibility.Collapsed;
                                    break;
                                case ErrorCode.NetworkError:
                                    //网络错误
                                    if (taskState.type == TaskType.sender)
                                    {
                                        this.TaskStateMsg = "网络中断，部分文件发送失败";
                                    }
                                    else
                                    {
                                        // Only receiving tasks switch to the disabled icon on a
                                        // network failure.
                                        SetErrorImageSource(this.FileTypeView);
                                        this.TaskStateMsg = "网络中断，部分文件接收失败";
                                    }
                                    this.TaskStateVisibility = System.Windows.Visibility.Visible;
                                    this.ProgressBarVisibility = System.Windows.Visibility.Visible;
                                    this.TransferRateVisibility = System.Windows.Visibility.Collapsed;
                                    TaskStateForeground = "#FF4747";
                                    ProgressBarForeground = "#14FFFFFF";
                                    break;
                                case ErrorCode.IOError:
                                    //磁盘读写错误
                                    this.TaskStateMsg = "文件读写错误，部分文件接收失败";
                                    // The IOError, FileNotExist and FolderNotExist messages use
                                    // the same wording for sending and receiving tasks.
                                    this.TaskStateVisibility = System.Windows.Visibility.Visible;
                                    this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                                    this.TransferRateVisibility = System.Windows.Visibility.Collapsed;
                                    break;
                                case ErrorCode.FileNotExist:
                                    //文件不存在
                                    this.TaskStateMsg = "目标文件不存在，部分文件接收失败";
                                    this.TaskStateVisibility = System.Windows.Visibility.Visible;
                                    this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                                    this.TransferRateVisibility = System.Windows.Visibility.Collapsed;
                                    break;
                                case ErrorCode.FolderNotExist:
                                    //文件夹不存在
                                    this.TaskStateMsg = "目标文件夹不存在，部分文件接收失败";
                                    this.TaskStateVisibility = System.Windows.Visibility.Visible;
                                    this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                                    this.TransferRateVisibility = System.Windows.Visibility.Collapsed;
                                    break;
                                case ErrorCode.UnInit:
                                    //没有初始化
                                    this.TaskStateMsg = "没有初始化";
                                    this.TaskStateVisibility = System.Windows.Visibility.Visible;
                                    this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                                    this.TransferRateVisibility = System.Windows.Visibility.Collapsed;
                                    break;
                                case ErrorCode.Inited:
                                    //已经初始化过了
                                    this.TaskStateMsg = "已经初始化过了";
                                    this.TaskStateVisibility = System.Windows.Visibility.Visible;
                                    this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                                    this.TransferRateVisibility = System.Windows.Visibility.Collapsed;
                                    break;
                                case ErrorCode.ConnectUnInit:
                                    //连接未初始化
                                    this.TaskStateMsg = "连接未初始化";
                                    this.TaskStateVisibility = System.Windows.Visibility.Visible;
                                    this.ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                                    this.TransferRateVisibility = System.Windows.Visibility.Collapsed;
                                    break;
                                case ErrorCode.FileReadLengthAbnormal:
                                    //文件大小读取异常
                                    this.TaskStateMsg = "文件大小读取异常，部分文件接收失败";
                                    break;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }));
        }

        /// <summary>
        /// 文件类型静态图片
        /// </summary>
        /// <param name="fileType"></param>
        public void SetImageSource(Model.FileType fileType)
        {
            // Maps the file type to a normal-state icon path inside the ValvaTo assembly's
            // resources. File and any type without a case share the multi-file icon.
            switch (fileType)
            {
                case Model.FileType.apk:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_APK_default.png";
                    }
                    break;
                case Model.FileType.audio:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_audio_default.png";
                    }
                    break;
                case Model.FileType.compress:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_compress_default.png";
                    }
                    break;
                case Model.FileType.excel:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_Excel_default.png";
                    }
                    break;
                case Model.FileType.image:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_image_default.png";
                    }
                    break;
                case Model.FileType.File:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_mult_default.png";
                    }
                    break;
                case Model.FileType.pdf:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_PDF_default.png";
                    }
                    break;
                case Model.FileType.txt:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_TXT_default.png";
                    }
                    break;
                case Model.FileType.video:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_video_default.png";
                    }
                    break;
                case Model.FileType.word:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_Word_default.png";
                    }
                    break;
                case Model.FileType.ppt:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_PPT_default.png";

                    }
                    break;
                default:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_mult_default.png";
                    }
                    break;
            }
        }

        /// <summary>
        /// 错误状态文件类型静态图片
        /// </summary>
        /// <param name="fileType"></param>
        public void SetErrorImageSource(Model.FileType fileType)
        {
            // This is the same mapping as SetImageSource but to the disabled icons. SetMsg calls
            // it only for receiving tasks, on a cancel or a network failure.
            switch (fileType)
            {
                case Model.FileType.apk:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_APK_disabled.png";

                    }
                    break;
                case Model.FileType.audio:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_audio_disabled.png";

                    }
                    break;
                case Model.FileType.compress:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_compress_disabled.png";

                    }
                    break;
                case Model.FileType.excel:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_Excel_disabled.png";

                    }
                    break;
                case Model.FileType.image:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_image_disabled.png";

                    }
                    break;
                case Model.FileType.File:
                    {

                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_mult_disabled.png";
                    }
                    break;
                case Model.FileType.pdf:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_PDF_disabled.png";
                    }
                    break;
                case Model.FileType.txt:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_TXT_disabled.png";
                    }
                    break;
                case Model.FileType.video:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_video_disabled.png";
                    }
                    break;
                case Model.FileType.word:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_Word_disabled.png";
                    }
                    break;
                case Model.FileType.ppt:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_PPT_disabled.png";
                    }
                    break;
                default:
                    {
                        ReceiveImageSource = "/ValvaTo;component/Resource/images/fileTransfer/44_mult_disabled.png";
                    }
                    break;
            }
        }

        /// <summary>
        /// 如果传输后，30秒内进度没有变化则判定超时
        /// </summary>
        public void Countdown()
        {
            // Polls on a pool thread once a second, and the first nonzero Progress ends the watch
            // without raising anything.
            Task.Run(() =>
            {
                var time = 30;
                // The loop runs at most 30 times, each pass a check of Progress followed by a
                // one-second sleep.
                while (time > 0)
                {
                    if (this.Progress == 0)
                    {
                        Thread.Sleep(1000);
                        time--;
                    }
                    else
                    {
                        return;
                    }
                }
                // Raised on the pool thread with null as the argument, before the dispatcher step
                // below.
                EventWaitingTimeOut?.Invoke(this, null);
                // If Application.Current is null the toast step is skipped. Otherwise Invoke
                // blocks this pool thread until the UI thread has run the check.
                Application.Current?.Dispatcher.Invoke(new Action(() =>
                {
                    //窗口最小化时弹出提示
                    if (ServiceSystem.MainView.WindowState == WindowState.Minimized)
                    {
                        // The toast appears only when the main window is minimized; otherwise
                        // nothing is shown from here.
                        MainViewModel.Instance.SetTostMsg("文件发送失败", false, 3);
                    }
                }));
            });
        }
    }
}
