/*
 * Connects the WPF views to the process-wide FileTransferHelper for sending and receiving files.
 * An outgoing transfer goes from TransferFileHandler to SendFile and then to RequestFileTransfer
 * on a background task. An incoming one arrives as a request event and waits for the accept or
 * reject command. Every path writes to one shared TaskModel object: send setup, incoming requests,
 * state callbacks and progress callbacks all overwrite it, so only one task is shown at a time.
 * The helper's events are wired in the constructor, so Instance must exist before transfers start
 * if callbacks are to reach the UI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ValvaTo.Model;
using ValvaTo.View.EvritraSettings;
using ValvaTo.ViewModel;

namespace ValvaTo
{
    public class FileTransferViewModel : NotifyObject
    {
        private static FileTransferViewModel instance;
        /// <summary>
        /// Lazily creates the shared instance on first read with no locking; the first read also
        /// subscribes the helper events through the constructor.
        /// </summary>
        public static FileTransferViewModel Instance
        {
            get
            {
                if (instance == null)
                    instance = new FileTransferViewModel();
                return instance;
            }
        }

        /// <summary>
        /// 远端IP
        /// </summary>
        private string phoneIP;
        public string PhoneIP
        {
            get
            {
                return phoneIP;
            }
            set
            {
                phoneIP = value;
                this.RaisePropertyChanged("PhoneIP");
                Trace.WriteLine("phoneIP:" + phoneIP);
            }
        }

        private BatchFilesTransferModel currentModel;

        /// <summary>
        /// Default device identifier that TransferInit hands to FileTransferHelper.Init; set it
        /// before TransferInit if another identity is needed.
        /// </summary>
        public string DeviceId { get; set; } = "DC215CEFAA2D";

        //任务列表
        public ObservableCollection<TaskModel> SenderFileModelList { get; set; } = new ObservableCollection<TaskModel>();
        private bool _visibilitySenderList;
        public bool VisibilitySenderList
        {
            get
            {
                return _visibilitySenderList;
            }
            set
            {
                _visibilitySenderList = value;
                this.RaisePropertyChanged("VisibilitySenderList");
            }
        }

        //接收列表
        public ObservableCollection<TaskModel> ReceiverFileModelList { get; set; } = new ObservableCollection<TaskModel>();
        private bool _visibilityReceiveList;
        public bool VisibilityReceiveList
        {
            get
            {
                return _visibilityReceiveList;
            }
            set
            {
                _visibilityReceiveList = value;
                this.RaisePropertyChanged("VisibilityReceiveList");
            }
        }

        public Command CommandReSendTansfer { get; set; }
        public Command CommandReviceTansfer { get; set; }
        public Command CommandCancelRevice { get; set; }
        public Command CommandReject { get; set; }
        public Command CommandOpenFilePath { get; set; }

        private ObservableCollection<XTDeviceModel> mDeviceListShow = null;
        /// <summary>
        /// Created on first read, so bindings never see null unless null is assigned through the
        /// setter.
        /// </summary>
        public ObservableCollection<XTDeviceModel> DeviceListShow
        {
            get
            {
                if (mDeviceListShow == null)
                {
                    mDeviceListShow = new ObservableCollection<XTDeviceModel>();
                }
                return mDeviceListShow;
            }
            set
            {
                mDeviceListShow = value;
                this.RaisePropertyChanged("DeviceListShow");
            }
        }

        XTDeviceModel mSelectDevice = null;
        public XTDeviceModel SelectDevice
        {
            get => mSelectDevice;
            set
            {
                mSelectDevice = value;
                this.RaisePropertyChanged("SelectDevice");
            }
        }

        /// <summary>
        /// The single task card shared by send and receive; replacing it through the setter also
        /// raises change notification so bindings follow the new object.
        /// </summary>
        private TaskModel taskModel = new TaskModel();
        public TaskModel TaskModel
        {
            get
            {
                return taskModel;
            }
            set
            {
                taskModel = value;
                this.RaisePropertyChanged("TaskModel");
            }
        }

        #region 公布事件
        public event EventHandler<FileTransferState> EventFTState;
        public event EventHandler<FileTransferProgress> EventFTProgress;
        #endregion

        /// <summary>
        /// Every construction adds its own handlers to the helper's events, and nothing in the
        /// class removes them.
        /// </summary>
        public FileTransferViewModel()
        {
            FileTransferHelper.Instance.eventFTLog += new Action<int, string>(FileTransfer_EventFTLog);
            FileTransferHelper.Instance.eventFTRequest += new Action<FileTransferRequestInfo>(FileTransfer_EventFTRequest);
            FileTransferHelper.Instance.eventFTState += new Action<FileTransferState>(FileTransfer_EventFTState);
            FileTransferHelper.Instance.eventFTError += new Action<FileTransferError>(FileTransfer_EventFTError);
            FileTransferHelper.Instance.eventFTProgress += new Action<FileTransferProgress>(FileTransfer_EventFTProgress);
            CommandReSendTansfer = new Command(CommandReSendTansferHandler);
            CommandReviceTansfer = new Command(CommandReviceTansferHandler);
            CommandCancelRevice = new Command(CommandCancelReviceHandler);
            CommandReject = new Command(CommandRejectHandler);
            CommandOpenFilePath = new Command(CommandOpenFilePathHanler);
        }

        /// <summary>
        /// Runs the retry off the UI thread: the task goes to Waiting first and falls to InError on
        /// any nonzero result from ReTask. The target IP comes from MainViewModel's currently
        /// selected item, not from the task itself.
        /// </summary>
        private void CommandReSendTansferHandler(object obj)
        {
            Task.Run(() =>
            {
                TaskModel tmp = (TaskModel)obj;
                tmp.CurrentState = TaskState.Waiting;
                var retstat = FileTransferHelper.Instance.ReTask(tmp.TaskId, MainViewModel.Instance.SelectItem.phoneip);
                if (retstat != 0)
                {
                    tmp.CurrentState = TaskState.InError;
                }
            });
        }
        private void CommandReviceTansferHandler(object obj)
        {
            ReviceTansferHandler(obj);
        }
        /// <summary>
        /// Cancels by task id with an empty second argument; a bad cast or helper exception is
        /// logged, not rethrown.
        /// </summary>
        private void CommandCancelReviceHandler(object obj)
        {
            try
            {
                TaskModel tmp = (TaskModel)obj;
                Console.WriteLine("取消文件");
                FileTransferHelper.Instance.CancelFileTransfer(tmp.TaskId, "");
            }
            catch (Exception exp)
            {
                LogHelper.Error("文件传输失败:" + exp.ToString());
            }
        }
        /// <summary>
        /// Opens Explorer on the configured save folder, the same action as CommandOpenFilePath.
        /// </summary>
        public void TransferDoneHanler(object obj)
        {
            System.Diagnostics.Process.Start("Explorer.exe", SettingsPageViewModel.Instance.FileSavePath);
        }
        //查看文件打开
        private void CommandOpenFilePathHanler(object obj)
        {
            System.Diagnostics.Process.Start("Explorer.exe", SettingsPageViewModel.Instance.FileSavePath);
        }

        private void CommandRejectHandler(object obj)
        {
            try
            {
                TaskModel tmp = (TaskModel)obj;
                // Reject reuses the accept call with 1 as the second argument, where
                // ReviceTansferHandler passes 0.
                FileTransferHelper.Instance.FileTransferResponse(tmp.TaskId, 1, SettingsPageViewModel.Instance.FileSavePath, 1);
            }
            catch (Exception exp)
            {
                LogHelper.Error("文件传输失败:" + exp.ToString());
            }
        }
        /// <summary>
        /// 发起传输
        /// </summary>
        /// <param name="device"></param>
        /// <param name="pathList"></param>
        public void TransferFileHandler(XTDevice device, List<string> pathList)
        {
            // Exceptions from the path checks or from building the task are logged and swallowed,
            // so callers get no failure signal.
            try
            {
                bool isFile = false;
                bool isFolder = false;
                // Stops at the first entry that exists on disk and sets the transfer type from it
                // alone. For example, ["gone.txt", "D:\\docs", "a.txt"] skips the missing first
                // entry, finds a folder, and sends the whole list as type 1. If no entry exists,
                // neither flag is set and nothing is sent.
                for (int i = 0; i < pathList.Count; i++)
                {
                    string path = pathList[i].ToString();
                    //文件类型
                    if (System.IO.File.Exists(path))
                    {
                        isFile = true;
                        break;
                    }
                    //文件夹类型
                    else if (System.IO.Directory.Exists(path))
                    {
                        isFolder = true;
                        break;
                    }
                }
                // Prepares the shared TaskModel as a sender card before the request is made.
                // TaskId is left empty until SendFile reads the id back from the helper.
                TaskModel.ReSet();
                TaskModel.TaskId = "";
                TaskModel.CurrentState = TaskState.Waiting;
                TaskModel.IsFile = true;
                TaskModel.DeviceId = device.deviceId;
                TaskModel.DeviceName = device.customizedName;
                TaskModel.FileCount = pathList.Count;
                TaskModel.DeviceType = device.deviceType;
                TaskModel.TaskType = TaskType.sender;
                TaskModel.starttime = System.DateTime.Now;
                TaskModel.TaskStateForeground = "#99FFFFFF";
                TaskModel.ProgressBarForeground = "#1A6BFC";
                TaskModel.ProgressBarVisibility = System.Windows.Visibility.Visible;
                TaskModel.IsVisible = true;
                TaskModel.Progress = 0;
                // At most one branch runs because the scan breaks on the first match. All paths,
                // including any that failed the check, are joined with commas into one name list.
                if (isFile)
                {
                    TaskModel.IsFile = true;
                    FileTransferViewModel.Instance.SendFile(0, string.Join(",", pathList), device, "", true);
                }
                if (isFolder)
                {
                    TaskModel.IsFile = false;
                    FileTransferViewModel.Instance.SendFile(1, string.Join(",", pathList), device, "", true);
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("文件传输失败:" + e.ToString());
            }
        }


        /// <summary>
        /// State callbacks are passed straight to TaskModel.SetMsg without checking which task they
        /// belong to.
        /// </summary>
        void FileTransfer_EventFTState(FileTransferState info)
        {
            Trace.WriteLine("--------+++++文件传输stat：" + info.stat.ToString());
            TaskModel.SetMsg(info);
        }

        void FileTransfer_EventFTLog(int arg1, string arg2)
        {
        }

        /// <summary>
        /// 接收文件
        /// </summary>
        /// <param name="obj"></param>
        public void ReviceTansferHandler(object obj)
        {
            // Restores a minimized main window before accepting. This touches
            // Application.Current.MainWindow, so it must run on the UI thread, as command handlers
            // do.
            try
            {
                if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
                {
                    Application.Current.MainWindow.Show();
                    Application.Current.MainWindow.WindowState = WindowState.Normal;
                    Application.Current.MainWindow.Activate();
                }
                Task.Run(() =>
                {
                    TaskModel tmp = (TaskModel)obj;
                    Console.WriteLine("接收文件");
                    // Accepts with 0 as the second argument and the configured save folder. A
                    // nonzero result marks the task InError, and exceptions on this background
                    // task are not caught by the surrounding try.
                    if (FileTransferHelper.Instance.FileTransferResponse(tmp.TaskId, 0, SettingsPageViewModel.Instance.FileSavePath, 1) != 0)
                    {
                        tmp.CurrentState = TaskState.InError;
                    }
                });
            }
            catch (Exception exp)
            {
                LogHelper.Error("文件传输失败:" + exp.ToString());
            }
        }

        /// <summary>
        /// Holds the latest request; the dispatched block reads this field rather than the
        /// handler's parameter.
        /// </summary>
        FileTransferRequestInfo currentFileTransferRequestInfo;
        void FileTransfer_EventFTRequest(FileTransferRequestInfo info)
        {
            currentFileTransferRequestInfo = info;
            Helper.Log.LogHelper.Info("FileTransfer_EventFTRequest taskId: " + currentFileTransferRequestInfo.taskId);
            Helper.Log.LogHelper.Info("FileTransfer_EventFTRequest : " + Helper.Log.JsonHelper.ToJson(currentFileTransferRequestInfo));
            // Invoke is synchronous, so the helper's calling thread blocks until the card is
            // filled on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Adds up the announced file sizes; for files of 1000 and 2500 bytes, size is
                // 3500. The total is kept both raw, in taskSumFileSize for the progress clamp, and
                // as a formatted string.
                long size = 0;                
                foreach (TransferFileInfo f in currentFileTransferRequestInfo.fileList)
                {
                    size += f.size;
                }
                // Every incoming request is shown as the compress type, whatever files it holds.
                FileType fileType = FileType.compress;

                TaskModel.CurrentState = TaskState.Confirming;
                TaskModel.TaskId = currentFileTransferRequestInfo.taskId;
                TaskModel.DeviceName = currentFileTransferRequestInfo.senderDeviceName;
                TaskModel.ReviceFileList = currentFileTransferRequestInfo.fileList;
                TaskModel.FileCount = currentFileTransferRequestInfo.fileList.Count;
                TaskModel.TaskType = TaskType.receiver;
                TaskModel.FileTypeView = fileType;
                TaskModel.SumFileSize = FilePropertyHelper.GetRateString(size);
                TaskModel.taskSumFileSize = size;
                TaskModel.IsVisible = true;
                TaskModel.Progress = 0;
                // Only the first file's name and extension appear on the card; FileCount carries
                // how many there are.
                var firstFile = currentFileTransferRequestInfo.fileList.FirstOrDefault();
                TaskModel.FirstFileName = firstFile.name + firstFile.extensionName;
                // The request waits on the transfer card for the user's 接收 (CommandReviceTansfer) or
                // 拒绝 (CommandReject); a minimized window is brought back so the card is seen.
                if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
                {
                    Application.Current.MainWindow.WindowState = WindowState.Normal;
                    Application.Current.MainWindow.Activate();
                }
            }));

        }

        /// <summary>
        /// Updates the shared card with no check of info.taskId, so progress for any task lands on
        /// whatever TaskModel currently shows.
        /// </summary>
        void FileTransfer_EventFTProgress(FileTransferProgress info)
        {
            Helper.Log.LogHelper.Info($"FileTransfer_EventFTProgress taskid:{info.taskId},progress:{info.progress},transferLength:{info.transferLength},transferRate:{info.transferRate}");

            TaskModel tmpTaskModel = this.TaskModel;
            tmpTaskModel.TransferLength = FilePropertyHelper.GetRateString(info.transferLength);
            // If the reported bytes exceed the announced total, the display is clamped. With a
            // total of 3500 and a report of 3600, the text shows the formatted total. The check
            // only runs when the total is above zero. Progress itself is still taken as reported.
            if (info.transferLength > tmpTaskModel.taskSumFileSize && tmpTaskModel.taskSumFileSize > 0)
            {
                Helper.Log.LogHelper.Info($"接收任务的大小异常了 [已经临时修正]：{info.transferLength}/{tmpTaskModel.taskSumFileSize}=>{tmpTaskModel.TransferLength}/{tmpTaskModel.SumFileSize}");
                tmpTaskModel.TransferLength= tmpTaskModel.SumFileSize;
            }
            
            tmpTaskModel.Progress = info.progress;
            // The rate is formatted like a size and suffixed with "/s".
            tmpTaskModel.TransferRate = FilePropertyHelper.GetRateString(info.transferRate) + "/s";
            tmpTaskModel.TransferRateVisibility = System.Windows.Visibility.Visible;
            tmpTaskModel.ProgressBarVisibility = System.Windows.Visibility.Visible;
            tmpTaskModel.TaskStateVisibility = System.Windows.Visibility.Collapsed;
            tmpTaskModel.ProgressBarForeground = "#1A6BFC";
        }

        void FileTransfer_EventFTError(FileTransferError info)
        {
        }

        /// <summary>
        /// 初始化接角
        /// </summary>
        /// <param name="deviceName"></param>
        /// <param name="controlPort"></param>
        /// <param name="dataPort"></param>
        public bool TransferInit(string deviceName, int controlPort, int dataPort)
        {
            // Calls Init at most once successfully. A failure or exception returns false and
            // leaves the flag unchanged, so a later call tries again.
            int ret = 0;
            if (isFileTransferInit != 1)
            {
                try
                {
                    Helper.Log.LogHelper.Info("TransferInit in");
                    ret = FileTransferHelper.Instance.Init(DeviceId, deviceName, controlPort, dataPort);
                    if (ret != 0)
                    {
                        LogHelper.Error("文件传输-初始化失败");
                        return false;
                    }
                    LogHelper.Info($"文件传输SDK初始化成功 ret: {ret}");
                    // After this, TransferInit returns true without calling the helper.
                    isFileTransferInit = 1;
                    return true;
                }
                catch (Exception ex)
                {
                    LogHelper.Error("文件传输-初始化失败 ：" + ex.Message);
                    return false;
                }
            }
            else {
                return true;
            }
        }

        //已经初始化
        private int isFileTransferInit = 99;
        //发送文件
        public void SendFile(int transferType, string fileNames, XTDevice device, string id, bool isshowsendview)
        {
            // Packs the device's address, control port, data port and display name with the joined
            // names; isshowsendview is passed on unchanged.
            SendFileEventModel tmp = new SendFileEventModel
            {
                Id = id,
                Ip = device.ip,
                controlPort = device.commport,
                dataPort = device.dataport,
                DeviceName = device.customizedName,
                TransferType = transferType,
                NameList = fileNames
            };

            // Sends whenever the flag is not 0. The flag starts at 99 and TransferInit only ever
            // sets it to 1.
            if (isFileTransferInit != 0)
            {
                SendFile(tmp, device, isshowsendview);
            }
        }

        /// <summary>
        /// Makes the request on a thread-pool task, so the method returns at once and reports
        /// neither success nor failure to its caller.
        /// </summary>
        public void SendFile(SendFileEventModel model, XTDevice device, bool isshowsendview)
        {
            Task.Run(() =>
            {
                try
                {
                    int retut = 0;
                    // Reply buffer for the task id. It is passed as a reference to its first
                    // element, and afterwards the whole array is read back.
                    byte[] responser = new byte[514];

                    retut = FileTransferHelper.Instance.RequestFileTransfer(model.Ip, model.controlPort, model.dataPort, model.TransferType, model.NameList, ref responser[0]);
                    LogHelper.Info("ret-:r" + retut.ToString());
                    // A nonzero result marks the shared task InError, shows a "send failed" toast,
                    // and returns before any task id is read.
                    if (retut != 0)
                    {
                        this.TaskModel.CurrentState = TaskState.InError;
                        MainViewModel.Instance.SetTostMsg("发送文件失败", false, 3);
                        LogHelper.Error($"SDK RequestFileTransfer 执行结果{retut} 与{device.customizedName} 发送失败");
                        return;
                    }
                    // Decodes the buffer as UTF-16 and keeps the text before the first NUL. For
                    // example, the bytes of "T1" followed by zeros give "T1". If the first two
                    // bytes are zero, the id becomes empty.
                    string taskid = Encoding.Unicode.GetString(responser).Split("\0")[0];
                    this.TaskModel.TaskId = taskid;
                }
                catch (Exception exp)
                {
                    LogHelper.Error("SendFile失败" + exp.ToString());
                }
            });
        }
    }
}
