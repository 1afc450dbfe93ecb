/*
 * Listens on a local socket server for two commands and acts on the main window. Command 100
 * restores ServiceSystem.MainView when it is minimized. Command 101 does the same, then gathers
 * file paths sent in quick succession into one batch. A batch is flushed one second after its
 * first path arrives: it is sent as files while the Wi-Fi connection view is shown and passed to
 * SetMouseRight otherwise. The socket is set up when the static instance is created, by the first
 * access to Instance.
 */
using ValvaTo.Helper.Log;
using ValvaTo.Helper.Sockket;
using ValvaTo.Helper;
using ValvaTo.Model;
using ValvaTo.Services;
using ValvaTo.ViewModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo
{
    /// <summary>
    /// MsgWnd.xaml 的交互逻辑
    /// </summary>
    public partial class MsgWnd : Window
    {
        private static MsgWnd instance = new MsgWnd();
        public static MsgWnd Instance { get { return instance; } }
        /// <summary>
        /// Paths of the batch being gathered, shared between the socket handler and the delayed
        /// flush; every access is made under lock(nameList).
        /// </summary>
        private static List<string> nameList = new List<string>();
        public MsgWnd()
        {
            InitializeComponent();
            SocketServer.EventReceiveInfo += SocketServer_EventReceiveInfo;
            SocketServer.InitSocket();
        }

        private void SocketServer_EventReceiveInfo(object sender, SocketMsgInfo e)
        {
            switch (e.Cmd)
            {
                case 100:
                    Application.Current?.Dispatcher.Invoke(() => 
                    {
                        if(ServiceSystem.MainView.WindowState == WindowState.Minimized)
                        {
                            // 确保窗口在前台
                            ServiceSystem.MainView.Topmost = true;
                            ServiceSystem.MainView.Activate();
                            ServiceSystem.MainView.Topmost = false;
                            ServiceSystem.MainView.WindowState = WindowState.Normal;//设置姿为可视化
                        }
                    });
                    break;
                case 101:
                    Application.Current?.Dispatcher.Invoke(() =>
                    {
                        if (ServiceSystem.MainView.WindowState == WindowState.Minimized)
                        {
                            // 确保窗口在前台
                            ServiceSystem.MainView.Topmost = true;
                            ServiceSystem.MainView.Activate();
                            ServiceSystem.MainView.Topmost = false;
                            ServiceSystem.MainView.WindowState = WindowState.Normal;//设置姿为可视化
                        }
                    });
                    // The message is a JSON string array whose first element is the path. A path
                    // already in the batch is not added again.
                    string[] cmdStrs = JsonHelper.FromJson<string[]>(e.Msg);
                    lock (nameList)
                    {
                        if (!nameList.Contains(cmdStrs[0]))
                        {
                            nameList.Add(cmdStrs[0]);
                        }
                        // Only the path that starts a batch schedules the flush. Example: paths A,
                        // B and C arriving 200 ms apart give counts 1, 2 and 3, so only A starts
                        // the one-second timer, and the flush sends all three.
                        if (nameList.Count == 1)
                        {
                            // While a transfer is shown, the starting path is discarded with a
                            // toast, and the return leaves the whole handler.
                            if (MainViewModel.Instance.TaskModel.IsVisible)
                            {
                                MainViewModel.Instance.TransFileTost();
                                nameList.Clear();
                                return;
                            }
                            _ = Task.Run(() =>
                            {
                                // This one-second wait is the window in which further paths join
                                // the current batch.
                                System.Threading.Thread.Sleep(1000);
                                Application.Current?.Dispatcher.Invoke(() =>
                                {
                                    // Taken and cleared under the lock, so a path arriving at
                                    // that moment starts the next batch.
                                    string[] batch;
                                    lock (nameList)
                                    {
                                        batch = nameList.ToArray();
                                        nameList.Clear();
                                    }
                                    if (MainViewModel.Instance.VisibilityWifiConnect)
                                    {
                                        LudpService.Instance.ActionC1000("3", MainViewModel.Instance.VisibilityCosting ? "2" : "1");
                                        MainViewModel.Instance.SendFileCmd(MainViewModel.Instance.SelectItem, batch);
                                    }
                                    else
                                    {
                                        MainViewModel.Instance.SetMouseRight(batch);
                                    }
                                });
                            });
                        }
                    }
                    break;
            }
        }
    }
}
