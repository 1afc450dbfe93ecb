/*
 * Hosts the main window and its shutdown, drag-and-drop and tray handling. The constructor adds a
 * first-run guide and a splash cover. Loaded starts ad and usage reports, a Bluetooth check and
 * the device watcher. Closing is cancelled and handed to MainViewModel.SystemExit; the
 * EventSystemExit handler disposes the tray icon and ends the process. Files reach the view model
 * two ways: WPF drag-and-drop through File_Drop, and, when running elevated, raw WM_DROPFILES
 * messages caught by the window hook. The update check runs only once the first-run guide is gone,
 * either directly from Loaded or when the guide exits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using ValvaTo.Helper;
using ValvaTo.Helper.Log;
using ValvaTo.Helper.Setting;
using ValvaTo.Helper.Utils;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using ValvaTo.Services;
using ValvaTo.View;
using ValvaTo.ViewModel;
using Window = System.Windows.Window;

namespace ValvaTo
{
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class MainView : Window
    {
        /// <summary>
        /// 欢迎界面
        /// </summary>
        private ValvaTo.View.StartLoadingView startLoadingView;
        /// <summary>
        /// 首次使用引导界面
        /// </summary>
        private ValvaTo.View.OOBEUC oOBEUC = null;

        /// <summary>
        /// View-model subscriptions are made before the child views are built. The first-run guide
        /// is added to gridRoot before the splash, so the splash, added later, is drawn over it.
        /// The splash stays until BlueLoaded fires or the ten-second fallback below collapses it.
        /// </summary>
        public MainView()
        {
            InitializeComponent();
            this.Loaded += MainView_Loaded;
            this.Activated += MainWindow_Activated;
            this.StateChanged += MainView_StateChanged;
            MainViewModel.Instance.EventSettingPageChange += MainWindow_EventSettingPageChange;
            MainViewModel.Instance.EventSystemExit += Instance_EventSystemExit;
            MainViewModel.Instance.BlueLoaded += Instance_BlueLoaded;
            // The guide appears only when ServiceJson reports no saved first-run record. Its exit
            // event later removes it and starts the deferred update check.
            if (!ServiceJson.OOBEIsExists())
            {
                oOBEUC = new ValvaTo.View.OOBEUC();
                oOBEUC.EventWindowMin += OOBEUC_EventWindowMin;
                oOBEUC.EventWindowClose += OOBEUC_EventWindowClose;
                oOBEUC.EventPageExit += OOBEUC_EventPageExit;
                gridRoot.Children.Add(oOBEUC);
                //新手引导界面 
                MainViewModel.Instance.VisibilitySPLASHAd = false;
            }
            //欢迎界面
            startLoadingView = new ValvaTo.View.StartLoadingView();
            gridRoot.Children.Add(startLoadingView);
            this.DataContext = MainViewModel.Instance;
            // Fallback for the splash: a background task sleeps 10 s and then, back on the UI
            // thread, collapses it if BlueLoaded has not already done so.
            _ = Task.Run(() =>
            {
                System.Threading.Thread.Sleep(10*1000);
                
                //10秒默认关闭
                this.Dispatcher.BeginInvoke(() =>
                {
                    if(startLoadingView.Visibility== Visibility.Visible)
                    {
                        startLoadingView.Visibility = Visibility.Collapsed;
                    }
                });

            });
            //关闭
            this.Closing += MainView_Closing;
        }

        /// <summary>
        /// Cancelling keeps WPF from closing the window by itself, so every close request goes
        /// through SystemExit instead. On this path the process ends with Environment.Exit in
        /// ExitMain.
        /// </summary>
        private void MainView_Closing(object? sender, CancelEventArgs e)
        {
            //系统退出
            MainViewModel.Instance.SystemExit(null);
            e.Cancel = true;
        }

        private void Instance_BlueLoaded(object? sender, string e)
        {
            //文件传输界面已加载
            startLoadingView.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Also called directly from the Bluetooth-check thread with null arguments. The tray icon
        /// is disposed synchronously on the UI thread first. The SDK teardown then runs on a pool
        /// thread, so this handler does not wait for it.
        /// </summary>
        private void Instance_EventSystemExit(object? sender, object e)
        {
            //界面线程清理任务托盘
            Application.Current?.Dispatcher.Invoke(TrayIconInvoke);
            _ = Task.Run(ExitMain);
        }
        private void TrayIconInvoke()
        {
            trayIcon.ContextMenu.IsOpen = false;
            trayIcon.Dispose();
        }
        /// <summary>
        /// Calls SdkDestorySmlInterface and logs its return code, then ends the process with code 0
        /// from the UI thread. The exit happens whatever the return code is.
        /// </summary>
        private void ExitMain()
        {
            
                LogHelper.Info("SdkDestorySmlInterface-----start");
                int ret = FreelinkService.Instance.SdkDestorySmlInterface();
                LogHelper.Info("SdkDestorySmlInterface-----end"+ret.ToString());
            this.Dispatcher.Invoke(() =>
            {
                LogHelper.Info("Environment.Exit-----start"+ret.ToString());
                Environment.Exit(0);
            });
           
        }
        #region 拖拽
        /// <summary>
        /// 注册拖放窗体的消息处理事件
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // Hooks the window's message loop so that WndProcDrop sees WM_DROPFILES. This has to
            // happen here, once the HWND exists.
            HwndSource? handle = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            if (handle != null) handle.AddHook(WndProcDrop);

            // When running as Administrator, OLE drag-drop registration is revoked and the window
            // is set to accept shell-style WM_DROPFILES messages, with ChangeMessageFilter applied
            // to the same handle.
            WindowsPrincipal windowsPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            bool isAdmin = windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
            //如果是管理员权限启动
            if (isAdmin)
            {
                NativeMethods.RevokeDragDrop(handle.Handle);//取消拖放处理
                NativeMethods.DragAcceptFiles(handle.Handle, true);//接受拖放文件
                NativeMethods.ChangeMessageFilter(handle.Handle);
            }
            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// 拖放窗体的消息处理
        /// </summary>
        private IntPtr WndProcDrop(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Move messages and every other message fall through unchanged: the hook returns
            // IntPtr.Zero and never sets handled, so WPF processes them as usual.
            switch ((WinMsg)(uint)msg)
            {
                case WinMsg.WM_MOUSEMOVE:
                case WinMsg.WM_NCMOUSEMOVE:
                case WinMsg.WM_MOVING:
                case WinMsg.WM_MOVE:
                    break;
                // Passing uint.MaxValue as the index makes DragQueryFile return the file count,
                // e.g. 3 for three dropped files. Each path is then read by index into a
                // 260-character buffer, and a zero result leaves that slot null.
                case WinMsg.WM_DROPFILES:
                    //文件拖拽获取文件地址
                    uint length = NativeMethods.DragQueryFile(wParam, uint.MaxValue, null, 0);
                    string[] filePaths = new string[length];
                    for (uint i = 0; i < length; i++)
                    {
                        StringBuilder sb = new StringBuilder(260);
                        uint result = NativeMethods.DragQueryFile(wParam, i, sb, sb.Capacity);
                        if (result != 0)
                            filePaths[i] = sb.ToString();
                    }
                    NativeMethods.DragQueryPoint(wParam, out Win32Point p);
                    // DragFinish frees the drop handle, so it must follow every DragQueryFile and
                    // DragQueryPoint call on wParam.
                    NativeMethods.DragFinish(wParam);
                    // Paths are forwarded only while the Wi-Fi connection view is shown; otherwise
                    // they are discarded after the handle is freed.
                    if (MainViewModel.Instance.VisibilityWifiConnect)
                    {
                        MainViewModel.Instance.DropFiles(filePaths);
                    }            
                    break;
            }
            return IntPtr.Zero;
        }
        #endregion

        /// <summary>
        /// 窗口状态改变时暂停或恢复蓝牙连接监控
        /// </summary>
        private void MainView_StateChanged(object? sender, EventArgs e)
        {
            // WindowState is read on the UI thread through Dispatcher.Invoke from a pool task.
            // Minimizing pauses the watcher only while the Wi-Fi connection view is hidden. Any
            // state other than Minimized, including Maximized, resumes it.
            Task.Run(() => {
                Application.Current?.Dispatcher.Invoke(() =>
                {
                    if (WindowState == System.Windows.WindowState.Minimized)
                    {
                        if (!MainViewModel.Instance.VisibilityWifiConnect)
                        {
                            // 隐藏时暂停蓝牙连接监控
                            FreelinkService.Instance.IntWatcher(false);
                        }
                    }
                    else
                    {
                        // 显示时恢复蓝牙连接监控
                        FreelinkService.Instance.IntWatcher(true);
                    }
                });
            });
        }

        private void OOBEUC_EventPageExit(object? sender, object e)
        {
            // Only the page-exit handler is detached before the guide is removed. The update check
            // runs here because Loaded skipped it while the guide was showing.
            oOBEUC.EventPageExit -= OOBEUC_EventPageExit;
            gridRoot.Children.Remove(oOBEUC);
            CheckUpdate();
        }

        private void OOBEUC_EventWindowClose(object? sender, object e)
        {
            MainViewModel.Instance.CommandClose.Execute(null);
        }

        private void OOBEUC_EventWindowMin(object? sender, object e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            // Toggling Topmost around Activate brings the window in front of other windows without
            // leaving it pinned on top.
            this.Topmost = true;
            this.Activate();
            this.Topmost = false;
            // Each ad check runs on its own pool task, and the report and visibility flag for that
            // ad are set there, off the UI thread.
            _ = Task.Run(() => 
            {
                if (MainViewModel.Instance.IsCanShowSPLASHAd())
                {
                    LudpService.Instance.ActionAD1003();
                    MainViewModel.Instance.VisibilitySPLASHAd = true;
                }
            });
            _ = Task.Run(() =>
            {
                if (MainViewModel.Instance.IsCanShowNATIVEAd())
                {
                    LudpService.Instance.ActionAD1009();
                    MainViewModel.Instance.VisibilityNATIVEAd = true;
                }
            });
            // A background thread, so a pending Bluetooth prompt does not keep the process alive.
            // It sends two usage reports, then checks Bluetooth up to 10 times, showing a
            // retry-or-exit dialog after each failure.
            Thread thread = new Thread(() => 
            {
                LudpService.Instance.ActionM1001();
                LudpService.Instance.ActionL1000("3");
                bool canBreak = false;
                for (int i = 0; i < 10; i++)
                {
                    if (!ComputerHelper.CheckBleOpen())
                    {
                        // On the tenth failed check (i == 9), exit starts at once, and the dialog
                        // is still shown before the loop breaks.
                        if(i == 9)
                        {
                            Instance_EventSystemExit(null, null);
                            canBreak = true;
                        }
                        MainViewModel.Instance.ShowWindowYesOrNo("享屏未能检测到您的电脑蓝牙设备，请检查确认。这可能是由于以下原因：\r\n1、蓝牙服务未启动\r\n2、蓝牙驱动程序问题\r\n3、硬件开关未开启\r\n4、其他系统设置问题", "重试", "退出", null, () =>
                        {
                            Instance_EventSystemExit(null, null);
                            // Set by the "退出" callback and on the last failure; choosing "重试" leaves
                            // it false and the loop checks Bluetooth again.
                            canBreak = true;
                        });
                        if (canBreak)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // The cast SDK is initialised only from the device watcher's callback, after the
                // Bluetooth loop has found Bluetooth; not once exit has begun.
                if (canBreak)
                {
                    return;
                }
                DeviceWatcherH.start(() => {
                    MainViewModel.Instance.InitCastSdk();
                });
            });
            thread.IsBackground = true;
            thread.Start();
            // While the guide is still showing, the update check is deferred to
            // OOBEUC_EventPageExit.
            if (ServiceJson.OOBEIsExists())
            {
                CheckUpdate();
            }
        }
        //更新
        public async void CheckUpdate()
        {
            // Checks at most once per calendar day while IsUpdateTip is 1. LastUpdateTime holds
            // the last day, as yyyy-MM-dd, on which an update was shown. A day with no update
            // leaves it unchanged, so the check repeats on each call that day. Because this is
            // async void, no caller can observe a failure, so every exception is caught and logged
            // here.
            try
            {
                var settings = SettingsService.Instance.GetUserSettings();
                if (settings.LastUpdateTime != DateTime.Today.ToString("yyyy-MM-dd") && settings.IsUpdateTip == 1)
                {
                    // Awaited, so the UI thread that calls this is not blocked while the check runs.
                    UpdateEventHandle isHave = await VersionUpdateService.Instance.CheckUpdate();
                    if (!isHave.isUpdate) return;
                    LudpService.Instance.ActionUP1001("2");
                    VersionUpdateService.Instance.ShowUpdateInfo(isHave);
                    settings.LastUpdateTime = DateTime.Today.ToString("yyyy-MM-dd");
                    settings.IsUpdateTip = 1;
                    SettingsService.Instance.SaveSettings(settings);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("CheckUpdate:" + ex.ToString());
            }
        }
        private void MainWindow_Activated(object? sender, EventArgs e)
        {
            this.ShowInTaskbar = true;
        }
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                // DragMove runs until the mouse button is released. Resizing is switched off for
                // that time, and the captured mode is restored afterwards, with UpdateLayout
                // applied after each change.
                ResizeMode currentResizeMode = this.ResizeMode;

                // 确保在拖动时始终使用固定窗口大小
                if (this.ResizeMode != ResizeMode.NoResize)
                {
                    this.ResizeMode = ResizeMode.NoResize;
                }

                this.UpdateLayout();
                this.DragMove();

                // 恢复之前的ResizeMode
                if (this.ResizeMode != currentResizeMode)
                {
                    this.ResizeMode = currentResizeMode;
                }

                this.UpdateLayout();
            }
        }
        /// <summary>
        /// 文件传输
        /// </summary>
        private void File_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // A transfer already in progress blocks new drops; the view model shows a toast
                // instead.
                if (MainViewModel.Instance.TaskModel.IsVisible)
                {
                    MainViewModel.Instance.TransFileTost();
                    return;
                }
                bool IsFilterFile = false;
                bool IsFilterDic = false;
                string[]? strs = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);
                if (strs == null)
                {
                    MainViewModel.Instance.SetTostMsg("请正确选择文件");
                    return;
                }
                // Any directory among the dropped paths rejects the whole drop, even when files
                // are dropped alongside it.
                for (int i = 0; i < strs.Length; i++)
                {
                    string file = strs.GetValue(i).ToString();
                    if ((File.GetAttributes(file) & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        IsFilterDic = true;
                    }
                    else
                    {
                        IsFilterFile = true;
                    }
                }
                if (IsFilterDic)
                {
                    MainViewModel.Instance.SetTostMsg("发送文件不支持文件夹");
                    return;
                }
                // The usage report's second value is 2 while VisibilityCosting is true and 1
                // otherwise.
                LudpService.Instance.ActionC1000("2", MainViewModel.Instance.VisibilityCosting?"2":"1");

                // GetFileList expands the paths and adds their sizes into fileSize. A null or
                // empty list ends the drop without a message. SendFileCmd receives the original
                // paths in strs, not filelist.
                long fileSize = 0L;
                //有文件夹有文件，递归获取所有具体文件
                List<string>? filelist = FilePropertyHelper.GetFileList(strs.ToList(), ref fileSize);
                if (filelist == null || filelist.Count == 0)
                {
                    return;
                }
                //开始传输任务
                MainViewModel.Instance.SendFileCmd(MainViewModel.Instance.SelectItem,strs);
                //设置进度不显示
                butUpFile.IsHitTestVisible = true;
                // Together with the line above, returns the drop area to the same idle look that
                // Border_DragLeave sets.
                butUpFile.Content = "点击上传";
                textUpFile.Visibility = Visibility.Visible;
                borderDrop.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#C3D0FF"));
                imageUpload.Source = new BitmapImage(new Uri("/ValvaTo;component/Resource/Images/buttonUpload.png", UriKind.RelativeOrAbsolute));
            }
            catch (Exception ex)
            {
                LogHelper.Error("文件传输异常： " + ex.Message);
            }
        }

        /// <summary>
        /// The border colour is set to the hover colour while the mouse is over the file area and
        /// back to the idle colour when it leaves.
        /// </summary>
        private void gridFileBG_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            borderDrop.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#335EFF"));
        }

        private void gridFileBG_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            borderDrop.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#C3D0FF"));
        }

        /// <summary>
        /// Switches the drop area to its hover look and disables hit testing on the upload button
        /// while something is dragged over it. Border_DragLeave and File_Drop undo this.
        /// </summary>
        private void borderDrop_DragOver(object sender, DragEventArgs e)
        {
            butUpFile.IsHitTestVisible = false;
            butUpFile.Content = "拖到此处发送文件";
            textUpFile.Visibility = Visibility.Collapsed;
            borderDrop.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#335EFF"));
            imageUpload.Source = new BitmapImage(new Uri("/ValvaTo;component/Resource/Images/buttonUploadH.png", UriKind.RelativeOrAbsolute));
        }

        private void Border_DragLeave(object sender, DragEventArgs e)
        {
            butUpFile.IsHitTestVisible = true;
            butUpFile.Content = "点击上传";
            textUpFile.Visibility = Visibility.Visible;
            borderDrop.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#C3D0FF"));
            imageUpload.Source = new BitmapImage(new Uri("/ValvaTo;component/Resource/Images/buttonUpload.png", UriKind.RelativeOrAbsolute));
        }

        private void ToggleButtonImageSet_Click(object sender, RoutedEventArgs e)
        {

        }
        private void MainWindow_EventSettingPageChange(object? sender, EventArgsSetItem e)
        {

        }
        #region Tray菜单
        private void trayIcon_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 打开设置页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuOpen_Click_Set(object sender, RoutedEventArgs e)
        {
            // Runs the settings command first, then restores and focuses the main window only if
            // it is minimized.
            LudpService.Instance.ActionTP1002();
            MainViewModel.Instance.CommandSettings.Execute(null);
            if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
            {
                Application.Current.MainWindow.Show();
                Application.Current.MainWindow.WindowState = WindowState.Normal;
                //设置姿为可视化
                Application.Current.MainWindow.Activate(); //获得窗体焦点
            }
        }
        /// <summary>
        /// 打开首页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuOpen_Click_Open(object sender, RoutedEventArgs e)
        {
            // Unlike the settings item, this shows, restores and activates the window whatever its
            // current state.
            LudpService.Instance.ActionTP1001();

            Application.Current.MainWindow.Show();
            Application.Current.MainWindow.WindowState = WindowState.Normal;//设置姿为可视化
            Application.Current.MainWindow.Activate();//获得窗体焦点
        }
        /// <summary>
        /// 退出应用程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuExit_Click_Exit(object sender, RoutedEventArgs e)
        {
            // Takes the same path as closing the window, with SystemExit performing the shutdown.
            LudpService.Instance.ActionTP1003();
            MainViewModel.Instance.SystemExit(null);
        }
        private void trayIcon_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            // The same report is sent both when the tray menu opens and when it closes.
            LudpService.Instance.ActionTP1000();
        }
        private void trayIcon_ContextMenuClosing(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            LudpService.Instance.ActionTP1000();
        }
        #endregion

        private void butWindowInfo_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
    }
}
