/*
 * Holds the app's identity constants, its data folder, the one main window and the startup
 * sequence. Init sets up the Json files, account, view model, ad fetching and logging, then reads
 * machine details. ShowWindow shows the window and starts listening on the socket. Socket commands
 * 100 and 101 bring a minimized window back. Command 101 also gathers file names that arrive
 * within about a second into one batch, then sends them to the selected device or passes them to
 * SetMouseRight, depending on the Wi-Fi state.
 */
using ValvaTo.Helper;
using ValvaTo.Helper.Log;
using ValvaTo.Helper.Sockket;
using ValvaTo.Helper.Utils;
using ValvaTo.Model;
using ValvaTo.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ValvaTo
{
    public static class ServiceSystem
    {
        /// <summary>
        /// 生产商
        /// </summary>
        public const string COMPANY = "GALRORA";
        /// <summary>
        /// 产品名
        /// </summary>
        public const string PRODUCT = "ValvaTo";
        /// <summary>
        /// 付费提示框的固定位置
        /// </summary>
        public const double COSTWINDOWLEFT = 5000;

        /// <summary>
        /// 应用数据的本地存储目录
        /// </summary>
        public static string AppFolder
        {
            // Resolves to LocalApplicationData/GALRORA/ValvaTo and creates the folder on every
            // read if needed.
            get
            {
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var directory = System.IO.Path.Combine(folder, COMPANY, PRODUCT);
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);
                return directory;
            }
        }

        /// <summary>
        /// Created on the first read of MainView and reused after that. The socket handler touches
        /// it only inside Dispatcher.Invoke, because a WPF window belongs to the thread that
        /// created it.
        /// </summary>
        static Window mainView = null;
        public static Window MainView
        {
            get
            {
                if (mainView == null)
                    mainView = new MainView();

                return mainView;
            }
        }

        public static void Init()
        {
            // ServiceJson.Init runs first so the Json folder exists before ServiceHttp's
            // background task writes its name files there.
            ServiceJson.Init();
            AppService.Instance.CheckAccount();
            _ = MainViewModel.Instance;  // made here on the UI thread: ServiceHttp's ad task may be the first to read it
            ServiceHttp.Init();
            LogHelper.Init(false);

            LogHelper.Info("app start");
            LogHelper.Info("app version:" + AppService.Instance.GetAppVersion());


            // If any of the three lookups fails, the error is logged and the rest are skipped,
            // leaving the later properties null; startup carries on.
            try
            {
                SN = ComputerHelper.getSN();
                LogHelper.Info("ServiceSystem----SN---:" + SN);
                BrandName = ComputerHelper.GetBrand();
                LogHelper.Info("ServiceSystem----BrandName---:" + BrandName);
                ComputerSystemProduct = ComputerHelper.GetComputerSystemProduct();
                LogHelper.Info("ServiceSystem----ComputerSystemProduct---:" + ComputerSystemProduct);
            }
            catch (Exception ex)
            {
                LogHelper.Error("ComputerHelper--Error:" + ex.ToString());
            }
        }

        public static void ShowWindow()
        {
            LudpService.Instance.ActionF1000();  //软件启动
            LudpService.Instance.ActionF1001();  //窗口弹出

            // The first read of MainView creates the window. The socket handler is attached before
            // InitSocket runs, so it is in place from the moment the socket starts.
            MainView.Show();

            //监听点击消息
            SocketServer.EventReceiveInfo += SocketServer_EventReceiveInfo;
            SocketServer.InitSocket();
        }

        /// <summary>
        /// Window work goes through the dispatcher. nameList is guarded by its own lock, because it
        /// is filled here and drained on the UI thread.
        /// </summary>
        private static void SocketServer_EventReceiveInfo(object? sender, SocketMsgInfo e)
        {
            switch (e.Cmd)
            {
                case 100:  //置顶
                    // Only a minimized window is restored. Topmost is set and cleared around
                    // Activate so the window comes to the front without staying above others.
                    Application.Current?.Dispatcher.Invoke(() =>
                    {
                        if (MainView.WindowState == WindowState.Minimized)
                        {
                            MainView.Topmost = true;
                            MainView.Activate();
                            MainView.Topmost = false;
                            MainView.WindowState = WindowState.Normal;
                        }
                    });
                    break;

                case 101:
                    Application.Current?.Dispatcher.Invoke(() =>
                     {
                         if (MainView.WindowState == WindowState.Minimized)
                         {
                             MainView.Topmost = true;
                             MainView.Activate();
                             MainView.Topmost = false;
                             MainView.WindowState = WindowState.Normal;
                         }
                     });
                    // Only the first element of the JSON array is used, and a name that is already
                    // waiting is not added twice.
                    var names = JsonHelper.FromJson<string[]>(e.Msg, null);
                    lock (nameList)
                    {
                        if (!nameList.Contains(names[0]))
                        {
                            nameList.Add(names[0]);
                        }
                        // A count of 1 means this name opened a new batch, so only this name
                        // schedules the send; names that arrive before the one-second wait ends
                        // just join the list. For example, a at 0 s and b at 0.4 s are sent
                        // together as [a, b], and a repeat of a is dropped.
                        if (nameList.Count == 1)
                        {
                            //文件传输窗体如果是打开状态
                            if (MainViewModel.Instance.TaskModel.IsVisible)  
                            {
                                //弹出文件正处理中
                                MainViewModel.Instance.TransFileTost();
                                // While the transfer window is open, the pending name is discarded
                                // after the toast, and break leaves the switch without scheduling
                                // a send.
                                nameList.Clear();
                                break;
                            }
                            //不是打开状态
                            Task.Run(() =>
                            {
                                Thread.Sleep(1000);
                                Application.Current?.Dispatcher.Invoke(new Action(() =>
                                {
                                    // The batch is taken and the list cleared under the lock, so a
                                    // name arriving meanwhile starts the next batch.
                                    string[] batch;
                                    lock (nameList)
                                    {
                                        batch = nameList.ToArray();
                                        nameList.Clear();
                                    }
                                    if (MainViewModel.Instance.VisibilityWifiConnect)
                                    {
                                        //WIFI连接时
                                        //送数据]文件处理中提示开始
                                        LudpService.Instance.ActionC1000("3", !MainViewModel.Instance.VisibilityCosting ? "1" : "2");
                                        //发送文件消息
                                        MainViewModel.Instance.SendFileCmd(MainViewModel.Instance.SelectItem, batch);
                                    }
                                    else
                                    {
                                        //WIFI没有连接时
                                        MainViewModel.Instance.SetMouseRight(batch);
                                    }
                                }));
                            });
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Names waiting for the current batch, read and cleared only under lock(nameList).
        /// </summary>
        private static List<string> nameList = new List<string>();

        /// <summary>
        /// Filled by Init from ComputerHelper. Each stays null until then, or if its lookup failed
        /// or was skipped.
        /// </summary>
        public static string SN { get; set; } = null;
        public static string BrandName { get; set; } = null;
        public static string ComputerSystemProduct { get; set; } = null;
    }
}
