/*
 * Turns JSON callbacks from FreelinkService into device-list, pairing and casting state for the
 * main and casting windows, exposed as bindable flags and commands on one shared instance.
 * InitCastSdk attaches the callbacks. Advertisements fill MyDeciveList and stamp
 * dicLastReceiveAdvertisement, a 2-second timer drops devices whose stamp is too old, and status
 * messages are dispatched by msgid on the UI thread to update SelectItem, the casting flags and
 * the dialogs. Bluetooth/WLAN state messages take a separate path through an unbounded channel
 * read by one loop. Command handlers and aggregator events change the same state, mostly alongside
 * LudpService Action calls.
 */
using Freelink;
using log4net.Repository.Hierarchy;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Timer = System.Timers.Timer;
using Application = System.Windows.Application;
using ValvaTo.Helper;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using ValvaTo.View.EvritraSettings;
using ValvaTo.Services;
using ValvaTo.Model.EventHandles.CmdEvent;

namespace ValvaTo
{
    /// <summary>
    /// Receives six event types from the aggregator through the IHandle interfaces once the
    /// constructor calls Subscribe(this). Three of them (BeginPhoneCastEvent, Bluetooth_Mac_Event,
    /// DeviceWifiDirectorState_Event) are also published by this class from
    /// Instance_EventCmdRefreshed, so those SDK messages make a round trip through the aggregator
    /// before they are handled here.
    /// </summary>
    public class MainViewModel : NotifyObject,
        IHandle<MemberEventHandle>,
        IHandle<CloseSubViewEventHandle>,
        IHandle<UpdateEventHandle>,
        IHandle<BeginPhoneCastEvent>,
        IHandle<Bluetooth_Mac_Event>,
        IHandle<DeviceWifiDirectorState_Event>
    {
        /// <summary>
        /// Assigned in the constructor and used there only to subscribe this instance; publishing
        /// elsewhere in the class goes through EventAggregator.Instance directly.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        #region 构造
        /// <summary>
        /// Used as the number of one-second ticks in both search countdowns, about 30 s each. It is
        /// also the Socket_Active_Error retry count at which every listed device's paireStatue is
        /// reset to 0.
        /// </summary>
        private const int constSearchDevice = 30;
        /// <summary>
        /// Backing field for Instance. Only the getter fills it, so an object built with the public
        /// constructor directly is not the one Instance returns.
        /// </summary>
        private static MainViewModel instance;
        public static MainViewModel Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MainViewModel();
                }
                return instance;
            }
        }
        /// <summary>
        /// Wires every command, hooks application, power, login and aggregator events, starts the
        /// WLAN-direct watch loop and the hourly poll thread, and creates the state channel with
        /// its reader task. Application.Current is dereferenced without a null check, so
        /// construction needs a running WPF Application. stateChannel is created here, before
        /// InitCastSdk can attach the status callback that writes to it.
        /// </summary>
        public MainViewModel()
        {
            CommandUserCenter = new ValvaTo.ViewModel.Command(CommandUserCenterHandler);
            CommandSettings = new ValvaTo.ViewModel.Command(CommandSettingsHandler);
            CommandMember = new ValvaTo.ViewModel.Command(CommandMemberHandler);
            CommandMin = new ValvaTo.ViewModel.Command(CommandMinHandler);
            CommandClose = new ValvaTo.ViewModel.Command(CommandCloseHandler);
            CommandOpenWLAN = new ValvaTo.ViewModel.Command(CommandOpenWLANHanler);
            CommandOpenBLE = new ValvaTo.ViewModel.Command(CommandOpenBLEHandler);
            CommandSendBorder = new ValvaTo.ViewModel.Command(CommandSendBorderHanler);
            CommandTransferFile = new ValvaTo.ViewModel.Command(CommandTransferFileHandler);
            CommandSocketConnection = new ValvaTo.ViewModel.Command(CommandSocketConnectionHandler);
            CommandSocketConnectionClose = new ValvaTo.ViewModel.Command(CommandSocketConnectionCloseHandler);
            CommandStartMirror = new ValvaTo.ViewModel.Command(CommandStartMirrorHandler);
            CommandDisconnetMirror = new ValvaTo.ViewModel.Command(CommandDisconnetMirrorHandler);
            CommandBack = new ValvaTo.ViewModel.Command(CommandBackHandler);
            CommandHome = new ValvaTo.ViewModel.Command(CommandHomeHandler);
            CommandTask = new ValvaTo.ViewModel.Command(CommandTaskHandler);
            CommandMinCostWindow = new ValvaTo.ViewModel.Command(CommandMinCostWindowHandler);
            CommandDisconnetDevice = new ValvaTo.ViewModel.Command(CommandDisconnetDeviceHandler);
            CommandOpenFilePath = new ValvaTo.ViewModel.Command(CommandOpenFilePathHanler);
            CommandOpenFilePath1 = new ValvaTo.ViewModel.Command(CommandOpenFilePath1Hanler);
            CommandCancelTansfer = new ValvaTo.ViewModel.Command(CommandCancelTansferHandler);
            CommandColseTransfer = new ValvaTo.ViewModel.Command(CommandColseTransferHandler);
            CommandAdxSPLASLink = new ValvaTo.ViewModel.Command(CommandAdxSPLASLinkHandler);
            CommandAdxNATIVELink = new ValvaTo.ViewModel.Command(CommandAdxNATIVELinkHandler);
            CommandCloseAdxSPLAS = new ValvaTo.ViewModel.Command(CommandCloseAdxSPLASHandler);
            CommandCloseAdx = new ValvaTo.ViewModel.Command(CommandCloseAdxHandler);
            CommandReStartWacther = new ValvaTo.ViewModel.Command(CommandReStartWactherHandler);
            CommandPairTest = new ValvaTo.ViewModel.Command(CommandPairTestHandler);
            CommandCancelMouseRightFile = new ValvaTo.ViewModel.Command(CommandCancelMouseRightFileHandler);
            CommandTryHid = new ValvaTo.ViewModel.Command(CommandTryHidHandler);
            CommandTryA2dp = new ValvaTo.ViewModel.Command(CommandTryA2dpHandler);
            CommandShowCostHidMsg = new ValvaTo.ViewModel.Command(CommandShowCostHidMsgHandler);
            CommandShowCostA2dpMsg = new ValvaTo.ViewModel.Command(CommandShowCostA2dpMsgHandler);
            CommandShowDialogOOBEQC = new ValvaTo.ViewModel.Command(CommandShowDialogOOBEQCHandler);

            // Every add, insert or remove on MyDeciveList re-evaluates the search, list and
            // no-device flags. This includes the short empty state when the only item is removed
            // and reinserted.
            MyDeciveList.CollectionChanged += MyDeciveList_CollectionChanged;
            Application.Current.Exit += Current_Exit;
            // Shares the TaskModel object held by FileTransferViewModel, so TaskModel.IsVisible
            // here reflects transfers started there. The transfer guards in
            // CommandTransferFileHandler, DropFiles and SystemExit read it.
            TaskModel = FileTransferViewModel.Instance.TaskModel;

            // PowerModeChanged is a static system event; this class never detaches the handler.
            Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            RaisePropertyChanged("HeadPortrait1Path");
            _eventAggregator = EventAggregator.Instance;
            _eventAggregator.Subscribe(this);
            // The field starts false, so this assignment passes the change check in the setter and
            // starts the first 30-second search countdown as soon as the instance exists.
            VisibilitySearch = true;
            // Refreshes the avatar when the stored path is empty or differs from the verified
            // account's avatar. The new value comes from GetHeadPortrait(), not from
            // account.avatar itself.
            LoginService.Instance.UserVerifyComplete += (account) =>
            {
                if (string.IsNullOrWhiteSpace(HeadPortrait1Path)
                || HeadPortrait1Path != account.avatar)
                {
                    HeadPortrait1Path = LoginService.Instance.GetHeadPortrait();
                }
            };
            // Any login callback result, success or error code, reloads the avatar path.
            LoginService.Instance.LoginCallbackAction += (message, errorCode) =>
            {
                HeadPortrait1Path = LoginService.Instance.GetHeadPortrait();
            };
            // Logout clears the avatar path to an empty string, which the UserVerifyComplete
            // handler above treats as needing a refresh.
            LoginService.Instance.LogoutCallbackAction += (errorCode) =>
            {
                HeadPortrait1Path = string.Empty;
            };

            // Starts an endless 5-second poll that asks the SDK to start the Wi-Fi Direct access
            // point whenever the interface is down.
            ListenWifiDerect();

            // A plain Thread created with the default foreground setting. Poll checks
            // isLoopthreadSS0000 only after each one-hour sleep, so clearing the flag in Exit ends
            // the loop at the next wake-up rather than at once.
            threadSS0000 = new Thread(Poll);
            threadSS0000.Start();

            // Unbounded, so TryWrite in the Device_BluetoothWifi_State case succeeds while the
            // writer is open. Nothing in this class completes the writer.
            stateChannel = Channel.CreateUnbounded<string>();

            // Single reader: messages are taken in write order, and each is applied with a
            // synchronous Dispatcher.Invoke, so the next state waits until the UI work for the
            // previous one is done. WaitToReadAsync returns false only after the writer completes,
            // so the loop lasts as long as the process.
            Task.Run(async () =>
            {
                while (await stateChannel.Reader.WaitToReadAsync()) while (stateChannel.Reader.TryRead(out var jsonData))
                    {
                        Application.Current?.Dispatcher.Invoke(() =>
                        {
                            // Each message replaces the cached state. A JSON literal null
                            // deserializes to null, and the return then leaves only this
                            // dispatcher callback, not the read loop.
                            cmdRBTWifiState = JsonConvert.DeserializeObject<CmdRBTWifiState>(jsonData);
                            if (cmdRBTWifiState == null)
                                return;
                            // Runs the synchronous SDK queries for BLE support and driver state on
                            // the UI thread before the branch below. The branch then overwrites
                            // BluetoothOpen from the message itself.
                            CheckBleAndDriverState();
                            // bluetoothState 0 is handled as Bluetooth off: HID flags are cleared
                            // and the open-Bluetooth prompt is shown. Its button is shown only
                            // when FreelinkService reports IsInt. A toast is raised only while the
                            // main window is minimized.
                            if (cmdRBTWifiState.bluetoothState == 0)
                            {
                                BluetoothOpen = false;

                                VisibilityOpenBLE = true;
                                VisibilityHidIsConnected = false;
                                VisibilityHidIsConnecting = false;
                                RefreshBLEState();
                                if (FreelinkService.Instance.IsInt)
                                {
                                    VisibilityOpenBLEButton = true;
                                }
                                if (ServiceSystem.MainView.WindowState == WindowState.Minimized)
                                {
                                    Instance.SetTostMsg("蓝牙已断开", false, 3);
                                }
                            }
                            else
                            {
                                // Any non-zero bluetoothState counts as on. The cast message view
                                // is hidden, and the Bluetooth prompt and its button are cleared
                                // before the WLAN state is checked.
                                EventAggregatorExtensions.Publish(EventAggregator.Instance, new ShowCastMsgViewEvent { Show = false }, "ShowCastMsgViewEvent");
                                BluetoothOpen = true;
                                IsBleSurpport = true;
                                VisibilityOpenBLE = false;
                                VisibilityOpenBLEButton = false;
                                RefreshBLEState();
                                // wifiState 0 shows the open-WLAN prompt. When the window is
                                // minimized, the toast takes the first matching case, and pending
                                // sends win over pending receives: one file in each list gives the
                                // resend message.
                                if (cmdRBTWifiState.wifiState == 0)
                                {
                                    VisibilityOpenWLAN = true;
                                    if (ServiceSystem.MainView.WindowState == WindowState.Minimized)
                                    {
                                        if (FileTransferViewModel.Instance.SenderFileModelList.Count > 0)
                                        {
                                            Instance.SetTostMsg("WLAN已断开，请重新发送文件", false, 3);
                                        }
                                        else if (FileTransferViewModel.Instance.ReceiverFileModelList.Count > 0)
                                        {
                                            Instance.SetTostMsg("WLAN已断开，接收文件失败", false, 3);
                                        }
                                        else
                                        {
                                            Instance.SetTostMsg("WLAN已断开", false, 3);
                                        }
                                    }
                                }
                                else
                                {
                                    VisibilityOpenWLAN = false;
                                }
                            }
                        });
                    }
            });

        }

        /// <summary>
        /// Runs ActionSS0000 once at start and then once per hour. Any exception is logged and ends
        /// the thread, and nothing restarts it.
        /// </summary>
        private void Poll()
        {
            try
            {
                LudpService.Instance.ActionSS0000();
                while (isLoopthreadSS0000)
                {
                    // 3,600,000 ms is one hour; the loop flag is checked only after this sleep
                    // returns.
                    Thread.Sleep(3600000);
                    LudpService.Instance.ActionSS0000();
                    LogHelper.Info("ludp---SS0000:");
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("isLoopthreadSS0000失败:" + e.ToString());
            }
        }

        /// <summary>
        /// Every 5 s, checks whether the Wi-Fi Direct interface is up and calls SdkStartAP when it
        /// is not. The loop has no exit and keeps one thread-pool thread busy. SdkStartAP's return
        /// value is not checked here, unlike WifiDirectReStart, which retries on a non-zero result.
        /// </summary>
        private void ListenWifiDerect()
        {
            Task.Run(() =>
            {
                while (true)
                {
                    Thread.Sleep(5000);
                    bool isWiFiDirectUp = NetworkInterfaceHelper.IsWiFiDirectUp();
                    LogHelper.Info("---IsWiFiDirectUp---------" + isWiFiDirectUp);
                    if (!isWiFiDirectUp)
                    {
                        FreelinkService.Instance.SdkStartAP();
                    }
                }
            });
        }


        /// <summary>
        /// Resume calls SdkWakeUp(1) on the thread pool and returns at once. Suspend calls
        /// SdkWakeUp(0) synchronously, so that call finishes before this handler returns.
        /// StatusChange is ignored.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case Microsoft.Win32.PowerModes.Resume:
                    Task.Run(() =>
                    {
                        FreelinkService.Instance.SdkWakeUp(1);
                    });
                    break;
                case Microsoft.Win32.PowerModes.StatusChange:
                    break;
                case Microsoft.Win32.PowerModes.Suspend:
                    FreelinkService.Instance.SdkWakeUp(0);
                    break;
            }
        }

        /// <summary>
        /// Runs on the dispatcher at application exit. The watcher is stopped before the SDK
        /// interface is destroyed, and the casting window is closed last.
        /// </summary>
        private void Current_Exit(object sender, ExitEventArgs e)
        {
            Application.Current?.Dispatcher.Invoke(() =>
            {
                FreelinkService.Instance.IntWatcher(false);

                FreelinkService.Instance.SdkDestorySmlInterface();
                costWindow?.Close();
            });
        }



        public bool IsBleSurpport
        {
            get
            {
                return isBleSurpport;
            }
            set
            {
                isBleSurpport = value;
                RaisePropertyChanged("IsBleSurpport");
            }
        }


        /// <summary>
        ///  当前系统环境对蓝牙能力支持状态
        /// </summary>
        public int BleSurpportType
        {
            // Holds the last GetIsBleSurpport result written by CheckBleAndDriverState. Code here
            // acts on 1 and 2 in that method and on -2 in CommandShowCostHidMsgHandler.
            // InitCastSdk branches on its own local copy of the value.
            get
            {
                return bleSurpportType;
            }
            set
            {
                bleSurpportType = value;
                RaisePropertyChanged("BleSurpportType");
            }
        }

        /// <summary>
        ///  true  以安装 ｜ false 未安装
        /// </summary>
        public bool DriverState
        {
            // True only when SdkGetDriverState(1) returned exactly 1. Any other result, including
            // 0, reads as not installed.
            get
            {
                return m_DriverState;
            }
            set
            {
                m_DriverState = value;
                RaisePropertyChanged("DriverState");
            }
        }

        /// <summary>
        /// Set from the hasPassword field (== 1) of the Device_Init message in
        /// Handle(BeginPhoneCastEvent).
        /// </summary>
        public bool HasPassword { get; set; }


        public bool BluetoothOpen
        {
            get
            {
                return bluetoothOpen;
            }
            set
            {
                bluetoothOpen = value;
                RaisePropertyChanged("BluetoothOpen");
            }
        }

        /// <summary>
        /// Auto-property without change notification. It is set from the paire field of
        /// Device_Init, and RefreshBLEState raises IsPaire and the two icon properties by hand
        /// afterwards. The icons, UpLoadBleLudpAction and CommandShowCostHidMsgHandler read it.
        /// </summary>
        public bool IsPaire { get; set; }

        /// <summary>
        /// SdkVersion
        /// </summary>
        public string SdkVersion
        {
            get
            {
                return sdkVersion;
            }
            set
            {
                sdkVersion = value;
                RaisePropertyChanged("SdkVersion");
            }
        }
        public int Sharefilecount
        {
            get
            {
                return sharefilecount;
            }
            set
            {
                sharefilecount = value;
                RaisePropertyChanged("Sharefilecount");
            }
        }

        /// <summary>
        /// Enables the search button. ReStartBleWatcher clears it for about 30 s, and the
        /// VisibilitySearch countdown sets it when no device appears.
        /// </summary>
        public bool NisibilitySearchButton
        {
            get
            {
                return visibilitySearchButton;
            }
            set
            {
                visibilitySearchButton = value;
                RaisePropertyChanged("NisibilitySearchButton");
            }
        }

        public bool VisibilitySearch
        {
            get
            {
                return visibilitySearch;
            }

            // Acts only on a real change. Turning it on starts a background countdown of 30
            // one-second ticks. If a device shows up first, ActionL1000("2") is sent and the task
            // ends; MyDeciveList_CollectionChanged will already have turned the flag off. Example:
            // a first device at second 12 stops the loop around tick 12.
            set
            {
                if (visibilitySearch != value)
                {
                    visibilitySearch = value;
                    RaisePropertyChanged("VisibilitySearch");

                    if (visibilitySearch)
                    {
                        Task.Run(() =>
                        {
                            int i = constSearchDevice;
                            while (i > 0)
                            {
                                if (MyDeciveList.Count > 0)
                                {
                                    LudpService.Instance.ActionL1000("2");
                                    return;
                                }
                                Thread.Sleep(1000);
                                i--;
                            }
                            // Reached only when the list stayed empty for all 30 ticks. It reports
                            // "1", shows the no-device view and re-enables the search button.
                            LudpService.Instance.ActionL1000("1");
                            //设置发现按钮样式
                            VisibilityNoDevice = true;
                            // Clears the backing field directly rather than through the setter, so
                            // no change check or new countdown runs. The notification is raised by
                            // hand right after.
                            visibilitySearch = false;
                            NisibilitySearchButton = true;
                            RaisePropertyChanged("VisibilitySearch");

                        });
                    }
                }
            }
        }

        public bool VisibilityMyDeciveList
        {
            get
            {
                return visibilityMyDeciveList;
            }
            set
            {
                visibilityMyDeciveList = value;
                RaisePropertyChanged("VisibilityMyDeciveList");
            }
        }

        public bool VisibilityNoDevice
        {
            get
            {
                return visibilityNoDevice;
            }
            set
            {
                visibilityNoDevice = value;
                RaisePropertyChanged("VisibilityNoDevice");
            }
        }

        public bool VisibilityOpenBLE
        {
            get
            {
                return visibilityOpenBLE;
            }
            set
            {
                visibilityOpenBLE = value;
                RaisePropertyChanged("VisibilityOpenBLE");
            }
        }

        public bool VisibilityOpenBLEButton
        {
            get
            {
                return visibilityOpenBLEButton;
            }
            set
            {
                visibilityOpenBLEButton = value;
                RaisePropertyChanged("VisibilityOpenBLEButton");
            }
        }

        public string OpenBLEText
        {
            get
            {
                return openBLEText;
            }
            set
            {
                openBLEText = value;
                RaisePropertyChanged("OpenBLEText");
            }
        }

        public bool VisibilityOpenWLAN
        {
            get
            {
                return visibilityOpenWLAN;
            }
            set
            {
                visibilityOpenWLAN = value;
                RaisePropertyChanged("VisibilityOpenWLAN");
            }
        }

        public bool VisibilityTransFileBorder
        {
            get
            {
                return visibilityTransFileBorder;
            }
            set
            {
                visibilityTransFileBorder = value;
                RaisePropertyChanged("VisibilityTransFileBorder");
            }
        }

        public bool VisibilityIsIOS
        {
            get
            {
                return visibilityIsIOS;
            }
            set
            {
                visibilityIsIOS = value;
                RaisePropertyChanged("VisibilityIsIOS");
            }
        }


        /// <summary>
        /// Derived from VisibilityCosting and has no field. The VisibilityCosting setter raises
        /// this name so the button label follows the casting state.
        /// </summary>
        public string ButtonContentMirror
        {
            get
            {
                return VisibilityCosting ? "停止投屏" : "唤起投屏";
            }
        }

        /// <summary>
        /// Notifies only on an actual change. VisibilityCostingHandler sets it and then runs its
        /// other steps whether or not the value changed.
        /// </summary>
        public bool VisibilityCosting
        {
            get
            {
                return visibilityCosting;
            }
            set
            {
                if (visibilityCosting != value)
                {
                    visibilityCosting = value;
                    RaisePropertyChanged("VisibilityCosting");
                    //Toggle Text
                    RaisePropertyChanged("ButtonContentMirror");
                }
            }
        }

        public bool VisibilityWifiConnect
        {
            get
            {
                return visibilityWifiConnect;
            }
            // Only a change has side effects. Going to true resets TaskModel. Going to false runs
            // ReSetWifiConnect, which writes SelectItem.pcAction and so needs SelectItem to be
            // set. The notification is raised after the side effect.
            set
            {
                if (visibilityWifiConnect != value)
                {
                    visibilityWifiConnect = value;
                    if (visibilityWifiConnect == true)
                    {

                        this.TaskModel.ReSet();
                    }
                    else
                    {
                        ReSetWifiConnect();
                    }
                    RaisePropertyChanged("VisibilityWifiConnect");
                }
            }
        }

        public bool IsCheckToggleButtonMainPage
        {
            get
            {
                return isCheckToggleButtonMainPage;
            }
            set
            {
                isCheckToggleButtonMainPage = value;
                RaisePropertyChanged("IsCheckToggleButtonMainPage");
            }
        }
        public bool IsCheckToggleButtonCostPage
        {
            get
            {
                return isCheckToggleButtonCostPage;
            }
            // Every assignment, not only a change, calls ShowCostAudioCheck. True creates and
            // shows a new CostAudioCheck over costWindow, and false closes the tracked one. The
            // audio setters and VisibilityCostingHandler set it to false to close the popup.
            set
            {
                isCheckToggleButtonCostPage = value;
                RaisePropertyChanged("IsCheckToggleButtonCostPage");
                ShowCostAudioCheck(isCheckToggleButtonCostPage);
            }
        }
        public bool IsPCAudioCheck
        {
            get
            {
                return isPCAudioCheck;
            }
            // Disables the audio switch control until the SDK answers with Device_AudioChange or
            // Device_A2dp_SUCCESSED; both set IsEnabledAudioChange back to true. Only a true value
            // unchecks both toggles and routes audio to the PC. The popup-close event is published
            // either way.
            set
            {
                isPCAudioCheck = value;
                IsEnabledAudioChange = false;
                RaisePropertyChanged("IsPCAudioCheck");
                if (value)
                {
                    IsCheckToggleButtonMainPage = false;
                    RaisePropertyChanged("IsCheckToggleButtonMainPage");
                    IsCheckToggleButtonCostPage = false;
                    RaisePropertyChanged("IsCheckToggleButtonCostPage");
                    FreelinkService.Instance.SdkAudioSwitchToPc(true);
                }
                EventAggregatorExtensions.Publish(EventAggregator.Instance, new CloseAudioSelectPopupEvent());
            }
        }

        public bool IsAndroidAudioCheck
        {
            get
            {
                return isAndroidAudioCheck;
            }
            // Mirror of IsPCAudioCheck: true routes audio to the phone with
            // SdkAudioSwitchToPc(false). The two flags are stored separately, and neither setter
            // changes the other.
            set
            {
                isAndroidAudioCheck = value;
                IsEnabledAudioChange = false;
                RaisePropertyChanged("IsAndroidAudioCheck");
                if (value)
                {
                    IsCheckToggleButtonMainPage = false;
                    RaisePropertyChanged("IsCheckToggleButtonMainPage");
                    IsCheckToggleButtonCostPage = false;
                    RaisePropertyChanged("IsCheckToggleButtonCostPage");
                    FreelinkService.Instance.SdkAudioSwitchToPc(false);
                }
                EventAggregatorExtensions.Publish(EventAggregator.Instance, new CloseAudioSelectPopupEvent());
            }
        }

        /// <summary>
        /// False while an audio route switch is pending; the audio check setters clear it and SDK
        /// answers set it again.
        /// </summary>
        public bool IsEnabledAudioChange
        {
            get
            {
                return isEnabledAudioChange;
            }
            set
            {
                isEnabledAudioChange = value;
                RaisePropertyChanged("IsEnabledAudioChange");
            }
        }

        public bool IsCheckedAudioChange
        {
            get
            {
                return isCheckedAudioChange;
            }
            set
            {
                isCheckedAudioChange = value;
                RaisePropertyChanged("IsCheckedAudioChange");
            }
        }

        /// <summary>
        /// Read from configuration on each get, with no change notification.
        /// </summary>
        public bool ShowTestView
        {
            get
            {
                return AppConfigHelper.ShowTestView;
            }
        }

        /// <summary>
        /// The device that the current pairing, connection or cast refers to. Device_Pair,
        /// Wifi_CONNECT, Start_mirror and CommandSocketConnectionHandler replace it. Several status
        /// cases and commands read its members directly and rely on one of those having run first.
        /// </summary>
        public CmdRDeviceInfo SelectItem
        {
            get
            {
                return selectItem;
            }
            set
            {
                selectItem = value;
                RaisePropertyChanged("SelectItem");
            }
        }

        #endregion

        #region 投屏相关的事件
        /// <summary>
        /// 安卓设备屏幕信息刷新
        /// </summary>
        public event EventHandler<DeviceScreenInfo> EventDeviceScreenInfoRefreshed;

        public event EventHandler<EventArgsSetItem> EventMemberChange;
        public event EventHandler<EventArgsSetItem> EventSettingPageChange;
        /// <summary>
        /// 显示/隐藏水印层
        /// </summary>
        public event EventHandler<bool> EventStartCostWorkingArea;
        /// <summary>
        /// 屏幕被锁定
        /// </summary>
        public event EventHandler<int> EventScreenLock;
        //Socket 连接错误
        public event EventHandler<int> EventSocketActiveError;

        //Socket重新连接成功
        public event EventHandler<int> EventSocketActiveOk;

        //AirPlayer 解码成功
        public event EventHandler<object> EventAirplayDecoder;
        //Android 解码成功
        public event EventHandler<object> EventAndroidDecoder;
        //投屏功能退出
        public event EventHandler<object> EventCostExit;
        /// <summary>
        /// 接收到的Cmd
        /// </summary>
        public event EventHandler<string> EventReviceCmd;
        /// <summary>
        /// 接收到的发现的设备jsonData
        /// </summary>
        public event EventHandler<string> EventReviceDevice;
        /// <summary>
        /// SDK回调定制信息
        /// </summary>
        public event EventHandler<SDKMsgInfo> EventSdkDevicePort;
        /// <summary>
        /// 主动取消文件传输
        /// </summary>
        public event EventHandler<object> EventCancelShareFile;
        /// <summary>
        /// 系统退出
        /// </summary>
        public event EventHandler<object> EventSystemExit;

        /// <summary>
        /// Raised with an empty string on the UI thread after GetConnectionQRCode has assigned a
        /// new QR image.
        /// </summary>
        public event EventHandler<String> BlueLoaded;

        #endregion

        //调用SDK--初始化
        public void InitCastSdk()
        {
            // Creates the cost window synchronously on the dispatcher first, so later handlers
            // that touch costWindow find it. Then it sets the SDK log level and folder, attaches
            // both SDK callbacks before IntFreeLink, starts broadcast and watcher and the offline
            // timer, and lets the BLE support value pick a start-up path. Calling it again would
            // add a second Elapsed handler to the same timer. Exceptions are logged and skip the
            // remaining steps.
            try
            {
                LogHelper.Info("InitCastSdk()");
                Application.Current?.Dispatcher.Invoke(() =>
                {
                    costWindow = new CostWindow();
                    costWindow.Left = ServiceSystem.COSTWINDOWLEFT;
                    costWindow.Show();
                });

                LogHelper.Info("GetIsBleSurpport");

                //1:设置log 输出等级 , 并且设置log输出路径
                FreelinkService.Instance.SdkSetLog(1, LogHelper.LogsFolderPath);
                //2:注册设备状态刷新回调
                FreelinkService.Instance.EventDeviceRefreshed += Instance_EventDeviceRefreshed;
                // Status messages keyed by msgid; the handler queues each one to the UI thread.
                FreelinkService.Instance.EventDeviceStatusRefreshed += Instance_EventCmdRefreshed;

                //3 初始化
                FreelinkService.Instance.IntFreeLink((SdkInitFreeLink) =>
                {
                    // The init callback acts only on result 2. It reports F1002 "2" and, off the
                    // UI thread, shows the driver dialog when the driver state is 0 while BLE
                    // support reads 1. The dialog's confirm action does nothing.
                    if (SdkInitFreeLink == 2)
                    {
                        LudpService.Instance.ActionF1002("2");
                        Task.Run(() =>
                        {
                            var driverState = FreelinkService.Instance.SdkGetDriverState(1);
                            if (driverState == 0)
                            {
                                var bleSurpport = FreelinkService.Instance.GetIsBleSurpport();
                                if (bleSurpport == 1)
                                {
                                    ShowWindowYes("您的应用驱动未能正常安装，请重新安装", "我知道了", () =>
                                    {
                                    });
                                }
                            }
                        });

                    }
                });

                //启动 广播
                FreelinkService.Instance.SdkStartBroadcast();
                // The watcher starts after the broadcast; Current_Exit reverses it with
                // IntWatcher(false).
                FreelinkService.Instance.IntWatcher(true);

                // Keeps the search button disabled for 30 seconds from this point.
                ReStartBleWatcher();

                // The timer fires every 2000 ms on a thread-pool thread. TimerLoopDevice stops it
                // and starts it again around each pass.
                tmCheckOfflineDevice.Elapsed += new ElapsedEventHandler(TimerLoopDevice);
                tmCheckOfflineDevice.Start();

                Trace.WriteLine("GetIsBleSurpport----------start");
                // A second query of BLE support, which picks the start-up branch below. Values
                // other than those listed leave the UI unchanged.
                int BleSurpport = FreelinkService.Instance.GetIsBleSurpport();

                Trace.WriteLine("GetIsBleSurpport----------end");
                LogHelper.Info("bleStatus" + BleSurpport);
                switch (BleSurpport)
                {
                    case 1:
                        LudpService.Instance.ActionF1002("0");
                        break;
                    case 2:

                        // 2: shows the open-Bluetooth prompt and polls every 500 ms on a dedicated
                        // thread until the status reads 1. That status is the thread's only exit.
                        VisibilityOpenBLE = true;
                        threadBle = new Thread(new ThreadStart(() =>
                        {
                            while (true)
                            {
                                Thread.Sleep(500);
                                int bleStatus = FreelinkService.Instance.GetIsBleSurpport();

                                if (bleStatus == 1)
                                {
                                    // Once Bluetooth reports 1, the prompt text counts down 5s,
                                    // 4s, 3s, 2s, 1s in one-second steps. Then the prompt is
                                    // hidden and its text goes back to the initial value of
                                    // openBLEText.
                                    Task.Run(() =>
                                    {

                                        OpenBLEText = "蓝牙启动中5s";
                                        Thread.Sleep(1000);
                                        OpenBLEText = "蓝牙启动中4s";
                                        Thread.Sleep(1000);
                                        OpenBLEText = "蓝牙启动中3s";
                                        Thread.Sleep(1000);
                                        OpenBLEText = "蓝牙启动中2s";
                                        Thread.Sleep(1000);
                                        OpenBLEText = "蓝牙启动中1s";
                                        Thread.Sleep(1000);
                                        VisibilityOpenBLE = false;
                                        OpenBLEText = "请开启蓝牙";
                                    });
                                    return;
                                }
                            }
                        }));
                        threadBle.Start();

                        break;
                    // 3 or -3: shows a dialog whose confirm action runs SystemExit.
                    case -3:
                    case 3:
                        ShowWindowYes("您的电脑蓝牙未启动，请开启蓝牙或重启电脑后重试", "我知道了", () =>
                        {
                            Instance.SystemExit();
                        });
                        break;
                    // -1 or -2: BLE is marked unsupported and reported with F1002 "1"; no dialog
                    // is shown.
                    case -2:
                    case -1:
                        IsBleSurpport = false;
                        LudpService.Instance.ActionF1002("1");
                        LogHelper.Error("您的系统蓝牙不支持，暂时无法使用享屏" + BleSurpport);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("InitCastSdk:" + ex.ToString());

            }
        }

        /// <summary>
        /// Status callback from the SDK. The callback thread hands the JSON to the thread pool,
        /// which then blocks on Dispatcher.Invoke, so every case body below runs on the UI thread
        /// inside one try/catch. A return inside a case leaves only that dispatcher callback. Any
        /// exception is logged and ends the handling of that one message.
        /// </summary>
        private void Instance_EventCmdRefreshed(object sender, string jsonData)
        {
            Task.Run(() =>
            {
                Application.Current?.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        SDKMsgInfo newData = JsonConvert.DeserializeObject<SDKMsgInfo>(jsonData);

                        // msgid 34 and 49 are kept out of the trace, console, log and
                        // EventReviceCmd. Every other id is logged and forwarded as raw JSON
                        // before the switch runs.
                        if (newData.msgid != 34 && newData.msgid != 49)
                        {
                            Trace.WriteLine("---------revice--from---SDK:" + jsonData + " " + newData.msgidDetail);
                            Console.WriteLine("---------revice--from---SDK:" + jsonData + " " + newData.msgidDetail);
                            LogHelper.Info("---------revice--from---SDK:" + jsonData + " " + newData.msgidDetail);
                            EventReviceCmd?.Invoke(this, jsonData);
                        }

                        // Shared by several cases for the device looked up in MyDeciveList; it
                        // stays null unless the current case assigns it.
                        CmdRDeviceInfo model = null;
                        switch ((MSG_ID)newData.msgid)
                        {
                            // Forwarded on the UI thread as BeginPhoneCastEvent, which this class
                            // handles itself in Handle(BeginPhoneCastEvent).
                            case MSG_ID.Device_Init:
                                EventAggregatorExtensions.PublishOnUIThread(EventAggregator.Instance, new BeginPhoneCastEvent { jsonData = jsonData });
                                break;
                            case MSG_ID.Device_watcher:
                                break;
                            // The phone left the session; state 2 also raises a pairing-failed
                            // toast. Order matters here. All paireStatue values are reset to 0
                            // first, SelectItem then gets 5, and VisibilityCostingHandler finally
                            // replaces 5 with (int)MSG_ID.Device_Exit, because 5 is not the 1001
                            // value it keeps.
                            case MSG_ID.Device_Exit:
                                if (newData.state == 2)
                                {
                                    Instance.SetTostMsg("蓝牙配对失败", false, 3);
                                }
                                ReSetSocketStatu();
                                CloseWindowYes();
                                // Going from true to false also runs ReSetWifiConnect through the
                                // setter.
                                VisibilityWifiConnect = false;
                                EventReviceCmd?.Invoke(null, "---------来自SDK的消息---断开投屏:" + jsonData);

                                if (SelectItem != null)
                                {
                                    SelectItem.state = newData.state;
                                    SelectItem.paireStatue = 5;
                                }
                                VisibilityCostingHandler(false, MSG_ID.Device_Exit);
                                break;
                            case MSG_ID.Device_Lock:
                                //安卓锁屏后 就不能 触碰了
                                EventScreenLock?.Invoke(this, newData.state);
                                break;
                            case MSG_ID.Device_Brightness:
                                break;
                            // Waits one second off the UI thread, then re-notifies both audio
                            // check properties and re-enables the audio switch. Both branches do
                            // the same thing.
                            case MSG_ID.Device_AudioChange:
                                Task.Run(() =>
                                {
                                    Thread.Sleep(1000);
                                    if (newData.state == 1)
                                    {
                                        RaisePropertyChanged("IsPCAudioCheck");
                                        RaisePropertyChanged("IsAndroidAudioCheck");
                                    }
                                    else
                                    {
                                        RaisePropertyChanged("IsPCAudioCheck");
                                        RaisePropertyChanged("IsAndroidAudioCheck");
                                    }
                                    IsEnabledAudioChange = true;
                                });
                                break;
                            case MSG_ID.Device_Init_airplay:
                                break;
                            case MSG_ID.Device_Stop_watcher:
                                break;
                            // Incoming pairing request: reports L1010 with the current WLAN state,
                            // then L1001. The device must already be in MyDeciveList, matched by
                            // keyindex as a string. An unknown device gets only a toast, and
                            // SelectItem stays as it was.
                            case MSG_ID.Device_Pair:
                                LudpService.Instance.ActionL1010(VisibilityWifiConnect ? "2" : "1");
                                LudpService.Instance.ActionL1001("BT", "pair");
                                model = MyDeciveList.FirstOrDefault(m => m.keyindex == newData.keyindex.ToString());
                                if (model == null)
                                {
                                    LogHelper.Info("未知手机请求连接，请设备发现后重试");
                                    Instance.SetTostMsg("未知手机请求连接，请设备发现后重试", false, 3);
                                    return;
                                }
                                // 23 marks the request on the device, which becomes SelectItem and
                                // is shown as not connected.
                                model.paireStatue = 23;

                                SelectItem = model;
                                SelectItem.IsConnected = false;

                                break;
                            // Pairing done: the device is found by its old keyindex and given the
                            // new one. The new key is stamped so the offline timer keeps the
                            // device, and it is added to newKeyindexs, which MYdeviceListAdd
                            // checks so that a later advertisement under the new key adds no
                            // second entry. The old key's stamp stays until it ages out; by then
                            // no item carries that key, so only the stamp is dropped.
                            case MSG_ID.Device_Pair_OK:  //配对成功
                                LogHelper.Info("---------配对完成:" + jsonData);

                                model = MyDeciveList.FirstOrDefault(m => m.keyindex == newData.oldkeyindex.ToString());
                                if (model == null)
                                {
                                    return;
                                }
                                // Re-enables the offline removal that
                                // CommandSocketConnectionHandler suspends.
                                loopDevice = true;
                                model.keyindex = newData.newkeyindex.ToString();
                                model.paireStatue = 24;
                                dicLastReceiveAdvertisement[newData.newkeyindex.ToString()] = DateTime.Now;
                                newKeyindexs.Add(newData.newkeyindex.ToString());
                                break;
                            // Reports with SelectItem's pcAction ("1" when the PC started the
                            // connection). Then it marks the device 25 with a failure message and
                            // re-enables offline removal.
                            case MSG_ID.Device_Pair_ERROR:
                                LudpService.Instance.ActionL1011(SelectItem?.pcAction == true ? "1" : "2", "BT", "Device_Pair_ERROR----25");
                                model = MyDeciveList.FirstOrDefault(m => m.keyindex == newData.keyindex.ToString());
                                if (model == null)
                                {
                                    return;
                                }
                                loopDevice = true;
                                model.paireStatue = 25;
                                model.Msg = "连接/配对失败，请重试";
                                break;
                            // 26 here and 27 in Device_Connect are written to SelectItem only.
                            // Device_Refuse leaves the handler when no device is selected.
                            case MSG_ID.Device_Refuse:
                                if (SelectItem == null)
                                {
                                    return;
                                }
                                SelectItem.paireStatue = 26;
                                break;
                            case MSG_ID.Device_Connect:
                                if (SelectItem != null)
                                {
                                    SelectItem.paireStatue = 27;
                                }
                                break;
                            // Only state 0 is acted on, by clearing both HID flags; other states
                            // are only logged.
                            case MSG_ID.RequestHidCtrol:
                                LogHelper.Info(" 对方请求回控 state:1开,0关----" + jsonData);
                                if (newData.state == 0)
                                {
                                    VisibilityHidIsConnected = false;
                                    VisibilityHidIsConnecting = false;
                                }
                                break;
                            // HID control is up. The handler reports with the platform, clears the
                            // HID connecting flag, and closes the HID, BLE and general cost
                            // popups. It then sets hidRecord to 5, and a background task
                            // decrements it once per second down to 0.
                            case MSG_ID.Device_Hid_SUCCESSED:
                                LogHelper.Info("开启HID反控界面");
                                LudpService.Instance.ActionT1034(VisibilityIsIOS ? "ios" : "Android");
                                VisibilityHidIsConnected = true;
                                VisibilityHidIsConnecting = false;
                                CloseAllCostMsg();
                                hidRecord = 5;
                                Task.Run(() =>
                                {
                                    for (int i = 0; i < 5; i++)
                                    {
                                        Thread.Sleep(1000);
                                        hidRecord--;
                                    }
                                });
                                break;
                            case MSG_ID.Device_Hid_DISCONNECT:
                                LogHelper.Info("关闭HID反控界面");
                                VisibilityHidIsConnected = false;
                                VisibilityHidIsConnecting = false;
                                break;
                            case MSG_ID.Device_Hid_RECONNECT:
                                break;
                            // A2DP connected: the audio switch is enabled and both audio check
                            // bindings are read again.
                            case MSG_ID.Device_A2dp_SUCCESSED:
                                VisibilityA2dpIsConnected = true;
                                VisibilityA2dpIsConnecting = false;
                                IsEnabledAudioChange = true;
                                CloseCostA2dpMsg();
                                RaisePropertyChanged("IsPCAudioCheck");
                                RaisePropertyChanged("IsAndroidAudioCheck");
                                break;
                            case MSG_ID.Device_A2dp_DISCONNECT:
                                VisibilityA2dpIsConnected = false;
                                VisibilityA2dpIsConnecting = false;
                                break;
                            case MSG_ID.Phone_Call_State:
                                break;
                            // First video size of a cast, AirPlay or Android. SelectItem must be
                            // set. The main window is minimized, dialogs are closed, the start
                            // time is stamped and VisibilityIsIOS is derived from devicetype 1.
                            // The same JSON is deserialized again as DeviceScreenInfo for
                            // EventDeviceScreenInfoRefreshed. The CostHeadMsg card is shown only
                            // when ServiceJson.CostHeadIsExists() returns false.
                            case MSG_ID.Server_Airplay_Size:
                            case MSG_ID.Android_Video_Size:

                                if (SelectItem == null)
                                {
                                    return;
                                }
                                HideMainView();
                                CloseWindowYes();
                                SelectItem.starttime = DateTime.Now;
                                VisibilityIsIOS = SelectItem.devicetype == 1;
                                EventDeviceScreenInfoRefreshed?.Invoke(this, JsonConvert.DeserializeObject<DeviceScreenInfo>(jsonData));
                                if (!ServiceJson.CostHeadIsExists())
                                {
                                    CostHeadMsg costHeadMsg = new CostHeadMsg(costWindow);
                                    costHeadMsg.Show();
                                }
                                break;
                            // hasChecked limits the HID/BLE state check to the first decoder
                            // message after a WLAN connection; Wifi_CONNECT sets it back to false.
                            case MSG_ID.Android_Video_Decoder:
                                if (hasChecked == false)
                                {
                                    LogHelper.Info("安卓蓝牙和hid的状态");
                                    CommandShowCostHidMsgHandler(null);
                                    hasChecked = true;
                                }
                                EventAndroidDecoder?.Invoke(this, null);
                                break;
                            case MSG_ID.Server_Airplay_Decoder:
                                if (hasChecked == false)
                                {
                                    LogHelper.Info("苹果蓝牙和hid的状态");
                                    CommandShowCostHidMsgHandler(null);
                                    hasChecked = true;
                                }
                                EventAirplayDecoder?.Invoke(this, null);
                                break;
                            case MSG_ID.Server_Airplay_playStream:
                                break;
                            case MSG_ID.Server_Airplay_stopStream:
                                break;
                            case MSG_ID.Server_Airplay_playReCall:
                                break;
                            // An AirPlay disconnect leaves casting, writing this msgid into
                            // SelectItem's paireStatue unless that is 1001, and closes the
                            // dialogs.
                            case MSG_ID.Server_Airplay_diconnect:
                                VisibilityCostingHandler(false, (MSG_ID)newData.msgid);
                                CloseWindowYes();
                                break;

                            case MSG_ID.Server_Airplay_connect:
                                break;
                            case MSG_ID.Server_Airplay_Lock:
                                break;
                            case MSG_ID.Server_Airplay_UnLock:
                                break;
                            // Not handled inline. It is queued to stateChannel so that the reader
                            // task applies Bluetooth/WLAN states one at a time in write order.
                            case MSG_ID.Device_BluetoothWifi_State:
                                stateChannel.Writer.TryWrite(jsonData);
                                break;
                            // A non-empty list replaces PairDeciveList with copies holding only
                            // name and keyindex. A null or empty list closes the pair window
                            // instead.
                            case MSG_ID.Device_Bluetooth_list:
                                if (newData.list != null && newData.list.Length > 0)
                                {
                                    PairDeciveList.Clear();
                                    foreach (CmdRDeviceInfo item in newData.list)
                                    {
                                        PairDeciveList.Add(new PairDeviceInfo() { keyindex = item.keyindex, name = item.name });
                                    }
                                }
                                else
                                {
                                    ClosePairWindows();
                                }
                                break;
                            // Asks the user to remove the named device from the system Bluetooth
                            // list; an unknown keyindex is ignored.
                            case MSG_ID.Bluetooth_Remove_error:
                                model = MyDeciveList.FirstOrDefault(m => m.keyindex == newData.keyindex.ToString());
                                if (model == null)
                                {
                                    return;
                                }
                                Instance.SetTostMsg(@$"请从系统删除设备名称是{model.name}的蓝牙", false, 3);
                                break;
                            case MSG_ID.Device_FileTransfer:
                                break;
                            // CheckBleAndDriverState makes blocking SDK calls, so it runs on the
                            // thread pool, and only the SelectItem and casting updates go back to
                            // the dispatcher. VisibilityCostingHandler(true, Device_Connect) then
                            // writes that msgid into SelectItem.paireStatue over the 27 set just
                            // before. The log lines below run without waiting for the task.
                            case MSG_ID.Device_Mirror_Start:
                                Task.Run(()=> {
                                    CheckBleAndDriverState();
                                    Application.Current?.Dispatcher.Invoke(() =>
                                    {
                                        LogHelper.Info("---------PC确定投屏:" + jsonData);
                                        EventReviceCmd?.Invoke(null, "---------PC确定投屏:" + jsonData);

                                        SelectItem.paireStatue = 27;
                                        VisibilityCostingHandler(true, MSG_ID.Device_Connect);
                                    });
                                });

                                LogHelper.Info("model:" + JsonConvert.SerializeObject(model));
                                LogHelper.Info("Device_Connect:" + jsonData);
                                break;
                            case MSG_ID.Device_FileTransfe_Start:
                                break;
                            // Published and handled in Handle(Bluetooth_Mac_Event), which sets up
                            // file transfer and the QR code.
                            case MSG_ID.Bluetooth_Mac:
                                EventAggregatorExtensions.Publish(EventAggregator.Instance, new Bluetooth_Mac_Event { newData = newData });
                                break;

                            // Copies the phone's IP and both ports onto SelectItem, which must be
                            // set. IsShareAction is consumed here: a true value is reset and
                            // paireStatue is left alone; otherwise paireStatue becomes 52.
                            case MSG_ID.Device_Port:
                                SelectItem.phoneip = newData.phoneip;
                                SelectItem.commport = newData.commport;
                                SelectItem.dataport = newData.dataport;
                                if (SelectItem.IsShareAction)
                                {
                                    SelectItem.IsShareAction = false;
                                }
                                else
                                {
                                    SelectItem.paireStatue = 52;
                                }

                                EventSdkDevicePort?.Invoke(this, newData);
                                break;
                            // Disconnect confirmed. Clearing VisibilityWifiConnect ends the
                            // protection TimerLoopDevice gives the connected device, and that
                            // device's stamp may already be gone. Stamping it now gives it a full
                            // heartbeat period before it can be removed.
                            case MSG_ID.Disconnect_Ok:
                                ReSetSocketStatu();
                                CloseWindowYes();

                                VisibilityWifiConnect = false;
                                VisibilityCostingHandler(false, MSG_ID.Disconnect_Ok);

                                if (SelectItem != null)
                                {
                                    dicLastReceiveAdvertisement[SelectItem.keyindex] = DateTime.Now;
                                }

                                break;
                            // The phone connected over WLAN, and loopDevice goes true at once. The
                            // rest runs on the thread pool so that L1002 can be reported before
                            // the UI work is queued to the dispatcher.
                            case MSG_ID.Wifi_CONNECT:
                                loopDevice = true;
                                Task.Run(() =>
                                {
                                    if (SelectItem != null)
                                    {
                                        LudpService.Instance.ActionL1002(SelectItem.pcAction ? "1" : "2");
                                    }
                                    Application.Current?.Dispatcher.Invoke(() =>
                                    {
                                        model = MyDeciveList.FirstOrDefault(m => m.keyindex == newData.keyindex.ToString());


                                        // connect_method 0 accepts only a device already in the
                                        // list; an unknown one is refused with SdkAcceptConnect(0,
                                        // "") and a toast. Any other method builds a list entry
                                        // from this message when none exists and puts it first.
                                        if (newData.connect_method == 0)
                                        {
                                            if (model == null)
                                            {
                                                LogHelper.Info("未知手机请求连接，请设备发现后重试");
                                                Instance.SetTostMsg("未知手机请求连接，请设备发现后重试", false, 3);
                                                FreelinkService.Instance.SdkAcceptConnect(0, "");
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            if (model == null)
                                            {
                                                model = new CmdRDeviceInfo();
                                                model.jsonData = jsonData;
                                                model.name = newData.dev_name;
                                                model.keyindex = newData.keyindex.ToString();
                                                model.devicetype = newData.dev_type;
                                                MyDeciveList.Insert(0, model);
                                            }
                                        }
                                        // Accepts with the stored advertisement JSON, or with this
                                        // Wifi_CONNECT JSON for an entry built just above.
                                        FreelinkService.Instance.SdkAcceptConnect(1, model.jsonData);

                                        // All devices go to paireStatue 0 before the selected one
                                        // is set to 55.
                                        ReSetSocketStatu();
                                        model.paireStatue = 55;
                                        SelectItem = model;
                                        SelectItem.phoneip = newData.phoneip;
                                        SelectItem.commport = newData.commport;
                                        SelectItem.dataport = newData.dataport;
                                        // Setting true resets TaskModel when the flag was false.
                                        VisibilityWifiConnect = true;

                                        // Only SelectItem ends up connected; every other item's
                                        // connecting and connected flags are cleared.
                                        foreach (CmdRDeviceInfo item in MyDeciveList)
                                        {
                                            item.IsConnecting = false;
                                            item.IsConnected = false;
                                        }
                                        if (!SelectItem.IsConnected)
                                            SelectItem.IsConnected = true;
                                        //连接成功，显示到第一个
                                        MyDeciveList.Remove(SelectItem);
                                        // Remove followed by Insert moves the device to the top.
                                        // With a one-item list, the Remove briefly empties it, so
                                        // MyDeciveList_CollectionChanged reports "3" and turns
                                        // searching on, starting a countdown, before this Insert
                                        // turns it off again.
                                        MyDeciveList.Insert(0, SelectItem);
                                        // Saves the connected device through ServiceJson.
                                        // MYdeviceListAdd and CommandSocketConnectionCloseHandler
                                        // compare against ServiceJson.GetDeviceKeyIndex().
                                        ServiceJson.UpdateDevice(SelectItem);

                                        #region 在连接成功后投送文件
                                        // Files from SetMouseRight wait here until a connection
                                        // exists; they are sent once and then cleared.
                                        if (MouseRightFileCount > 0)
                                        {
                                            Instance.SendFileCmd(Instance.SelectItem, MouseRightFiles);
                                            MouseRightFiles = null;
                                            MouseRightFileCount = 0;
                                            VisibilityMouseRightFile = false;
                                        }
                                        #endregion

                                        CloseWindowYes();
                                        // Lets the first decoder message of this connection run
                                        // the HID/BLE check again.
                                        hasChecked = false;
                                    });
                                });
                                break;
                            // Mirroring stopped: the dialogs and both the HID and A2DP cards are
                            // closed, then casting ends with this msgid.
                            case MSG_ID.Diconnect_mirror:
                                CloseWindowYes();
                                CloseCostHidMsg();
                                CloseCostA2dpMsg();
                                VisibilityCostingHandler(false, MSG_ID.Diconnect_mirror);
                                break;
                            // The pair-list window is queued to the dispatcher, which is busy with
                            // this message, so it opens after this case returns. The list request
                            // goes out first, and its answer arrives as Device_Bluetooth_list.
                            case MSG_ID.Show_PairDevice:
                                Task.Run(() =>
                                {
                                    Application.Current?.Dispatcher.Invoke(() =>
                                    {
                                        windowDialogPairList = new WindowDialogPairList();
                                        windowDialogPairList.ShowShadeDialog();
                                    });
                                });
                                FreelinkService.Instance.SdkGetBluetoothDeviceList();
                                break;
                            // Pair result for one device. List items with the old keyindex take
                            // the new one. State 0 shows the pair message, and other states close
                            // the pair window.
                            case MSG_ID.PairDevice_Check:
                                foreach (var item in MyDeciveList)
                                {
                                    if (item.keyindex == newData.keyindex.ToString())
                                    {
                                        item.keyindex = newData.newkeyindex.ToString();
                                    }
                                }
                                if (newData.state == 0)
                                {
                                    VisibilityPairMsg = true;
                                }
                                else
                                {
                                    ClosePairWindows();
                                }
                                // state 100 is what CommandPairTestHandler sets while one attempt
                                // is pending, and it blocks further attempts. When the new key
                                // matches no pair entry, any entry left at 100 is reset to 0 so
                                // another attempt can start. Otherwise the matched entry takes the
                                // reported state.
                                var pairDevice = PairDeciveList.ToList().Find(m => m.keyindex == newData.newkeyindex.ToString());
                                if (pairDevice == null)
                                {
                                    foreach (var item in PairDeciveList)
                                    {
                                        if (item.state == 100)
                                        {
                                            item.state = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    pairDevice.state = newData.state;
                                }

                                break;
                            case MSG_ID.A2dpSnk_loss:
                                ShowWindowYes("您的电脑蓝牙音频连接异常，可前往系统蓝牙删除配对后重试", "我知道了", null);
                                break;
                            case MSG_ID.ClientVersionCheck:
                                ShowWindowYes("您的手机端享屏版本较低请更新后使用", "我知道了", null);
                                break;
                            // Reconnect success: 253 and EventSocketActiveOk with the retry count,
                            // both on a later dispatcher turn.
                            case MSG_ID.Socket_Active_OK:
                                if (SelectItem != null)
                                {
                                    Task.Run(() =>
                                    {
                                        Application.Current?.Dispatcher.Invoke(() =>
                                        {
                                            SelectItem.paireStatue = 253;
                                            EventSocketActiveOk?.Invoke(this, newData.count);
                                        });
                                    });
                                }
                                break;
                            // A reconnect attempt failed. The first attempt (count 1) is reported
                            // once. Each attempt sets 254 and raises EventSocketActiveError when a
                            // device is selected.
                            case MSG_ID.Socket_Active_Error:
                                if (SelectItem != null)
                                {
                                    if (newData.count == 1)
                                    {
                                        LudpService.Instance.ActionT1016(!VisibilityCosting ? "1" : "2", "1");
                                    }

                                    Task.Run(() =>
                                    {
                                        Application.Current?.Dispatcher.Invoke(() =>
                                        {
                                            SelectItem.paireStatue = 254;
                                            EventSocketActiveError?.Invoke(this, newData.count);
                                        });
                                    });
                                }


                                // At count 30, every device's paireStatue returns to 0.
                                if (newData.count == constSearchDevice)
                                {
                                    foreach (CmdRDeviceInfo item in MyDeciveList)
                                    {
                                        item.paireStatue = 0;
                                    }
                                }
                                // The remaining seconds are shown as 31 - count: count 1 shows
                                // 30s, count 30 shows 1s. This toast is raised even when no device
                                // is selected.
                                Instance.SetTostMsg("重连中，请稍后...(" + (31 - newData.count) + "s)", false, 3);
                                break;
                            // Socket lost: the report is sent only while casting, so its first
                            // argument is always "2". The main window is restored if minimized,
                            // and then WLAN and casting end.
                            case MSG_ID.Socket_Disconnect:
                                if (VisibilityCosting)
                                {
                                    LudpService.Instance.ActionT1016(!VisibilityCosting ? "1" : "2", "2");
                                }

                                //当主界面最小化到托盘时，弹出框不会自动激活到前台，需要手动恢复
                                if (ServiceSystem.MainView.WindowState == WindowState.Minimized)
                                {
                                    ServiceSystem.MainView.Activate();
                                }

                                // Ends the WLAN state, running ReSetWifiConnect when it was true,
                                // and leaves casting.
                                VisibilityWifiConnect = false;
                                VisibilityCostingHandler(false, MSG_ID.Socket_Disconnect);

                                break;
                            // Phone-initiated connect; an unknown keyindex is logged and ignored.
                            // Otherwise the steps match CommandSocketConnectionHandler (all items
                            // 1007, the selected item 1003 and connecting), except that pcAction
                            // is not set and no dialog is shown.
                            case MSG_ID.Start_mirror:
                                model = MyDeciveList.FirstOrDefault(m => m.keyindex == newData.keyindex.ToString());
                                if (model == null)
                                {
                                    LogHelper.Info("未知手机请求连接,消息：" + JsonConvert.SerializeObject(newData));
                                    return;
                                }
                                //重置PC_Action 等待被连接 开始 ；影响：在主动配对失败之后设备又发起配对成功响应时的状态不一致问题
                                foreach (var item in MyDeciveList)
                                {
                                    item.paireStatue = 1007;

                                }
                                SelectItem = model;
                                // Removing before adding keeps exactly one subscription of this
                                // handler on the device, even when the same device is selected
                                // again.
                                SelectItem.EventDisconnecTimeOut -= SelectItem_EventDisconnecTimeOut;
                                SelectItem.EventDisconnecTimeOut += SelectItem_EventDisconnecTimeOut;
                                SelectItem.IsConnected = false;
                                SelectItem.IsConnecting = true;
                                SelectItem.paireStatue = 1003;
                                LudpService.Instance.ActionL1001("WLAN", "connect");
                                LudpService.Instance.ActionL1001(SelectItem.pcAction ? "1" : "2");
                                LudpService.Instance.ActionL1009();
                                break;
                            // Published and handled by Handle(DeviceWifiDirectorState_Event).
                            case MSG_ID.Device_WifiDirector_State:
                                EventAggregatorExtensions.Publish(EventAggregator.Instance, new DeviceWifiDirectorState_Event { newData = newData });
                                break;
                            // Only state -1 is shown, as a toast.
                            case MSG_ID.Device_BluetoothAdvertising_State:
                                if (newData.state == -1)
                                {
                                    Instance.SetTostMsg("蓝牙广播失败", false, 3);
                                }
                                break;
                            case MSG_ID.Stop_Advertise:
                                break;
                            // Any negative GAP state raises the channel-busy toast.
                            case MSG_ID.Device_BluetoothGap_State:
                                if (newData.state < 0)
                                {
                                    Instance.SetTostMsg("其他应用占用蓝牙通道", false, 3);
                                }

                                break;

                            default:
                                break;
                        }

                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("EventDeviceStatus:" + ex.ToString());
                        LogHelper.Error("callbackResponseMsgHandler:" + ex.ToString());

                    }
                });
            });

        }

        /// <summary>
        /// IsPaire is an auto-property and both icon paths are computed. Their bindings refresh
        /// only when these names are raised by hand after BluetoothOpen or IsPaire change.
        /// </summary>
        private void RefreshBLEState()
        {
            RaisePropertyChanged("IsPaire");
            RaisePropertyChanged("CostBleNormalIcon");
            RaisePropertyChanged("CostBleMouseOverIcon");
        }

        /// <summary>
        /// Advertisement callback. Unlike the status path, it calls Dispatcher.Invoke directly, so
        /// the SDK thread waits for the list update.
        /// </summary>
        private void Instance_EventDeviceRefreshed(object sender, string jsonData)
        {
            Application.Current?.Dispatcher.Invoke(() =>
            {
                try
                {
                    EventReviceDevice?.Invoke(this, jsonData);
                    CmdRDeviceInfo newModel = JsonConvert.DeserializeObject<CmdRDeviceInfo>(jsonData);
                    // Stamped before any list check, so devices that MYdeviceListAdd refuses, such
                    // as keys in newKeyindexs, still get a stamp for TimerLoopDevice to age out. A
                    // null deserialization result throws here and is logged by the catch.
                    dicLastReceiveAdvertisement[newModel.keyindex] = DateTime.Now;

                    CmdRDeviceInfo myModel = MyDeciveList.FirstOrDefault(m => m.keyindex == newModel.keyindex);
                    // A known device takes the new name and JSON. That JSON is what later connect,
                    // mirror and accept calls pass to the SDK.
                    if (myModel != null)
                    {
                        myModel.name = newModel.name;
                        myModel.jsonData = jsonData;
                    }
                    else
                    {
                        Console.WriteLine("-----------------添加新设备-可行列表json:" + jsonData);
                        LogHelper.Info("-----------------添加新设备json:" + jsonData);
                        newModel.jsonData = jsonData;
                        MYdeviceListAdd(newModel);
                        foreach (var item in MyDeciveList)
                        {
                            LogHelper.Info("---------------可行列表-设备ID" + item.keyindex + "设备名称" + item.name);
                            Console.WriteLine("--------------可行列表--设备ID" + item.keyindex + "设备名称" + item.name);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("---------------设备列表失败：" + ex.ToString());
                }
            });
        }

        /// <summary>
        /// 定时检查，超过心跳时间没接收到广播的设备从设备列表移除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerLoopDevice(object sender, ElapsedEventArgs e)
        {
            // Offline sweep on each 2-second tick. While loopDevice is false, every stamp is moved
            // to now, so nothing ages during a connection attempt and each device gets a full
            // heartbeat afterwards. Otherwise the timer is stopped so that ticks do not overlap,
            // stale keys are collected, and they leave the dictionary, newKeyindexs and
            // MyDeciveList. The finally block starts the timer again.
            try
            {
                if (!loopDevice)
                {
                    // ConcurrentDictionary allows writes during enumeration, so updating values
                    // inside this loop does not throw.
                    foreach (var item in dicLastReceiveAdvertisement)
                    {
                        dicLastReceiveAdvertisement[item.Key] = DateTime.Now;
                    }
                    return;
                }
                LogHelper.Info("TimerLoopDevice:------------------");
                tmCheckOfflineDevice.Stop();
                var now = DateTime.Now;
                Dictionary<string, string> dicNeedRemove = new Dictionary<string, string>();
                foreach (var item in dicLastReceiveAdvertisement)
                {
                    // Example with a heartbeat of 10 s: a stamp 12 s old is collected and one 8 s
                    // old is kept. Math.Abs also measures stamps that lie ahead of now by their
                    // distance.
                    if (Math.Abs((now - item.Value).TotalSeconds) > AppConfigHelper.DeviceHeartbeat)
                    {
                        dicNeedRemove[item.Key] = item.Key;
                    }
                }
                foreach (var item in dicNeedRemove.Keys)
                {
                    dicLastReceiveAdvertisement.TryRemove(item, out _);

                    var keyindex = newKeyindexs.FirstOrDefault(m => m == item);
                    if (keyindex != null)
                    {
                        newKeyindexs.Remove(keyindex);
                    }

                    CmdRDeviceInfo myModel = MyDeciveList.FirstOrDefault(m => m.keyindex == item);
                    if (myModel != null)
                    {
                        // The connected device stays in the list while VisibilityWifiConnect is
                        // true. Its stamp was already removed above, though, so it is checked
                        // again only after it is stamped anew, for example by an advertisement or
                        // by Disconnect_Ok.
                        if (SelectItem != null && SelectItem.keyindex == myModel.keyindex && VisibilityWifiConnect)
                        {
                            continue;
                        }
                        // MyDeciveList is bound to the UI, so the removal is marshalled to the
                        // dispatcher.
                        Application.Current?.Dispatcher.Invoke(() =>
                        {
                            LogHelper.Info("-------------------------------------------remove--device-------" + JsonConvert.SerializeObject(myModel));
                            MyDeciveList.Remove(myModel);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("TimerLoopDevice:" + ex.ToString());
            }
            finally
            {
                // Runs after an exception and after the early return as well.
                tmCheckOfflineDevice.Start();
            }
        }

        #region 可用列表
        /// <summary>
        /// 设备可用列表
        /// </summary>
        public ObservableCollection<CmdRDeviceInfo> MyDeciveList { get; set; } = new ObservableCollection<CmdRDeviceInfo>();
        /// <summary>
        /// 配对设备列表
        /// </summary>
        public ObservableCollection<PairDeviceInfo> PairDeciveList { get; set; } = new ObservableCollection<PairDeviceInfo>();
        /// <summary>
        /// Maps keyindex to the last time the device was seen. It is written on the UI thread and
        /// swept on the timer thread.
        /// </summary>
        private ConcurrentDictionary<string, DateTime> dicLastReceiveAdvertisement = new ConcurrentDictionary<string, DateTime>();

        /// <summary>
        /// 安卓报文的 keyindex
        /// </summary>
        public ObservableCollection<string> newKeyindexs { get; set; } = new ObservableCollection<string>();
        /// <summary>
        /// 2000 ms interval with the default auto-reset; Elapsed is attached in InitCastSdk.
        /// </summary>
        private Timer tmCheckOfflineDevice = new Timer(2000);
        /// <summary>
        /// Adds an advertised device unless its keyindex is in newKeyindexs or already in the list.
        /// Within this class, only this method locks MyDeciveList.
        /// </summary>
        void MYdeviceListAdd(CmdRDeviceInfo newModel)
        {
            lock (MyDeciveList)
            {
                var mNewKeyindexs = newKeyindexs.Where(m => m == newModel.keyindex);
                if (mNewKeyindexs.Count() > 0)
                {
                    return;
                }
                if (MyDeciveList.Where(m => m.keyindex == newModel.keyindex).Count() > 0)
                {
                    return;
                }

                LogHelper.Info("----------------------------------------------add--device-------" + JsonConvert.SerializeObject(newModel));

                string keyindex = ServiceJson.GetDeviceKeyIndex();
                // While a PC connection is pending (SelectItem at 1003), a newcomer gets 1007,
                // like the other items the connect handlers reset.
                if (SelectItem != null && SelectItem.paireStatue == 1003)
                {
                    newModel.paireStatue = 1007;
                }

                // The device saved through ServiceJson is marked connected and put first; others
                // are appended.
                if (keyindex != null && newModel.keyindex == keyindex)
                {
                    newModel.IsConnected = true;
                    MyDeciveList.Insert(0, newModel);
                }
                else
                {
                    MyDeciveList.Add(newModel);
                }
            }
        }

        /// <summary>
        /// Empty list: reports "3", turns searching on (which starts the 30-tick countdown if it
        /// was off) and hides the list and no-device views. Non-empty: shows the list and turns
        /// searching off.
        /// </summary>
        private void MyDeciveList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (MyDeciveList.Count == 0)
            {
                LudpService.Instance.ActionL1000("3");
                VisibilitySearch = true;
                VisibilityMyDeciveList = false;
                VisibilityNoDevice = false;
            }
            else
            {
                VisibilityMyDeciveList = true;
                VisibilitySearch = false;
                VisibilityNoDevice = false;
            }
        }

        #endregion

        #region 发送文件

        /// <summary>
        /// Reports, restores the main window if it is minimized, and then sends.
        /// </summary>
        public void SendFileCmd(CmdRDeviceInfo cmdRDeviceInfo, string[] filePaths)
        {
            LudpService.Instance.ActionC1001();
            ShowMainView();
            SendFile(cmdRDeviceInfo, filePaths);
        }

        /// <summary>
        /// Returns quietly for a null device. Otherwise it builds XTDevice from the device's phone
        /// IP and ports; Convert.ToInt32 throws for a port value it cannot convert. The paths are
        /// passed on as given.
        /// </summary>
        public void SendFile(CmdRDeviceInfo cmdRDeviceInfo, string[] filePaths)
        {
            if (cmdRDeviceInfo == null)
            {
                LogHelper.Info("发送文件前配置为空");
                return;
            }
            string config = JsonHelper.JsonSerializerObject(cmdRDeviceInfo);
            LogHelper.Info("发送文件前配置：" + config);

            XTDevice device = new XTDevice();
            device.ip = cmdRDeviceInfo.phoneip;
            device.commport = Convert.ToInt32(cmdRDeviceInfo.commport);
            device.dataport = Convert.ToInt32(cmdRDeviceInfo.dataport);
            device.deviceType = cmdRDeviceInfo.devicetype;
            FileTransferViewModel.Instance.TransferFileHandler(device, filePaths.ToList());
        }

        #endregion

        #region 界面
        private UIElement _currentSubView = null;
        /// <summary>
        /// Runs Poll; the constructor starts it.
        /// </summary>
        private Thread threadSS0000;
        private ManualResetEvent mManualResetEvent = new ManualResetEvent(false);
        /// <summary>
        /// Loop flag for Poll; Exit and SystemExit clear it.
        /// </summary>
        private bool isLoopthreadSS0000 = true;

        /// <summary>
        /// The sub page shown over the main view; Handle(CloseSubViewEventHandle) sets it to null.
        /// </summary>
        public UIElement CurrentSubView
        {
            get
            {
                return _currentSubView;
            }

            set
            {
                _currentSubView = value;
                RaisePropertyChanged("CurrentSubView");
            }
        }

        public string HeadPortrait1Path
        {
            get
            {
                return m_HeadPortrait1Path;
            }

            set
            {
                m_HeadPortrait1Path = value;
                RaisePropertyChanged("HeadPortrait1Path");
            }
        }

        /// <summary>
        /// Read from LoginService on every access.
        /// </summary>
        private bool _isLogin => LoginService.Instance.IsLogin;

        #endregion

        #region 命令

        public ValvaTo.ViewModel.Command CommandUserCenter { get; set; }

        public ValvaTo.ViewModel.Command CommandMember { get; set; }

        public ValvaTo.ViewModel.Command CommandSettings { get; set; }

        public ValvaTo.ViewModel.Command CommandMin { get; set; }

        public ValvaTo.ViewModel.Command CommandClose { get; set; }

        public ValvaTo.ViewModel.Command CommandOpenWLAN { get; set; }

        public ValvaTo.ViewModel.Command CommandOpenBLE { get; set; }

        public ValvaTo.ViewModel.Command CommandSendBorder { get; set; }

        public ValvaTo.ViewModel.Command CommandTransferFile { get; set; }

        public ValvaTo.ViewModel.Command CommandSocketConnection { get; set; }

        public ValvaTo.ViewModel.Command CommandSocketConnectionClose { get; set; }


        public ValvaTo.ViewModel.Command CommandStartMirror { get; set; }

        public ValvaTo.ViewModel.Command CommandDisconnetMirror { get; set; }

        public ValvaTo.ViewModel.Command CommandBack { get; set; }

        public ValvaTo.ViewModel.Command CommandHome { get; set; }

        public ValvaTo.ViewModel.Command CommandTask { get; set; }
        public ValvaTo.ViewModel.Command CommandMinCostWindow { get; set; }

        public ValvaTo.ViewModel.Command CommandDisconnetDevice { get; set; }

        public ValvaTo.ViewModel.Command CommandOpenFilePath { get; set; }

        public ValvaTo.ViewModel.Command CommandOpenFilePath1 { get; set; }

        public ValvaTo.ViewModel.Command CommandCancelTansfer { get; set; }

        public ValvaTo.ViewModel.Command CommandColseTransfer { get; set; }

        public ValvaTo.ViewModel.Command CommandCloseAdxSPLAS { get; set; }
        public ValvaTo.ViewModel.Command CommandCloseAdx { get; set; }

        public ValvaTo.ViewModel.Command CommandAdxSPLASLink { get; set; }

        public ValvaTo.ViewModel.Command CommandAdxNATIVELink { get; set; }

        public ValvaTo.ViewModel.Command CommandReStartWacther { get; set; }

        public ValvaTo.ViewModel.Command CommandPairTest { get; set; }
        public ValvaTo.ViewModel.Command CommandCancelMouseRightFile { get; set; }
        public ValvaTo.ViewModel.Command CommandTryHid { get; set; }
        public ValvaTo.ViewModel.Command CommandTryA2dp { get; set; }
        public ValvaTo.ViewModel.Command CommandShowCostHidMsg { get; set; }
        public ValvaTo.ViewModel.Command CommandShowCostA2dpMsg { get; set; }
        public ValvaTo.ViewModel.Command CommandShowDialogOOBEQC { get; set; }
        #endregion

        #region 投屏事件

        /// <summary>
        /// 显示设置子页面
        /// </summary>
        /// <param name="eventArgsSetItem"></param>
        public void ShowSetPage(EventArgsSetItem eventArgsSetItem)
        {
            CurrentSubView = eventArgsSetItem.UC;
        }

        #endregion

        #region 命令

        /// <summary>
        /// 进入账号登录界面
        /// </summary>
        /// <param name="obj"></param>
        public async void CommandUserCenterHandler(object obj)
        {
            // Not logged in: waits for the login flow, stores the result in SettingsPageViewModel
            // and raises the avatar again; the user center does not open in that case. Logged in:
            // opens the user center.
            if (!_isLogin)
            {
                var account = await LoginService.Instance.Login();
                SettingsPageViewModel.Instance.AccountDto = account;
                RaisePropertyChanged("HeadPortrait1Path");
                return;
            }
            LoginService.Instance.OpenUserCenter();
        }

        /// <summary>
        /// 进入会员界面
        /// </summary>
        /// <param name="obj"></param>
        public void CommandMemberHandler(object obj)
        {
            // Creates a new MemberView on each call, after Setup.
            MemberViewModel.Instance.Setup();
            this.CurrentSubView = new MemberView();
        }
        /// <summary>
        /// 进入设置界面
        /// </summary>
        /// <param name="obj"></param>
        public void CommandSettingsHandler(object obj)
        {
            // Member verification and the avatar refresh run on the thread pool; the settings page
            // is shown at once without waiting for them.
            Task.Run(() =>
            {
                LudpService.Instance.ActionM1002();
                var member = LoginService.Instance.VerifyMember();
                RaisePropertyChanged("HeadPortrait1Path");
                LudpService.Instance.ActionS1000();
            });
            CurrentSubView = new SettingsPage();
        }
        /// <summary>
        /// 窗口最小化
        /// </summary>
        /// <param name="obj"></param>
        private void CommandMinHandler(object obj)
        {
            LudpService.Instance.ActionM1003();
            ServiceSystem.MainView.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="obj"></param>
        private void CommandCloseHandler(object obj)
        {
            // Close does not exit the application; it minimizes the main window and removes it
            // from the taskbar.
            LudpService.Instance.ActionM1004();
            ServiceSystem.MainView.WindowState = System.Windows.WindowState.Minimized;
            ServiceSystem.MainView.ShowInTaskbar = false;
        }

        /// <summary>
        /// 让设备连接WLAN
        /// </summary>
        /// <param name="obj"></param>
        private void CommandOpenWLANHanler(object obj)
        {
            LudpService.Instance.ActionL1003("WLAN");

            // SdkOpenWifi(1) runs off the UI thread, and the prompt is hidden without checking a
            // result. A later state message with wifiState 0 shows it again.
            Task.Run(() =>
            {
                FreelinkService.Instance.SdkOpenWifi(1);
                VisibilityOpenWLAN = false;
            });
        }

        private async void CommandOpenBLEHandler(object obj)
        {
            LudpService.Instance.ActionL1003("BT");
            // The prompt mirrors the result, and the result is published as
            // OpenBluetoothEventArgs. This is async void, so an exception from OpenBluetooth is
            // not caught here.
            if (await FreelinkService.Instance.OpenBluetooth())
            {
                VisibilityOpenBLE = false;
                EventAggregatorExtensions.Publish(EventAggregator.Instance, new OpenBluetoothEventArgs { Success = true }, "OpenBluetoothEventArgs");
            }
            else
            {
                VisibilityOpenBLE = true;
                EventAggregatorExtensions.Publish(EventAggregator.Instance, new OpenBluetoothEventArgs { Success = false }, "OpenBluetoothEventArgs");
            }
        }

        private void CommandSendBorderHanler(object obj)
        {
            VisibilityTransFileBorder = !VisibilityTransFileBorder;
        }

        /// <summary>
        ///发送文件按钮， 选择文件
        /// </summary>
        /// <param name="type"></param>
        [STAThread]
        private void CommandTransferFileHandler(object type)
        {
            // type.ToString() throws for a null parameter, and the catch logs it. A visible
            // transfer panel blocks a new selection.
            try
            {
                LudpService.Instance.ActionC1000(type.ToString(), !Instance.VisibilityCosting ? "1" : "2");
                //判断是否有文件正在传输
                if (Instance.TaskModel.IsVisible)
                {
                    Instance.TransFileTost();
                    return;
                }

                Execute();
            }
            catch (Exception ex)
            {
                LogHelper.Error("文件传输失败:" + ex.ToString());
                return;
            }
        }
        [STAThread]
        private void Execute()
        {
            // OpenFileDialog needs an STA thread, so the dialog runs on a new thread whose
            // apartment is set to STA before Start. This method returns before the user picks
            // files.
            try
            {
                Thread newWindowThread = new Thread(new ThreadStart(() =>
                {
                    Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                    //设置支持多文件选择
                    openFileDialog.Multiselect = true;
                    Nullable<bool> dialogResolut = openFileDialog.ShowDialog();
                    // Cancel ends the thread. A selection that GetFileList reduces to nothing also
                    // sends nothing.
                    if (dialogResolut == false)
                        return;
                    //获取用户选择的文件
                    string[] filePaths = openFileDialog.FileNames;

                    if (filePaths.Length < 1)
                        return;

                    long totalFileSize = 0;
                    List<string> filesPath = FilePropertyHelper.GetFileList(filePaths.ToList(), ref totalFileSize);
                    if (filesPath == null || filesPath.Count == 0)
                    {
                        return;
                    }
                    LudpService.Instance.ActionC1000("1", !Instance.VisibilityCosting ? "1" : "2");
                    // SelectItem is read when the user confirms the dialog, not when the command
                    // ran.
                    Instance.SendFileCmd(Instance.SelectItem, filePaths);

                }));

                // 设置线程的单元状态为STA（Single Thread Apartment）
                newWindowThread.SetApartmentState(ApartmentState.STA);

                // 开始执行线程
                newWindowThread.Start();
            }
            catch (Exception ex)
            {
                LogHelper.Error("文件传输失败:" + ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Needs costWindow from InitCastSdk.
        /// </summary>
        private void CommandBackHandler(object obj)
        {
            LudpService.Instance.ActionT1011(Instance.VisibilityIsIOS ? "ios" : "Android");
            FreelinkService.Instance.SdkOnBack();
            costWindow.WindowHorizontalMaxHome();
        }
        private void CommandHomeHandler(object obj)
        {
            LudpService.Instance.ActionT1012(Instance.VisibilityIsIOS ? "ios" : "Android");
            FreelinkService.Instance.SdkOnHome();
            costWindow.WindowHorizontalMaxHome();
        }

        private void CommandTaskHandler(object obj)
        {
            LudpService.Instance.ActionT1013(Instance.VisibilityIsIOS ? "ios" : "Android");
            FreelinkService.Instance.SdkAndroidMultiTask();
        }

        /// <summary>
        /// 检查是否文件传输中
        /// </summary>
        /// <returns></returns>
        private bool CheckIsShareFileTransfer()
        {
            // True when any listed device has a task model whose CurrentState converts to an
            // integer below 7; states 3 and 9 give true. The loop does not stop at the first hit.
            bool isTransferring = false;
            if (MyDeciveList != null && MyDeciveList.Any())
            {
                foreach (var item in MyDeciveList)
                {
                    if (item.taskmodel != null
                        && Convert.ToInt32(item.taskmodel.CurrentState) < 7)
                    {
                        isTransferring = true;
                    }
                }
            }
            return isTransferring;
        }

        /// <summary>
        /// PC-initiated connect. The shared 800 ms debounce in CanExecute can drop the click.
        /// </summary>
        private void CommandSocketConnectionHandler(object obj)
        {
            if (!CanExecute())
                return;
            // Freezes offline removal, with TimerLoopDevice refreshing every stamp instead. A pair
            // result, pair error, WLAN connect or the connect timeout sets it true again.
            loopDevice = false;
            LudpService.Instance.ActionL1001("WLAN", "connect");
            LudpService.Instance.ActionL1006();
            CmdRDeviceInfo model = (CmdRDeviceInfo)obj;


            // A selected device already at 1003 means a PC connect is pending, so the click is
            // ignored.
            if (SelectItem != null && SelectItem.paireStatue == 1003)
            {
                return;
            }

            #region 重置配对状态

            //重置PC_Action 等待被连接 开始 ；影响：在主动配对失败之后设备又发起配对成功响应时的状态不一致问题
            foreach (var item in MyDeciveList)
            {
                item.paireStatue = 1007;

            }

            #endregion

            // obj is cast to CmdRDeviceInfo and must be one, or the cast throws.
            SelectItem = model;
            SelectItem.EventDisconnecTimeOut -= SelectItem_EventDisconnecTimeOut;
            SelectItem.EventDisconnecTimeOut += SelectItem_EventDisconnecTimeOut;


            // pcAction true marks a PC-started connect, and later reports send "1" for it.
            SelectItem.pcAction = true;
            SelectItem.IsConnected = false;
            SelectItem.IsConnecting = true;
            SelectItem.paireStatue = 1003;
            LogHelper.Info($"PC 发起连接：keyindex{SelectItem.keyindex} name {SelectItem.name} paireStatue {SelectItem.paireStatue}");
            Trace.WriteLine($"PC 发起连接：keyindex{SelectItem.keyindex} name {SelectItem.name} paireStatue {SelectItem.paireStatue}");
            // The SDK connect call runs on the thread pool, and the dialog appears without waiting
            // for it.
            System.Threading.Tasks.Task.Run(() =>
            {
                FreelinkService.Instance.StartConnectDevice(model.jsonData);
            });

            ShowWindowYes("已发起连接，请在手机端完成操作\r\n\n首次连接，请在手机端允许连接享屏建议的网络", "确定", () =>
            {
                LudpService.Instance.ActionL1007();//pc发起连接弹框点击确定

            });
        }

        /// <summary>
        /// state is the command parameter and is parsed as an int in the idle branch. A non-numeric
        /// value throws and is not caught here.
        /// </summary>
        private void CommandSocketConnectionCloseHandler(object state)
        {
            if (!CanExecute())
                return;
            LudpService.Instance.ActionL1008();
            // While casting, the user is asked first. Yes clears the WLAN flag and disconnects
            // with type 0.
            if (VisibilityCosting)
            {
                WindowDialogYesOrNo windowDialog = new WindowDialogYesOrNo(LT("Prompt"), LT("WhetherToEndScreenCasting"), LT("Yes"), LT("No"));
                (windowDialog.DataContext as WindowDialogYesOrNoViewModel).RequestClose += (r) => {
                    if (r == ButtonResult.Yes)
                    {
                        VisibilityWifiConnect = false;
                        Task.Run(() =>
                        {
                            FreelinkService.Instance.SdkDisconnetDevice(0);
                        });

                        windowDialog.Close();
                    }
                    else
                    {
                        windowDialog.Close();
                    }
                };
                windowDialog.ShowShadeDialog();
            }
            else
            {
                // An idle disconnect resets every item, then marks the device saved through
                // ServiceJson as connected again, matching MYdeviceListAdd.
                foreach (var item in MyDeciveList)
                {

                    item.IsConnecting = false;
                    item.IsConnected = false;
                    item.paireStatue = 0;

                }

                string keyindex = ServiceJson.GetDeviceKeyIndex();
                foreach (var item in MyDeciveList)
                {
                    if (keyindex != null && item.keyindex == keyindex)
                    {
                        item.IsConnected = true;
                    }
                }
                VisibilityWifiConnect = false;




                int type = int.Parse(state.ToString());
                // Type 10 gets an extra L1012 report before the same disconnect call.
                if (type == 10)
                {
                    LudpService.Instance.ActionL1012();
                }
                Task.Run(() =>
                {
                    FreelinkService.Instance.SdkDisconnetDevice(type);
                });
            }
        }

        /// <summary>
        /// Queries BLE support and driver state synchronously from the SDK, so callers on the UI
        /// thread wait for both calls.
        /// </summary>
        private void CheckBleAndDriverState()
        {
            LogHelper.Info("开始检查蓝牙是否支持");
            this.BleSurpportType = FreelinkService.Instance.GetIsBleSurpport();
            LogHelper.Info("检测蓝牙支持返回：" + this.BleSurpportType);
            // 1: Bluetooth on and supported, with the driver taken from SdkGetDriverState(1) == 1.
            // 2: Bluetooth off and unsupported, with the driver checked the same way. Any other
            // result updates BleSurpportType only.
            if (this.BleSurpportType == 1)
            {
                LogHelper.Info("开始检查蓝牙：蓝牙支持");

                BluetoothOpen = true;
                LogHelper.Info("开始检查驱动状态");
                var driverState = FreelinkService.Instance.SdkGetDriverState(1);
                LogHelper.Info("检查驱动状态结果：" + driverState);
                this.DriverState = driverState == 1;
                IsBleSurpport = true;
            }
            else if (this.BleSurpportType == 2)
            {
                LogHelper.Info("开始检查蓝牙：蓝牙关闭");

                BluetoothOpen = false;
                IsBleSurpport = false;
                LogHelper.Info("开始检查驱动状态");
                var driverState = FreelinkService.Instance.SdkGetDriverState(1);
                LogHelper.Info("检查驱动状态结果：" + driverState);
                this.DriverState = driverState == 1;
            }
        }
        /// <summary>
        /// Toggles mirroring on the selected device. It needs SelectItem set and must pass the
        /// shared debounce.
        /// </summary>
        private void CommandStartMirrorHandler(object obj)
        {
            if (!CanExecute())
                return;

            CheckBleAndDriverState();

            if (!visibilityCosting)
            {
                LudpService.Instance.ActionT1000();
                Task.Run(() =>
                {
                    FreelinkService.Instance.StartMirror(this.SelectItem.jsonData);
                });
                // hasCost is set here and never cleared in this class, so this prompt appears on
                // the first start only.
                if (hasCost == false)
                {
                    hasCost = true;
                    Task.Run(() =>
                    {
                        Application.Current?.Dispatcher.Invoke(() =>
                        {
                            ShowWindowYes("已唤起投屏，请在手机端完成操作", "确定", null);
                        });
                    });
                }
            }
            else
            {
                // Yes disconnects on the thread pool, reports, and leaves casting locally at once
                // with Device_Exit, without waiting for the SDK message. No reports "not".
                LudpService.Instance.ActionT1002();
                ShowWindowYesOrNo(LT("WhetherToEndScreenCasting"), LT("Yes"), LT("No"), () =>
                {
                    Task.Run(() =>
                    {
                        FreelinkService.Instance.DisconnetMirror(this.SelectItem.jsonData);
                    });
                    LudpService.Instance.ActionT1004("yes");
                    LudpService.Instance.ActionT1008(Instance.VisibilityIsIOS ? "ios" : "Android");
                    VisibilityCostingHandler(false, MSG_ID.Device_Exit);
                }, () =>
                {
                    LudpService.Instance.ActionT1004("not");
                });
            }
        }



        private void CommandDisconnetMirrorHandler(object obj)
        {
            LudpService.Instance.ActionT1014(Instance.VisibilityIsIOS ? "ios" : "Android");
            // Kept in windowDialogCost so that CloseWindowYes can close it when the SDK ends the
            // cast first.
            windowDialogCost = new WindowDialogYesOrNoCost(LT("Prompt"), LT("WhetherToEndScreenCasting"), LT("Yes"), LT("No"));
            (windowDialogCost.DataContext as WindowDialogYesOrNoViewModel).RequestClose += (r) => {
                if (r == ButtonResult.Yes)
                {
                    Task.Run(() =>
                    {
                        FreelinkService.Instance.DisconnetMirror(this.SelectItem.jsonData);
                    });
                    LudpService.Instance.ActionT1008(Instance.VisibilityIsIOS ? "ios" : "Android");
                    LudpService.Instance.ActionT1015(Instance.VisibilityIsIOS ? "ios" : "Android", "yes");
                    VisibilityCostingHandler(false, MSG_ID.Device_Exit);
                    windowDialogCost.Close();
                }
                else
                {
                    LudpService.Instance.ActionT1015(Instance.VisibilityIsIOS ? "ios" : "Android", "not");
                    windowDialogCost.Close();
                }
            };
            windowDialogCost.ShowShadeDialog();
        }

        /// <summary>
        /// 最小化投屏窗体
        /// </summary>
        /// <param name="obj"></param>
        private void CommandMinCostWindowHandler(object obj)
        {

            costWindow.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 断开设备
        /// </summary>
        /// <param name="obj"></param>
        private void CommandDisconnetDeviceHandler(object obj)
        {
            // Asks for confirmation, then calls ClostSocket. The UI resets only when the SDK
            // reports the disconnect.
            try
            {
                WindowDialogYesOrNo windowDialog = new WindowDialogYesOrNo(LT("Prompt"), LT("WhetherToEndScreenCasting"), LT("Disconnect"), LT("Cancel"));
                (windowDialog.DataContext as WindowDialogYesOrNoViewModel).RequestClose += (r) => {
                    if (r == ButtonResult.Yes)
                    {
                        ClostSocket();
                        windowDialog.Close();
                    }
                    else
                    {
                        windowDialog.Close();
                    }
                };
                windowDialog.ShowShadeDialog();
            }
            catch (Exception ex)
            {
                LogHelper.Error("关闭投屏失败:" + ex.ToString());
            }

        }

        /// <summary>
        /// Both file-path commands open the same save folder; only the reported argument differs.
        /// </summary>
        private void CommandOpenFilePathHanler(object obj)
        {
            LudpService.Instance.ActionL1005("1");
            System.Diagnostics.Process.Start("Explorer.exe", SettingsPageViewModel.Instance.FileSavePath);
        }

        private void CommandOpenFilePath1Hanler(object obj)
        {
            LudpService.Instance.ActionL1005("2");
            System.Diagnostics.Process.Start("Explorer.exe", SettingsPageViewModel.Instance.FileSavePath);
        }

        /// <summary>
        /// The model parameter is not read, and SystemExit passes null. C1003 is reported after
        /// ShowShadeDialog returns.
        /// </summary>
        private void CommandCancelTansferHandler(object model)
        {
            try
            {
                LudpService.Instance.ActionC1002();
                WindowDialogYesOrNo windowDialog = new WindowDialogYesOrNo(LT("Prompt"), LT("CancelTransfer"), LT("Yes"), LT("No"));
                (windowDialog.DataContext as WindowDialogYesOrNoViewModel).RequestClose += (r) => {
                    if (r == ButtonResult.Yes)
                    {
                        LudpService.Instance.ActionC1004("Y");
                        // Cancels by TaskModel.TaskId, with a single space as the second argument.
                        FileTransferHelper.Instance.CancelFileTransfer(this.TaskModel.TaskId, " ");

                        windowDialog.Close();
                    }
                    else
                    {
                        LudpService.Instance.ActionC1004("N");
                        windowDialog.Close();
                    }
                };
                windowDialog.ShowShadeDialog();

                LudpService.Instance.ActionC1003();
            }
            catch (Exception ex)
            {
                LogHelper.Error("发送任务取消失败:" + ex.ToString());
            }
        }

        /// <summary>
        /// Hides the transfer panel, stops its countdown, and resets both labels to the 5-second
        /// starting text.
        /// </summary>
        private void CommandColseTransferHandler(object obj)
        {
            this.TaskModel.LoopCountdown = false;
            this.TaskModel.IsVisible = false;
            TaskModel.TransferDoneCountdown = "确定（5）";
            TaskModel.TransferErrorCountdown = "确定（5）";
        }

        /// <summary>
        /// Needs a login, and a null account ends the command. Then the member page opens, and the
        /// first bid's close trackers are uploaded only when a bid was fetched.
        /// </summary>
        private async void CommandCloseAdxHandler(object obj)
        {
            if (!_isLogin)
            {
                var account = await LoginService.Instance.Login();
                if (account == null)
                    return;
            }
            LudpService.Instance.ActionAD1011();
            LudpService.Instance.ActionHY1001("2", AppService.Instance.IsMember ? "yes" : "no");
            MemberViewModel.Instance.LudpHYFrom = "bannerad";

            CommandMemberHandler(null);

            //上报 (only a fetched bid has trackers)
            if (ServiceHttp.NATIVEResponse.HasBid && ServiceHttp.NATIVEResponse.seatbid[0].bid[0].ad_close_tracks != null)
            {
                foreach (string item in ServiceHttp.NATIVEResponse.seatbid[0].bid[0].ad_close_tracks)
                {
                    ServiceHttp.AdUploadHttp(item, "ad_close_tracks");
                }
            }
        }
        /// <summary>
        /// Hides the splash ad and reports. Close trackers are uploaded only when errorcode is 0,
        /// and an exception while reading the bid is logged.
        /// </summary>
        private void CommandCloseAdxSPLASHandler(object obj)
        {
            VisibilitySPLASHAd = false;
            LudpService.Instance.ActionAD1005();
            try
            {
                //上报
                if (ServiceHttp.SPLASHResponse?.errorcode == 0)
                {
                    if (ServiceHttp.SPLASHResponse?.seatbid[0].bid[0].ad_close_tracks != null)
                    {
                        foreach (string item in ServiceHttp.SPLASHResponse.seatbid[0].bid[0].ad_close_tracks)
                        {
                            ServiceHttp.AdUploadHttp(item, "ad_close_tracks");
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                LogHelper.Info("CommandCloseAdxSPLASHandler----------:" + ex.ToString());
            }

        }

        /// <summary>
        /// Click trackers fire first. Each dp_tracks URL is uploaded twice, once as dp_tracks and
        /// once as click_tracks. Then the first match decides: a universal_link ends the command,
        /// is_deep reports AD1012 and ends, and is_download reports and opens file_url only if it
        /// is an absolute http(s) URL.
        /// </summary>
        private void CommandAdxSPLASLinkHandler(object obj)
        {
            if (!ServiceHttp.SPLASHResponse.HasBid)
            {
                return;
            }
            LudpService.Instance.ActionAD1004();
            //上报
            if (ServiceHttp.SPLASHResponse.seatbid[0].bid[0].click_tracks != null)
            {
                foreach (string item in ServiceHttp.SPLASHResponse.seatbid[0].bid[0].click_tracks)
                {
                    ServiceHttp.AdUploadHttp(item, "click_tracks");
                }
            }
            if (ServiceHttp.SPLASHResponse.seatbid[0].bid[0].dp_tracks != null)
            {
                foreach (string item in ServiceHttp.SPLASHResponse.seatbid[0].bid[0].dp_tracks)
                {
                    ServiceHttp.AdUploadHttp(item, "dp_tracks");
                    ServiceHttp.AdUploadHttp(item, "click_tracks");
                }
            }



            if (!string.IsNullOrEmpty(ServiceHttp.SPLASHResponse.seatbid[0].bid[0].universal_link))
            {
                return;
            }
            if (ServiceHttp.SPLASHResponse.seatbid[0].bid[0].is_deep)
            {
                LudpService.Instance.ActionAD1012("OS", "T");
                return;
            }
            if (ServiceHttp.SPLASHResponse.seatbid[0].bid[0].is_download)
            {
                LudpService.Instance.ActionAD1013("OS");
                if (IsWebUrl(ServiceHttp.SPLASHResponse.seatbid[0].bid[0].file_url))
                {
                    System.Diagnostics.Process.Start("explorer.exe", ServiceHttp.SPLASHResponse.seatbid[0].bid[0].file_url);
                }
            }
        }

        /// <summary>
        /// Same order as the splash handler, except that is_deep ends without a report and the
        /// download report carries a different label.
        /// </summary>
        private void CommandAdxNATIVELinkHandler(object obj)
        {
            if (!ServiceHttp.NATIVEResponse.HasBid)
            {
                return;
            }
            LudpService.Instance.ActionAD1010();

            if (ServiceHttp.NATIVEResponse.seatbid[0].bid[0].click_tracks != null)
            {
                foreach (string item in ServiceHttp.NATIVEResponse.seatbid[0].bid[0].click_tracks)
                {
                    ServiceHttp.AdUploadHttp(item, "click_tracks");
                }
            }

            if (ServiceHttp.NATIVEResponse.seatbid[0].bid[0].dp_tracks != null)
            {
                foreach (string item in ServiceHttp.NATIVEResponse.seatbid[0].bid[0].dp_tracks)
                {
                    ServiceHttp.AdUploadHttp(item, "click_tracks");
                    ServiceHttp.AdUploadHttp(item, "dp_tracks");
                }
            }



            if (!string.IsNullOrEmpty(ServiceHttp.NATIVEResponse.seatbid[0].bid[0].universal_link))
            {
                return;
            }
            if (ServiceHttp.NATIVEResponse.seatbid[0].bid[0].is_deep)
            {
                return;
            }
            if (ServiceHttp.NATIVEResponse.seatbid[0].bid[0].is_download) //下载
            {
                LudpService.Instance.ActionAD1013("bnnaer");
                if (IsWebUrl(ServiceHttp.NATIVEResponse.seatbid[0].bid[0].file_url))
                {
                    System.Diagnostics.Process.Start("explorer.exe", ServiceHttp.NATIVEResponse.seatbid[0].bid[0].file_url);
                }
            }
        }

        private static bool IsWebUrl(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Restarts the broadcast, hides the no-device view and turns searching on, which starts a
        /// countdown only if it was off.
        /// </summary>
        private void CommandReStartWactherHandler(object obj)
        {
            FreelinkService.Instance.SdkStartBroadcast();
            VisibilityNoDevice = false;
            VisibilitySearch = true;
            ReStartBleWatcher();
        }
        /// <summary>
        /// One pair attempt at a time: any entry at 100 blocks the click. The chosen entry is
        /// marked 100 before serialization, so the SDK receives state 100 too. PairDevice_Check
        /// clears it.
        /// </summary>
        private void CommandPairTestHandler(object obj)
        {
            if (!CanExecute())
                return;
            foreach (var item in PairDeciveList)
            {
                if (item.state == 100)
                {
                    return;
                }
            }

            VisibilityPairMsg = false;
            PairDeviceInfo model = (PairDeviceInfo)obj;
            model.state = 100;
            string jsondata = JsonConvert.SerializeObject(model);
            FreelinkService.Instance.SdkSelectPairDevice(jsondata);
        }
        /// <summary>
        /// Discards files that were waiting for a connection.
        /// </summary>
        private void CommandCancelMouseRightFileHandler(object obj)
        {
            MouseRightFiles = null;
            VisibilityMouseRightFile = false;
            MouseRightFileCount = 0;
        }
        /// <summary>
        /// Refreshes the BLE state, then shows the first matching card. Bluetooth off tries to open
        /// Bluetooth. Unsupported, no driver or type -2 shows the BLE view. Unpaired and paired
        /// both show the HID card, each with a different report.
        /// </summary>
        private void CommandShowCostHidMsgHandler(object obj)
        {
            CheckBleAndDriverState();
            if (BluetoothOpen == false)
            {
                LudpService.Instance.ActionT1027(VisibilityIsIOS ? "ios" : "Android");
                EventAggregatorExtensions.Publish(EventAggregator.Instance, new ShowCastMsgViewEvent { Show = true }, "ShowCastMsgViewEvent");
                CommandOpenBLEHandler(null);
            }
            else
            if (!IsBleSurpport || !m_DriverState || BleSurpportType == -2)
            {

                LudpService.Instance.ActionT1033(VisibilityIsIOS ? "ios" : "Android");
                LogHelper.Info($"发送蓝牙状态异常的通知  IsBleSurpport:{IsBleSurpport},m_DriverState:{m_DriverState},BleSurpportType:{BleSurpportType}");
                EventAggregatorExtensions.Publish(EventAggregator.Instance, new ShowBLEViewEvent { ShowBLE = true }, "ShowBLEViewEvent");
            }
            else if (IsPaire == false)
            {
                LogHelper.Info("发送 HID 配对异常的通知: IsPaire:" + IsPaire);
                LudpService.Instance.ActionT1029(VisibilityIsIOS ? "ios" : "Android");
                EventAggregatorExtensions.Publish(EventAggregator.Instance, new ShowCostHidEventArgs { Show = true }, "ShowCostHidEventArgs");
            }
            else
            {
                LogHelper.Info("发送 HID 配对异常的通知：IsPaire：" + IsPaire);
                LudpService.Instance.ActionT1031(VisibilityIsIOS ? "ios" : "Android");
                EventAggregatorExtensions.Publish(EventAggregator.Instance, new ShowCostHidEventArgs { Show = true }, "ShowCostHidEventArgs");
            }
        }
        private void CommandShowCostA2dpMsgHandler(object obj)
        {
            ShowCostA2dpMsg();
        }
        /// <summary>
        /// Sets the connecting flag, which Device_Hid_SUCCESSED or Device_Hid_DISCONNECT clears.
        /// Needs SelectItem.
        /// </summary>
        private void CommandTryHidHandler(object obj)
        {
            VisibilityHidIsConnecting = true;
            FreelinkService.Instance.SdkHidConnect(SelectItem.jsonData);
        }
        private void CommandTryA2dpHandler(object obj)
        {
            VisibilityA2dpIsConnecting = true;
            FreelinkService.Instance.SdkA2dpConnect(SelectItem.jsonData);
        }
        /// <summary>
        /// Modal; the field lets CloseWindowYes close it from a status message.
        /// </summary>
        private void CommandShowDialogOOBEQCHandler(object obj)
        {
            windowDialogOOBEQC = new WindowDialogQC();
            windowDialogOOBEQC.ShowDialog();
        }
        #endregion

        #region 传输文件

        /// <summary>
        /// Drag-and-drop entry. File.GetAttributes throws for a missing path, and the catch logs
        /// it. A single folder rejects the whole drop: a.txt plus one folder sends nothing.
        /// </summary>
        public void DropFiles(string[] filePaths)
        {
            try
            {
                //判断是否有文件正在传输
                if (Instance.TaskModel.IsVisible)
                {
                    Instance.TransFileTost();
                    return;
                }

                bool isFile = false;
                bool isDirectory = false;
                foreach (var path in filePaths)
                {
                    if ((File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        isDirectory = true;
                    }
                    else
                    {
                        isFile = true;
                    }
                }
                if (isDirectory == true)
                {
                    Instance.SetTostMsg("发送文件不支持文件夹", false, 3);
                    return;
                }

                long totalFileSize = 0;
                List<string> filesPath = FilePropertyHelper.GetFileList(filePaths.ToList(), ref totalFileSize);
                if (filesPath == null || filesPath.Count == 0)
                {
                    return;
                }

                // Reported with source "4", and SelectItem is the target.
                LudpService.Instance.ActionC1000("4", !Instance.VisibilityCosting ? "1" : "2");
                Instance.SendFileCmd(Instance.SelectItem, filePaths);
            }
            catch (Exception ex)
            {
                LogHelper.Error("文件传输异常： " + ex.Message);
            }
        }



        #endregion

        #region 系统界面

        /// <summary>
        /// Exit order: casting asks first, then an active transfer asks, then an exitAction runs
        /// directly, and otherwise Exit runs. In both dialogs the exit step is passed as actionNo,
        /// so it runs when the dialog closes with any result other than Yes.
        /// </summary>
        public void SystemExit(Action exitAction = null)
        {
            if (Instance.VisibilityCosting)
            {
                ShowWindowYesOrNo("当前正在投屏，是否确认退出", "取消", "确认", null, () =>
                {
                    exitAction?.Invoke();
                    Exit();
                });
            }
            else if (instance.TaskModel.IsVisible)
            {
                // Opens the cancel-transfer confirmation, then calls Exit.
                ShowWindowYesOrNo("当前正在传输文件，是否确认退出", "取消", "确认", null, () =>
                {
                    CommandCancelTansferHandler(null);
                    Exit();
                });
            }
            else if (exitAction != null)
            {
                // With an exitAction and nothing running, the poll loop is stopped and costWindow
                // is closed, but EventSystemExit is not raised here.
                SetTostMsg("享屏正在退出", false, 10);
                isLoopthreadSS0000 = false;
                costWindow?.Close();
                exitAction?.Invoke();
            }
            else
            {
                Exit();
            }
        }

        /// <summary>
        /// Stops the poll loop at its next wake-up, closes costWindow and raises EventSystemExit
        /// with a null sender and null args.
        /// </summary>
        private void Exit()
        {
            SetTostMsg("享屏正在退出", false, 10);
            isLoopthreadSS0000 = false;
            costWindow?.Close();
            EventSystemExit?.Invoke(null, null);
        }

        #endregion

        #region 卡片弹框-HID和A2dp

        /// <summary>
        /// 重置设备配对状态
        /// </summary>
        private void ReSetSocketStatu()
        {
            // Resets every listed device's paireStatue to 0.
            foreach (var item in MyDeciveList)
            {
                item.paireStatue = 0;
            }
        }

        /// <summary>
        /// Each true call creates a new popup owned by costWindow; false closes and forgets the
        /// tracked one.
        /// </summary>
        private void ShowCostAudioCheck(bool show)
        {
            if (show)
            {
                costAudioCheck = new CostAudioCheck(costWindow); costAudioCheck.Show();
            }
            else
            {
                if (costAudioCheck != null)
                {
                    costAudioCheck.Close(); costAudioCheck = null;
                }
            }
        }

        /// <summary>
        /// Blocks the calling thread, polling once per second with no timeout, until
        /// ServiceHttp.SPLASHResponse is non-null. Returns false when OOBE is missing, the brand
        /// matches the excluded name, the user is a member, the response carries error 200000 or
        /// 300105, or SPLASHUrl is empty.
        /// </summary>
        public bool IsCanShowSPLASHAd()
        {
            LogHelper.Info("IsCanShowSPLASHAd---OOBEIsExists():" + ServiceJson.OOBEIsExists());
            if (!ServiceJson.OOBEIsExists())
            {
                return false;
            }
            LogHelper.Info("IsCanShowSPLASHAd---ComputerHelper.GetBrand():" + ComputerHelper.GetBrand());
            if (ServiceSystem.BrandName == ("EVRITRA"))
            {
                return false;
            }
            LogHelper.Info("IsCanShowSPLASHAd---AppService.Instance.IsMember:" + AppService.Instance.IsMember);
            if (AppService.Instance.IsMember)
            {
                return false;
            }
            LogHelper.Info("IsCanShowSPLASHAd---ServiceHttp.SPLASHResponse?.errorcode:" + ServiceHttp.SPLASHResponse?.errorcode);
            Trace.WriteLine("+++++++++++++++++++++GetAd+++++++++++++++++++SPLASH");
            while (ServiceHttp.SPLASHResponse == null)
            {
                Thread.Sleep(1000);
            }
            if (ServiceHttp.SPLASHResponse?.errorcode == 200000)
            {
                return false;
            }
            if (ServiceHttp.SPLASHResponse?.errorcode == 300105)
            {
                return false;
            }
            if (string.IsNullOrEmpty(SPLASHUrl))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same as IsCanShowSPLASHAd without the OOBE and URL checks; it also waits for
        /// NATIVEResponse without a timeout.
        /// </summary>
        public bool IsCanShowNATIVEAd()
        {
            LogHelper.Info("IsCanShowSPLASHAd---ComputerHelper.GetBrand():" + ComputerHelper.GetBrand());
            if (ServiceSystem.BrandName == ("EVRITRA"))
            {
                return false;
            }
            LogHelper.Info("IsCanShowSPLASHAd---AppService.Instance.IsMember:" + AppService.Instance.IsMember);
            if (AppService.Instance.IsMember)
            {
                return false;
            }
            Trace.WriteLine("+++++++++++++++++++++GetAd+++++++++++++++++++NATIVE");
            while (ServiceHttp.NATIVEResponse == null)
            {
                Thread.Sleep(1000);
            }
            if (ServiceHttp.NATIVEResponse?.errorcode == 200000)
            {
                return false;
            }
            if (ServiceHttp.NATIVEResponse?.errorcode == 300105)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region 搜索按钮

        /// <summary>
        /// 搜索按钮重新初始化广播；设置超时状态，超时后可以重新点击
        /// </summary>
        public void ReStartBleWatcher()
        {
            // Makes no SDK call itself; both callers restart the broadcast before calling it. It
            // reports L1004 and keeps the search button disabled for 30 one-second ticks.
            LudpService.Instance.ActionL1004();
            NisibilitySearchButton = false;
            Task.Run(() =>
            {
                int i = constSearchDevice;
                while (i > 0)
                {
                    Thread.Sleep(1000);
                    i--;
                }
                NisibilitySearchButton = true;
            });
        }


        #endregion


        #region 指令

        /// <summary>
        /// Time of the last accepted command, shared by every handler that calls CanExecute.
        /// </summary>
        DateTime _lastTime = DateTime.MinValue;
        /// <summary>
        /// 用于防止重复点击
        /// </summary>
        /// <returns></returns>
        public bool CanExecute()
        {
            DateTime now = DateTime.Now;
            Trace.WriteLine(now.Subtract(_lastTime).TotalMilliseconds);
            // Example: accepted at 0 ms, rejected at 500 ms, accepted at 900 ms. A rejected call
            // does not move _lastTime, so fast clicking does not extend the window. A connect
            // followed by a disconnect within 800 ms drops the disconnect.
            if (now.Subtract(_lastTime) < TimeSpan.FromMilliseconds(800))
                return false;
            _lastTime = now;
            return true;
        }


        /// <summary>
        /// 强制断开 socket
        /// </summary>
        public void ClostSocket()
        {
            // Disconnects with type 0 on the thread pool. UI state changes wait for the SDK's
            // Disconnect_Ok or Socket_Disconnect.
            Trace.WriteLine("---------PC---DisconnetDevice:");
            LogHelper.Info("----------PC--DisconnetDevice:");
            EventReviceCmd?.Invoke(null, "---------PC---DisconnetDevice");
            Task.Run(() =>
            {
                FreelinkService.Instance.SdkDisconnetDevice(0);
            });

        }

        #endregion





        #region
        /// <summary>
        /// Closes and forgets the pair-list window, which CloseWindowYes leaves open.
        /// </summary>
        private void ClosePairWindows()
        {
            if (windowDialogPairList != null)
            {
                windowDialogPairList.Close();
                windowDialogPairList = null;
            }
        }
        #endregion
        #region 投屏功能
        /// <summary>
        /// 切换投屏状态
        /// </summary>
        /// <param name="cost"></param>
        public void VisibilityCostingHandler(bool cost, MSG_ID msgId)
        {
            // Entering casting reports, shows the working-area overlay, puts costWindow on the
            // taskbar and marks SelectItem with (int)msgId. Leaving resets the iOS default, closes
            // the audio popup, clears the HID and A2DP flags, restores the main window, stamps the
            // end time and puts costWindow back. Needs costWindow from InitCastSdk. Every step
            // runs even when VisibilityCosting already had the requested value.
            VisibilityCosting = cost;
            if (VisibilityCosting)
            {
                LudpService.Instance.ActionT1001();
                UpLoadBleLudpAction();
                EventStartCostWorkingArea?.Invoke(this, true);
                costWindow.ShowInTaskbar = true;
                if (SelectItem != null)
                {
                    SelectItem.IsCosting = true;
                    SelectItem.paireStatue = (int)msgId;
                }
            }
            else
            {
                LudpService.Instance.ActionT1003();
                VisibilityIsIOS = true;
                IsCheckToggleButtonCostPage = false;
                VisibilityHidIsConnected = false;
                VisibilityHidIsConnecting = false;
                VisibilityA2dpIsConnected = false;
                VisibilityA2dpIsConnecting = false;
                ShowMainView();
                if (SelectItem != null)
                {
                    SelectItem.IsCosting = false;
                    // 1001 is kept; any other value is replaced by (int)msgId.
                    if (SelectItem.paireStatue == 1001)
                    {
                        //WIFI退出等异常退出可能会导致将UI页面改成1001（进入hid页面的标记状态）
                    }
                    else
                    {
                        SelectItem.paireStatue = (int)msgId;
                    }
                    SelectItem.endtime = System.DateTime.Now;
                }

                EventCostExit?.Invoke(this, null);

                costWindow.WindowState = WindowState.Normal;
                EventStartCostWorkingArea?.Invoke(this, false);
                costWindow.Left = ServiceSystem.COSTWINDOWLEFT;
                costWindow.ShowInTaskbar = false;
            }
        }
        /// <summary>
        /// Bluetooth off reports T1026; otherwise an unpaired device reports T1028; otherwise
        /// nothing is reported.
        /// </summary>
        private void UpLoadBleLudpAction()
        {

            if (BluetoothOpen == false)
            {
                LudpService.Instance.ActionT1026(VisibilityIsIOS ? "ios" : "Android");
            }
            else
            if (IsPaire == false)
            {
                LudpService.Instance.ActionT1028(VisibilityIsIOS ? "ios" : "Android");
                return;
            }
        }
        /// <summary>
        /// Marshalled synchronously to the dispatcher; a window that is not minimized is left as it
        /// is.
        /// </summary>
        public void ShowMainView()
        {
            Application.Current?.Dispatcher.Invoke(() =>
            {
                if (Application.Current.MainWindow.WindowState == WindowState.Minimized)
                {
                    Application.Current.MainWindow.Show();
                    Application.Current.MainWindow.WindowState = WindowState.Normal;
                    Application.Current.MainWindow.Activate();
                }
            });
        }

        /// <summary>
        /// Not marshalled to the dispatcher; the Android_Video_Size case calls it on the UI thread.
        /// </summary>
        public void HideMainView()
        {
            ServiceSystem.MainView.WindowState = WindowState.Minimized;
            if (windowDialogYes != null)
            {
                windowDialogYes.Close();
                windowDialogYes = null;
            }
        }

        /// <summary>
        /// 重置连接状态
        /// </summary>
        private void ReSetWifiConnect()
        {
            // Runs when VisibilityWifiConnect turns false and needs SelectItem. It closes the
            // cost-page audio popup through IsCheckToggleButtonCostPage.
            SelectItem.pcAction = false;
            IsCheckToggleButtonMainPage = false;
            IsCheckToggleButtonCostPage = false;
            VisibilityIsIOS = true;
        }

        /// <summary>
        /// Stores files for the Wifi_CONNECT case to send. A null array throws at Length.
        /// </summary>
        public void SetMouseRight(string[] filePaths)
        {
            MouseRightFiles = filePaths;
            VisibilityMouseRightFile = true;
            MouseRightFileCount = filePaths.Length;
        }

        /// <summary>
        /// 开启操作的超时动作
        /// </summary>
        private void SelectItem_EventDisconnecTimeOut(object sender, object e)
        {
            // Raised by the device object subscribed in the connect paths. The report uses
            // SelectItem's pcAction, not the sender's.
            LudpService.Instance.ActionL1011(SelectItem.pcAction ? "1" : "2", "WLAN", "连接超时");
            LudpService.Instance.ActionL1001("WLAN", "fail");
            // Resumes offline removal and resets every paireStatue to 0.
            loopDevice = true;
            foreach (var item in MyDeciveList)
            {
                item.paireStatue = 0;
            }
            CmdRDeviceInfo model = (CmdRDeviceInfo)sender;
            // Unsubscribed so that the next connect can subscribe exactly once again.
            model.EventDisconnecTimeOut -= SelectItem_EventDisconnecTimeOut;
            //连接超时对UI操作
            Task.Run(() =>
            {
                Application.Current?.Dispatcher.Invoke(() =>
                {
                    ShowWindowYes("连接超时，请重试", "确定", null);
                });
            });
        }
        /// <summary>
        /// Tries to start the AP on the thread pool. On a non-zero result it waits 4 s and calls
        /// itself, so the returned task finishes only after a success. Example: two failures and
        /// then a success take about 8 s plus the three calls.
        /// </summary>
        private async Task WifiDirectReStart()
        {
            int ret = await Task.Run(() =>
            {
                return FreelinkService.Instance.SdkStartAP();
            });
            Trace.WriteLine("----SdkStartAP---ret:" + ret);
            LogHelper.Info("----SdkStartAP---ret:" + ret);
            // A non-zero return value means the AP did not start; it is retried every 4 s with no
            // limit. 0 (success) marks the AP as up and regenerates the QR code with the SSID and
            // password included.
            if (ret != 0)
            {
                await Task.Delay(4000);
                await WifiDirectReStart();
            }
            else
            {
                apStarted = true;
                // Rebuilds the QR code with SSID and password. newData is null here, so the info
                // cached in connectInfoTemp by an earlier call is used.
                GetConnectionQRCode(null, apStarted);
            }
        }
        #endregion

        #region 显示隐藏命令

        /// <summary>
        /// 确认提示框
        /// </summary>
        public void ShowWindowYes(string message, string buttonConfirmText, Action action = null)
        {
            // Keeps one confirmation dialog by closing any existing one first. Yes closes the
            // dialog and runs action; any other result only closes it. Runs synchronously on the
            // dispatcher.
            Application.Current?.Dispatcher.Invoke(() =>
            {
                if (windowDialogYes != null)
                {
                    windowDialogYes.Close();
                    windowDialogYes = null;
                }

                windowDialogYes = new WindowDialogYes(LT("Prompt"), message, buttonConfirmText, null);
                (windowDialogYes.DataContext as WindowDialogYesOrNoViewModel).RequestClose += (r) => {
                    if (r == ButtonResult.Yes)
                    {
                        windowDialogYes.Close();
                        action?.Invoke();
                    }
                    else
                    {
                        windowDialogYes.Close();
                    }
                };
                windowDialogYes.ShowShadeDialog();
            });
        }

        /// <summary>
        /// 取消提示框
        /// </summary>
        public void ShowWindowYesOrNo(string message, string buttonConfirmText, string buttonCancelText, Action actionYes = null, Action actionNo = null)
        {
            // Same single-dialog rule; actionYes runs on Yes, and actionNo on any other result.
            Application.Current?.Dispatcher.Invoke(() =>
            {
                if (windowDialogYesOrNo != null)
                {
                    windowDialogYesOrNo.Close();
                    windowDialogYesOrNo = null;
                }

                windowDialogYesOrNo = new WindowDialogYesOrNo(LT("Prompt"), message, buttonConfirmText, buttonCancelText);
                (windowDialogYesOrNo.DataContext as WindowDialogYesOrNoViewModel).RequestClose += (r) => {
                    if (r == ButtonResult.Yes)
                    {
                        windowDialogYesOrNo.Close();
                        actionYes?.Invoke();
                    }
                    else
                    {
                        windowDialogYesOrNo.Close();
                        actionNo?.Invoke();
                    }
                };
                windowDialogYesOrNo.ShowShadeDialog();
            });
        }



        /// <summary>
        /// 关闭提示框
        /// </summary>
        public void CloseWindowYes()
        {
            // Closes the QC, yes/no, cost and confirmation dialogs and clears their fields. Not
            // marshalled; callers are on the UI thread.
            if (windowDialogOOBEQC != null)
            {
                windowDialogOOBEQC.Close();
                windowDialogOOBEQC = null;
            }
            if (windowDialogYesOrNo != null)
            {
                windowDialogYesOrNo.Close();
                windowDialogYesOrNo = null;
            }
            if (windowDialogCost != null)
            {
                windowDialogCost.Close();
                windowDialogCost = null;
            }
            if (windowDialogYes != null)
            {
                windowDialogYes.Close();
                windowDialogYes = null;
            }
        }

        /// <summary>
        /// Hides the HID card view through the aggregator and closes the HID, BLE and general cost
        /// popups. The A2DP popup has its own close method.
        /// </summary>
        public void CloseAllCostMsg()
        {
            EventAggregatorExtensions.Publish(EventAggregator.Instance, new ShowCostHidEventArgs { Show = false }, "ShowCostHidEventArgs");
            CloseCostHidMsg();
            CloseCostBLEMsg();
            CloseCostMsg();
        }

        /// <summary>
        /// Each of the three Show methods closes all three popups first, so at most one of them is
        /// open at a time. ShowCostA2dpMsg replaces only an earlier A2DP popup.
        /// </summary>
        public void ShowCostHidMsg()
        {
            CloseAllCostMsg();
            costHidMsg = new CostHidMsg(costWindow); costHidMsg.Show();
        }
        public void CloseCostHidMsg()
        {
            if (costHidMsg != null)
            {
                costHidMsg.Close(); costHidMsg = null;
            }
        }

        public void ShowCostBLEMsg()
        {
            CloseAllCostMsg();
            costBLEMsg = new CostBLEMsg(costWindow); costBLEMsg.Show();
        }
        public void CloseCostBLEMsg()
        {
            if (costBLEMsg != null)
            {
                costBLEMsg.Close(); costBLEMsg = null;
            }
        }

        public void ShowCostMsg()
        {
            CloseAllCostMsg();
            costMsg = new CostMsg(costWindow); costMsg.Show();
        }
        public void CloseCostMsg()
        {
            if (costMsg != null)
            {
                costMsg.Close(); costMsg = null;
            }
        }

        public void ShowCostA2dpMsg()
        {
            CloseCostA2dpMsg();
            costA2dpMsg = new CostA2dpMsg(costWindow); costA2dpMsg.Show();
        }
        public void CloseCostA2dpMsg()
        {
            if (costA2dpMsg != null)
            {
                costA2dpMsg.Close(); costA2dpMsg = null;
            }
        }

        /// <summary>
        /// 关闭卡片弹框提示
        /// </summary>
        public void ClostCostHidMsg()
        {
            // Same steps as CloseCostHidMsg.
            if (costHidMsg != null)
            {
                costHidMsg.Close(); costHidMsg = null;
            }
        }
        /// <summary>
        /// 设置并显示 tost
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="showIcon"></param>
        /// <param name="tostCountdown"></param>
        public void SetTostMsg(string msg, bool showIcon = false, int tostCountdown = 3)
        {
            // Countdown, text and icon are set first. When no toast is showing, one background
            // task counts TostCountdown down once per second and then hides the toast. When a
            // toast is showing, only the countdown is reset, and the running task shows the new
            // text for the new time: 1 s left plus a new 3 s message gives about 3 more seconds.
            this.TostCountdown = tostCountdown;
            this.TostMsg = msg;
            this.VisibilityTostIcon = showIcon;
            if (VisibilityTost == false)
            {
                Task.Run(() => {
                    while (this.TostCountdown > 0)
                    {
                        Thread.Sleep(1000);
                        this.TostCountdown--;
                    }
                    VisibilityTost = false;
                });
            }

            // Set after the task starts. TostCountdown has no change notification; only the
            // visibility, text and icon bind.
            VisibilityTost = true;
        }
        /// <summary>
        /// 文件正在传输提示
        /// </summary>
        public void TransFileTost()
        {
            ShowWindowYes("          文件正在传输中， \r\n请在本次传输结束后再进行发送", "我知道了");
        }
        /// <summary>
        /// Builds and shows the connection QR code. connectInfoTemp is set only while it is null,
        /// so the first info passed is kept and later newData values are not used. The image is
        /// built on the thread pool, and the continuation hands it to the UI thread through
        /// MainDispatcher.
        /// </summary>
        public void GetConnectionQRCode(SDKMsgInfo newData, bool showSSID)
        {
            Task.Run(() => {
                if (connectInfoTemp == null)
                {
                    connectInfoTemp = newData;
                }
                ConnectionInfo connecttionInfo = new ConnectionInfo();
                // Colons are removed from the MAC, e.g. AA:BB:CC becomes AABBCC. The result is
                // also stored in ComputerHelper.BlueToothMac.
                connecttionInfo.devMac = connectInfoTemp.mac.Replace(":", "");
                connecttionInfo.devId = ComputerHelper.getDeviceSN();
                connecttionInfo.ip = connectInfoTemp.ip;
                connecttionInfo.port = connectInfoTemp.port;
                // SSID and password are included only after the AP has started (apStarted).
                if (showSSID)
                {
                    connecttionInfo.ssid = connectInfoTemp.ssip;
                    connecttionInfo.pwd = connectInfoTemp.pwd;
                }
                connecttionInfo.sdkversion = connectInfoTemp.clientversion;
                ComputerHelper.BlueToothMac = connecttionInfo.devMac;
                string qrCodeStr = connecttionInfo.url + BuildConnectionParameter(connecttionInfo);
                String filePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Resource\\Images\\icon_QR_88.png";
                // 312 by 312 pixels, with the icon file under the application's Resource\Images
                // folder as the third argument.
                return QRCoderHelper.CreateQRCode(qrCodeStr, 312, 312, filePath);
            }).ContinueWith((Task<System.Drawing.Bitmap> image) =>
            {
                // image.Result rethrows, as AggregateException, any exception from the building
                // task.
                System.Drawing.Bitmap qrImage = image.Result;
                MainDispatcher(() =>
                {
                    QrImg = QRCoderHelper.BitmapToImageSource(qrImage);
                    VisibilityQrImg = true;

                    BlueLoaded?.Invoke(this, string.Empty);
                });
            });
        }
        private string BuildConnectionParameter(ConnectionInfo connectionInfo)
        {
            // Values are inserted as they are, with no URL escaping; a null value becomes empty,
            // e.g. ssid=&pwd=.
            return $"?protocol={connectionInfo.protocol}&devType={connectionInfo.devType}&devModel={connectionInfo.devModel}&ssid={connectionInfo.ssid}&pwd={connectionInfo.pwd}&devId={connectionInfo.devId}&devMac={connectionInfo.devMac}&ip={connectionInfo.ip}&port={connectionInfo.port}&verCode={connectionInfo.verCode}&sdkVer={connectionInfo.sdkversion}";
        }

        /// <summary>
        /// Forwards to SystemExit with no exit action, so the full confirmation path applies.
        /// </summary>
        private void gp()
        {
            SystemExit();
        }



        #endregion
        #region 界面属性

        private string m_HeadPortrait1Path;
        private CostHidMsg costHidMsg;
        private CostBLEMsg costBLEMsg;
        private CostMsg costMsg;
        private CostA2dpMsg costA2dpMsg;
        private CostAudioCheck costAudioCheck;
        private WindowDialogQC windowDialogOOBEQC;
        private WindowDialogYes windowDialogYes;
        private WindowDialogYesOrNo windowDialogYesOrNo;
        private WindowDialogYesOrNoCost windowDialogCost;
        private WindowDialogPairList windowDialogPairList;
        public int sharefilecount;
        private CmdRDeviceInfo selectItem;
        /// <summary>
        /// Set on the first mirror start only, which limits that prompt to once.
        /// </summary>
        private bool hasCost = false;
        /// <summary>
        /// False while a PC connect is pending; TimerLoopDevice then refreshes stamps instead of
        /// removing devices.
        /// </summary>
        private bool loopDevice = true;
        private int hidRecord = 0;
        /// <summary>
        /// Makes the decoder-triggered HID/BLE check run once per WLAN connection.
        /// </summary>
        private bool hasChecked = false;

        private bool visibilitySearch = false;
        private bool visibilityMyDeciveList = false;
        private bool visibilityNoDevice = false;
        private bool visibilityOpenBLE = false;
        private bool visibilityOpenBLEButton = false;
        private string openBLEText = "请开启蓝牙";
        private bool visibilityOpenWLAN = false;
        private bool visibilityTransFileBorder = false;
        /// <summary>
        /// Defaults to true and is reset to true when casting ends or when the WLAN connection flag
        /// turns false.
        /// </summary>
        private bool visibilityIsIOS = true;
        private bool visibilitySearchButton = false;
        private bool visibilityCosting = false;
        private bool visibilityWifiConnect = false;
        private bool isCheckToggleButtonMainPage = false;
        private bool isCheckToggleButtonCostPage = false;
        /// <summary>
        /// PC、安卓、苹果切换的PC
        /// </summary>
        private bool isPCAudioCheck = true;
        /// <summary>
        /// PC、安卓、苹果切换的安卓
        /// </summary>
        private bool isAndroidAudioCheck = false;
        /// <summary>
        /// Starts enabled; the audio setters disable it until the SDK answers.
        /// </summary>
        private bool isEnabledAudioChange = true;
        private bool isCheckedAudioChange = false;

        private bool visibilityNATIVEAd = false;
        private string nATIVEUrl = "/ValvaTo;component/Resource/Images/adNATIVEUrl.png";
        private string nATIVEUrlTitle = "点击查看详情";

        private bool visibilitySPLASHAd = false;
        private string visibilitySPLASHContent = "跳过 5";
        /// <summary>
        /// Starts true; the state channel reader and CheckBleAndDriverState update it.
        /// </summary>
        private bool bluetoothOpen = true;
        private bool m_DriverState;
        private bool visibilityPairMsg = false;
        private int mouseRightFileCount = 0;
        private bool visibilityMouseRightFile = false;
        private bool visibilityTostIcon = false;
        private bool visibilityTost = false;
        public string[] sharePaths = null;

        private bool visibilityHidIsConnected = false;
        private bool visibilityHidIsConnecting = false;
        private bool visibilityA2dpIsConnected = false;
        private bool visibilityA2dpIsConnecting = false;
        private bool visibilityQrImg = false;
        /// <summary>
        /// The first SDKMsgInfo passed to GetConnectionQRCode, reused for later QR rebuilds.
        /// </summary>
        private SDKMsgInfo connectInfoTemp = null;
        /// <summary>
        /// 已经开启热字点标记，区分生成二维码模式
        /// </summary>
        private bool apStarted = false;
        private int bleSurpportType;
        private bool isBleSurpport = true;
        private CmdRDeviceInfo forceCostDeviceInfo;
        private string forceCostJsonData = null;
        /// <summary>
        /// Created in InitCastSdk; handlers that position, minimize or show it need that to have
        /// run.
        /// </summary>
        public CostWindow costWindow;
        private Thread threadBle;
        private Channel<string> stateChannel;

        CmdRBTWifiState cmdRBTWifiState;
        private string initJsonData = null;
        string sdkVersion;

        public bool VisibilityNATIVEAd
        {
            get
            {
                return visibilityNATIVEAd;
            }
            set
            {
                // Notifies only on an actual change.
                if (visibilityNATIVEAd != value)
                {
                    visibilityNATIVEAd = value;
                    RaisePropertyChanged(nameof(VisibilityNATIVEAd));
                }
            }
        }
        public string NATIVEUrl
        {
            get
            {
                return nATIVEUrl;
            }
            set
            {
                nATIVEUrl = value;
                RaisePropertyChanged(nameof(NATIVEUrl));
            }
        }


        /// <summary>
        /// Bluetooth off or not paired gives costBle.png, and paired gives costBleHid.png.
        /// RefreshBLEState refreshes it.
        /// </summary>
        public string CostBleNormalIcon
        {
            get
            {
                if (BluetoothOpen == false)
                    return "/ValvaTo;component/Resource/Images/costBle.png";
                else

                        return (IsPaire == false ? "/ValvaTo;component/Resource/Images/costBle.png" : "/ValvaTo;component/Resource/Images/costBleHid.png");
            }
        }
        /// <summary>
        /// Hover variant: Bluetooth off gives costBle.png, on but unpaired gives costBleH.png, and
        /// paired gives costBleHidH.png.
        /// </summary>
        public string CostBleMouseOverIcon
        {
            get
            {
                if (BluetoothOpen == false)
                    return "/ValvaTo;component/Resource/Images/costBle.png";
                else
                 return (IsPaire == false ? "/ValvaTo;component/Resource/Images/costBleH.png" : "/ValvaTo;component/Resource/Images/costBleHidH.png");
            }
        }
        public string NATIVEUrlTitle
        {
            get
            {
                return nATIVEUrlTitle;
            }
            set
            {
                nATIVEUrlTitle = value;
                RaisePropertyChanged(nameof(NATIVEUrlTitle));
            }
        }
        string nATIVEUrlDes;
        public string NATIVEUrlDes
        {
            get
            {
                return nATIVEUrlDes;
            }
            set
            {
                // Also raises VisibilityNATIVEUrlDes, which is derived from this value.
                nATIVEUrlDes = value;
                RaisePropertyChanged(nameof(NATIVEUrlDes));
                RaisePropertyChanged(nameof(VisibilityNATIVEUrlDes));
            }
        }

        public bool VisibilityNATIVEUrlDes
        {
            get { return !string.IsNullOrEmpty(this.NATIVEUrlDes); }
        }

        string sPLASHUrl;
        public string SPLASHUrl
        {
            get
            {
                return sPLASHUrl;
            }
            set
            {
                sPLASHUrl = value;
                RaisePropertyChanged(nameof(SPLASHUrl));
            }
        }
        public bool VisibilitySPLASHAd
        {
            get
            {
                return visibilitySPLASHAd;
            }
            // Turning it on starts a 5-second countdown that writes the skip text for 5, 4, 3, 2
            // and 1, then hides the ad through the field, so the setter is not entered again.
            set
            {
                visibilitySPLASHAd = value;
                RaisePropertyChanged(nameof(VisibilitySPLASHAd));
                if (visibilitySPLASHAd == true)
                {
                    Task.Run(() =>
                    {
                        for (int i = 5; i > 0; i--)
                        {
                            VisibilitySPLASHContent = "跳过 " + i;
                            Thread.Sleep(1000);
                        }
                        visibilitySPLASHAd = false;
                        RaisePropertyChanged(nameof(VisibilitySPLASHAd));
                    });
                }
            }
        }
        public string VisibilitySPLASHContent
        {
            get
            {
                return visibilitySPLASHContent;
            }
            set
            {
                visibilitySPLASHContent = value;
                RaisePropertyChanged(nameof(VisibilitySPLASHContent));
            }
        }
        /// <summary>
        /// The same object as FileTransferViewModel.Instance.TaskModel, assigned in the
        /// constructor.
        /// </summary>
        public TaskModel TaskModel { get; set; }
        public bool VisibilityPairMsg
        {
            get
            {
                return visibilityPairMsg;
            }
            set
            {
                visibilityPairMsg = value;
                RaisePropertyChanged(nameof(VisibilityPairMsg));
            }
        }
        public int MouseRightFileCount
        {
            get
            {
                return mouseRightFileCount;
            }
            set
            {
                mouseRightFileCount = value;
                RaisePropertyChanged(nameof(MouseRightFileCount));
            }
        }
        public bool VisibilityMouseRightFile
        {
            get
            {
                return visibilityMouseRightFile;
            }
            set
            {
                visibilityMouseRightFile = value;
                RaisePropertyChanged(nameof(VisibilityMouseRightFile));
            }
        }

        public bool VisibilityTostIcon
        {
            get
            {
                return visibilityTostIcon;
            }
            set
            {
                visibilityTostIcon = value;
                RaisePropertyChanged(nameof(VisibilityTostIcon));
            }
        }
        public bool VisibilityTost
        {
            get
            {
                return visibilityTost;
            }
            set
            {
                visibilityTost = value;
                RaisePropertyChanged(nameof(VisibilityTost));
            }
        }

        public bool VisibilityHidIsConnected
        {
            get
            {
                return visibilityHidIsConnected;
            }
            set
            {
                visibilityHidIsConnected = value;
                RaisePropertyChanged(nameof(VisibilityHidIsConnected));
            }
        }

        public bool VisibilityHidIsConnecting
        {
            get
            {
                return visibilityHidIsConnecting;
            }
            set
            {
                visibilityHidIsConnecting = value;
                RaisePropertyChanged(nameof(VisibilityHidIsConnecting));
            }
        }

        public bool VisibilityA2dpIsConnected
        {
            get
            {
                return visibilityA2dpIsConnected;
            }
            set
            {
                visibilityA2dpIsConnected = value;
                RaisePropertyChanged(nameof(VisibilityA2dpIsConnected));
            }
        }

        public bool VisibilityA2dpIsConnecting
        {
            get
            {
                return visibilityA2dpIsConnecting;
            }
            set
            {
                visibilityA2dpIsConnecting = value;
                RaisePropertyChanged(nameof(VisibilityA2dpIsConnecting));
            }
        }

        /// <summary>
        /// 设置并显示 tost
        /// </summary>
        string tostMsg;
        public string TostMsg
        {
            get { return tostMsg; }
            set
            {
                tostMsg = value;
                RaisePropertyChanged(nameof(TostMsg));
            }
        }

        int tostCountdown;
        /// <summary>
        /// No change notification; SetTostMsg's task reads and decrements it.
        /// </summary>
        public int TostCountdown { get => tostCountdown; set { tostCountdown = value; } }

        /// <summary>
        /// 蓝牙名称
        /// </summary>
        string bluetoothname;
        public string Bluetoothname
        {
            get
            {
                return bluetoothname;
            }
            // Also raises Title and VisibilityTitle, both derived from this value.
            set
            {
                bluetoothname = value;
                RaisePropertyChanged(nameof(Bluetoothname));
                RaisePropertyChanged(nameof(Title));
                RaisePropertyChanged(nameof(VisibilityTitle));
            }
        }
        /// <summary>
        /// Returns an empty string instead of null.
        /// </summary>
        public string Title
        {
            get { return string.IsNullOrEmpty(Bluetoothname) ? "" : Bluetoothname; }
        }

        public bool VisibilityTitle
        {
            get { return !string.IsNullOrEmpty(Bluetoothname); }
        }

        string[] mouseRightFiles;
        public string[] MouseRightFiles
        {
            get
            {
                return mouseRightFiles;
            }
            set
            {
                mouseRightFiles = value;
                RaisePropertyChanged(nameof(MouseRightFiles));
            }
        }

        public BitmapImage _qrImg = null;
        public BitmapImage QrImg
        {
            get
            {
                return _qrImg;
            }
            set
            {
                _qrImg = value;
                RaisePropertyChanged(nameof(QrImg));
            }
        }
        public bool VisibilityQrImg
        {
            get
            {
                return visibilityQrImg;
            }
            set
            {
                visibilityQrImg = value;
                RaisePropertyChanged(nameof(VisibilityQrImg));
            }
        }

        #endregion
        #region Register
        public void Handle(MemberEventHandle message)
        {
            CommandMemberHandler(null);
        }

        /// <summary>
        /// Clears the sub page.
        /// </summary>
        public void Handle(CloseSubViewEventHandle message)
        {
            CurrentSubView = null;
        }

        /// <summary>
        /// Accepted and ignored.
        /// </summary>
        public void Handle(UpdateEventHandle message)
        {
        }
        /// <summary>
        /// Runs the action inline when already on the dispatcher thread. From another thread it
        /// uses Invoke at Send priority and blocks until the action is done.
        /// </summary>
        private void MainDispatcher(Action action)
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                action?.Invoke();
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    action?.Invoke();
                }, DispatcherPriority.Send);
            }
        }

        /// <summary>
        /// Cast session start from Device_Init. Reads hasPassword and paire, refreshes the BLE
        /// icons, reports, shows the working-area overlay, and marks SelectItem as casting with
        /// paireStatue 1. It does not set VisibilityCosting.
        /// </summary>
        public void Handle(BeginPhoneCastEvent beginPhoneCastEvent)
        {

            SDKMsgInfo newData = JsonConvert.DeserializeObject<SDKMsgInfo>(beginPhoneCastEvent.jsonData);
            HasPassword = newData.hasPassword == 1;
            IsPaire = newData.paire == 1;
            RefreshBLEState();

            LudpService.Instance.ActionT1001();
            UpLoadBleLudpAction();

            EventStartCostWorkingArea?.Invoke(this, true);
            if (SelectItem != null)
            {
                SelectItem.IsCosting = true;
                SelectItem.paireStatue = 1;
            }
        }

        public void Handle(Bluetooth_Mac_Event message)
        {
            // The colon-free MAC becomes the transfer device id. Both ports are converted with
            // Convert.ToInt32 before TransferInit.
            FileTransferViewModel.Instance.DeviceId = message.newData.mac.Replace(":", "");
            FileTransferViewModel.Instance.TransferInit(message.newData.bluetoothname, Convert.ToInt32(message.newData.commport), Convert.ToInt32(message.newData.dataport));
            Bluetoothname = message.newData.bluetoothname;
            SdkVersion = message.newData.sdkversion;
            // Includes the SSID only if the AP was already started. This call supplies the info
            // that connectInfoTemp caches.
            GetConnectionQRCode(message.newData, apStarted);
        }

        /// <summary>
        /// async void. States 1 and 2 report an AP attempt and await WifiDirectReStart until it
        /// succeeds. -2 shows a dialog whose confirm action runs SystemExit. Other states are
        /// ignored.
        /// </summary>
        public async void Handle(DeviceWifiDirectorState_Event message)
        {
            // 重新创建AP
            if (message.newData.state == 1 || message.newData.state == 2)
            {
                LudpService.Instance.ActionF1002("3");//创建AP 尝试
                await WifiDirectReStart();
            }
            if (message.newData.state == -2)
            {
                ShowWindowYes("您的电脑WIFI异常，请重启电脑后重试", "我知道了", () =>
                {
                    Instance.SystemExit();
                });
            }

        }
        #endregion

    }
}
