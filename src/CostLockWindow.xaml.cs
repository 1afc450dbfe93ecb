/*
 * Shows an overlay window over the owner window's casting area and mirrors the connected device's
 * screen-lock, reconnect, loading and control-panel states. The constructor wires MainViewModel
 * events and the owner's move and resize events. Each handler toggles grids inside the window. The
 * whole window is switched between visible and invisible through Opacity rather than Visibility.
 * The last lock code is kept in state so it can be replayed after a reconnect, and taps on the
 * lock page and keys typed in the password box go through FreelinkService to the handle that
 * CostScreenWindow stores.
 */
using ValvaTo.Enums;
using ValvaTo.Model.EventHandles;
using ValvaTo.View.CastRemindView;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace ValvaTo
{
    /// <summary>
    /// CostLockWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CostLockWindow : Window, IHandle<ShowCostHidEventArgs>, IHandle<ShowBLEViewEvent>, IHandle<ShowCastMsgViewEvent>
    {
        private IntPtr formHandle;
        private Window IndicatorWnd;
        /// <summary>
        /// Decides whether closing or showing the control panel keeps the lock overlay on screen.
        /// </summary>
        private ScreenStatus ScreenStatus;
        /// <summary>
        /// Last lock code passed to Instance_EventScreenLock; it starts at 6 and ReSet returns it
        /// to 6, and Instance_EventSocketActiveOk replays it.
        /// </summary>
        private int state = 6;
        /// <summary>
        /// Set by ReSet so that the first code 4 for a devicetype 1 device after a reset is
        /// dropped; it is cleared when that code arrives.
        /// </summary>
        private bool isFirstCmd = true;
        /// <summary>
        /// Standard Win32 message identifiers for key down, key up and character, passed to
        /// SendMessage.
        /// </summary>
        private int WM_KEYDOWN = 0x100;
        private int WM_KEYUP = 0x101;
        private int WM_CHAR = 0x0102;
        /// <summary>
        /// Hold the most recently created popup views so the matching Handle call can remove them;
        /// null until first shown.
        /// </summary>
        private CastBLEView castBLEView = null;
        private CastMsgView castMsgView = null;

        public CostLockWindow(Window owner, Window indicatorWnd)
        {
            Owner = owner;
            IndicatorWnd = indicatorWnd;
            InitializeComponent();
            // Opacity 0 keeps the window invisible while it stays open, and Left 5000 parks it
            // off-screen until SyncPosition runs on Loaded.
            SetDisable();
            Left = 5000;
            IndicatorWnd.Activated += IndicatorWnd_Activated;
            owner.Activated += IndicatorWnd_Activated;
            owner.SizeChanged += Owner_SizeChanged;
            owner.LocationChanged += Owner_LocationChanged;
            Loaded += CostLockWindow_Loaded;
            MainViewModel.Instance.EventScreenLock += Instance_EventScreenLock;
            MainViewModel.Instance.EventSocketActiveError += Instance_EventSocketActiveError;
            MainViewModel.Instance.EventSocketActiveOk += Instance_EventSocketActiveOk;
            // ReSet is subscribed directly to the cost-exit event, so leaving a session restores
            // the initial state.
            MainViewModel.Instance.EventCostExit += ReSet;
            MainViewModel.Instance.EventDeviceScreenInfoRefreshed += Instance_EventDeviceScreenInfoRefreshed;
            MainViewModel.Instance.EventAirplayDecoder += Instance_EventAirplayDecoder;
            MainViewModel.Instance.EventStartCostWorkingArea += Instance_EventStartCostWorkingArea;
            MainViewModel.Instance.EventAndroidDecoder += Instance_EventAndroidDecoder;
            // ReSet runs after InitializeComponent, so the named grids exist before they are
            // collapsed.
            ReSet(null, null);
            ScreenStatus = ScreenStatus.Unlock;
        }
        private void Instance_EventAndroidDecoder(object sender, object e)
        {
            // Decoder output arriving while the reconnect overlay shows is taken as proof the link
            // is back, so the reconnect path runs with code 0.
            if (gridNetError.Visibility == Visibility.Visible)
            {
                Instance_EventSocketActiveOk(null, 0);
            }
            gridLoading.Visibility = Visibility.Collapsed;
        }
        private void IndicatorWnd_Activated(object sender, EventArgs e)
        {
        }
        private void Instance_EventStartCostWorkingArea(object sender, bool e)
        {
            // A true value brings the window to the front, makes it opaque and shows only the
            // loading grid. A false value only shows the loading grid and leaves opacity as it
            // was.
            if (e)
            {
                Topmost = true;
                Activate();
                bdControl.Visibility = Visibility.Collapsed;
                SetEnable();
                gridLoading.Visibility = Visibility.Visible;
            }
            else
            {
                gridLoading.Visibility = Visibility.Visible;
            }
        }
        private void Instance_EventAirplayDecoder(object sender, object e)
        {
            if (gridLoading.IsVisible)
            {
                gridLoading.Visibility = Visibility.Collapsed;
            }

            if (gridNetError.Visibility == Visibility.Visible)
            {
                Instance_EventSocketActiveOk(null, 0);
            }
            // A lock code 3 still stored when AirPlay frames arrive is replaced by 6. For
            // non-type-1 devices this hides the window and marks it unlocked; for devicetype 1 it
            // only stores 6, since that code falls to default.
            if (state == 3)
            {
                Instance_EventScreenLock(null, 6);
            }
        }

        private void Instance_EventDeviceScreenInfoRefreshed(object sender, Model.DeviceScreenInfo e)
        {
            // iOS devices get a bottom margin of 140 instead of 40 for the password page, and the
            // window is then hidden until a new state arrives.
            if (MainViewModel.Instance.VisibilityIsIOS)
            {
                gridPassWordPage.Margin = new System.Windows.Thickness(0, 0, 0, 140);
            }
            else
            {
                gridPassWordPage.Margin = new System.Windows.Thickness(0, 0, 0, 40);
            }
            SetDisable();
        }

        private void Instance_EventSocketActiveOk(object sender, int e)
        {
            // For devicetype 1 the window is simply hidden. Otherwise the stored lock code is
            // replayed, so a lock screen shown before the drop reappears once the socket recovers.
            if (MainViewModel.Instance.SelectItem.devicetype == 1)
            {
                SetDisable();
            }
            else
            {
                Instance_EventScreenLock(null, state);
            }
            gridNetError.Visibility = Visibility.Collapsed;
        }

        private void ReSet(object sender, object e)
        {
            gridLoading.Visibility = Visibility.Collapsed;
            gridBackLock.Visibility = Visibility.Collapsed;
            gridLockPage.Visibility = Visibility.Collapsed;
            gridNetError.Visibility = Visibility.Collapsed;
            gridPassWordPage.Visibility = Visibility.Collapsed;
            bdControl.Visibility = Visibility.Collapsed;
            buttonPasswordBox.Password = null;
            // Re-arming isFirstCmd makes the next code 4 for a devicetype 1 device be ignored
            // again.
            isFirstCmd = true;
            SetDisable();
            state = 6;
        }

        private void Grid_PreviewMouseLeftButtonDown_CloseCost(object sender, MouseButtonEventArgs e)
        {
            MainViewModel.Instance.ClostSocket();
        }

        private void Instance_EventSocketActiveError(object sender, int e)
        {
            // The work is queued to the thread pool so the raiser is not blocked, then marshalled
            // to the UI thread; it is skipped when Application.Current is null.
            Task.Run(() =>
            {
                System.Windows.Application.Current?.Dispatcher.Invoke(() =>
                {
                    if (!gridNetError.IsVisible)
                    {
                        SetEnable();
                        gridNetError.Visibility = Visibility.Visible;
                    }
                    // With e = 1 the text ends in (30s); with e = 31 it ends in (0s).
                    textNetError.Text = $"重连中，请稍后...({31 - e}s)";
                });
            });
        }

        private void CostLockWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The aggregator matches subscribers by these string keys; subscribing on Loaded means
            // messages only arrive once the window is built.
            EventAggregator.Instance.Subscribe(this, "ShowCostHidEventArgs");
            EventAggregator.Instance.Subscribe(this, "ShowBLEViewEvent");
            EventAggregator.Instance.Subscribe(this, "ShowCastMsgViewEvent");
            SyncPosition();
        }

        private void Owner_LocationChanged(object sender, EventArgs e)
        {
            SyncPosition();
        }

        private void Owner_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SyncPosition();
        }
        public void SyncPosition()
        {
            // Owners 76 pixels tall or less are ignored, which keeps the computed Height positive
            // in both branches.
            if (Owner.ActualHeight > 76)
            {
                // When maximized, the owner's Left and Top are not used; fixed offsets apply, and
                // a further 56 pixels are left free on the right.
                if (Owner.WindowState == WindowState.Maximized)
                {
                    Left = 2;
                    Top = 32;
                    Width = Owner.ActualWidth - 4 - 56;
                    Height = Owner.ActualHeight - 42;
                }
                else
                {
                    // Example: an owner at (100, 50) sized 800 by 600 gives Left 102, Top 88,
                    // Width 796 and Height 524, an inset of 2 on each side and 38 at top and
                    // bottom.
                    Left = Owner.Left + 2;
                    Top = Owner.Top + 38;
                    Width = Owner.ActualWidth - 4;
                    Height = Owner.ActualHeight - 76;
                }
            }
        }


        private void Button_Click_ClosePassWordPage(object sender, RoutedEventArgs e)
        {
            gridPassWordPage.Visibility = Visibility.Collapsed;
        }
        private void buttonPasswordBox_FocusableChanged(object sender, RoutedEventArgs e)
        {
            if (MainViewModel.Instance.SelectItem.devicetype == 1)
            {
            }
        }

        private void buttonPasswordBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MainViewModel.Instance.SelectItem.devicetype == 1)
            {
                if (buttonPasswordBox.Password.Length < 1)
                {
                }
            }
        }
        private void gridLockPage_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            gridBackLock.Visibility = Visibility.Collapsed;
            // A space key press is sent as down, char and up messages to the casting handle before
            // the password page is shown.
            var code = KeyInterop.VirtualKeyFromKey(Key.Space);
            SendMessage(FreelinkService.hWnd, WM_KEYDOWN, code, 0);
            SendMessage(FreelinkService.hWnd, WM_CHAR, code, 0);
            SendMessage(FreelinkService.hWnd, WM_KEYUP, code, 0);
            if (MainViewModel.Instance.SelectItem.devicetype == 1)
            {
            }
            // Runs on a pool thread so the one-second wait does not freeze the UI.
            Task.Run(ShowPasswordPageAndGoHome);
        }
        private void ShowPasswordPageAndGoHome()
        {
            // After a one-second pause the password page is shown on the UI thread only when the
            // view model reports a password. The SDK home call is then made from the pool thread
            // once Invoke returns.
            Thread.Sleep(1000);
            System.Windows.Application.Current?.Dispatcher.Invoke(() =>
            {
                if (MainViewModel.Instance.HasPassword)
                {
                    gridPassWordPage.Visibility = Visibility.Visible;
                    buttonPasswordBox.Password = null;
                }
            });
            FreelinkService.Instance.SdkOnHome();
        }
        private void Border_PreviewMouseLeftButtonDown_IOS(object sender, MouseButtonEventArgs e)
        {
            if (MainViewModel.Instance.SelectItem.devicetype == 1)
            {
                SetDisable();
            }
        }

        private void Instance_EventScreenLock(object sender, int state)
        {
            // With no selected device the code is dropped and state is not updated.
            if (MainViewModel.Instance.SelectItem == null)
            {
                //为空不做处理
            }
            else
            {
                MainViewModel.Instance.CloseWindowYes();
                // The code is stored before any branch, so even the ignored first unlock and
                // unhandled codes replace the value that a reconnect replays.
                this.state = state;
                if (MainViewModel.Instance.SelectItem.devicetype == 1)
                {
                    switch (state)
                    {
                        case 3://锁屏
                            // Unlike the other branch, a devicetype 1 lock leaves gridLoading as
                            // it is.
                            ShowWindow();
                            SetEnable();
                            gridBackLock.Visibility = Visibility.Visible;
                            gridLockPage.Visibility = Visibility.Visible;
                            gridNetError.Visibility = Visibility.Collapsed;
                            gridPassWordPage.Visibility = Visibility.Collapsed;
                            buttonPasswordBox.Password = null;
                            ScreenStatus = ScreenStatus.Lock;

                            break;
                        case 4://解锁
                            if (isFirstCmd)//第一条解锁指令是由于断开连接时无法发送下来的指令所影响的，忽略
                            {
                                isFirstCmd = false;
                                return;
                            }
                            ShowWindow();
                            SetEnable();
                            gridLockPage.Visibility = Visibility.Collapsed;
                            gridPassWordPage.Visibility = Visibility.Collapsed;
                            ScreenStatus = ScreenStatus.Unlock;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    switch (state)
                    {
                        case 3://锁屏
                            ShowWindow();
                            SetEnable();
                            gridBackLock.Visibility = Visibility.Visible;
                            gridLockPage.Visibility = Visibility.Visible;
                            gridNetError.Visibility = Visibility.Collapsed;
                            gridPassWordPage.Visibility = Visibility.Collapsed;
                            gridLoading.Visibility = Visibility.Collapsed;
                            buttonPasswordBox.Password = null;
                            ScreenStatus = ScreenStatus.Lock;
                            break;
                        case 4://解锁
                            // A non-type-1 unlock only hides the window; ScreenStatus is left
                            // unchanged, unlike code 6.
                            SetDisable();
                            break;
                        case 5://锁屏解锁进入set默认也是解锁，但当时锁屏显示我们需要特殊判断下
                            // Code 5 shows the lock page without the back-lock grid, yet the
                            // window still counts as locked.
                            ShowWindow();
                            SetEnable();
                            gridLockPage.Visibility = Visibility.Visible;
                            gridBackLock.Visibility = Visibility.Collapsed;
                            gridNetError.Visibility = Visibility.Collapsed;
                            gridPassWordPage.Visibility = Visibility.Collapsed;
                            buttonPasswordBox.Password = null;
                            ScreenStatus = ScreenStatus.Lock;
                            break;
                        case 6://set默认也是6解锁，但当时锁屏显示我们需要特殊判断下
                            SetDisable();
                            ScreenStatus = ScreenStatus.Unlock;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        private void buttonPasswordBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Backspace, Enter and Space, which raise no TextInput, are forwarded here,
            // once per release, as WM_CHAR: their virtual-key codes are also their characters.
            if (e.IsRepeat || (e.Key != Key.Back && e.Key != Key.Enter && e.Key != Key.Space))
                return;
            var code = KeyInterop.VirtualKeyFromKey(e.Key);
            SendMessage(FreelinkService.hWnd, WM_CHAR, code, 0);
        }
        private void buttonPasswordBox_TextInput(object sender, TextCompositionEventArgs e)
        {
            // Each typed character goes as WM_CHAR carrying the character itself, so case and
            // symbols arrive as typed; the keys KeyUp forwards are left to it.
            foreach (char c in e.Text)
                if (!char.IsControl(c) && c != ' ')
                    SendMessage(FreelinkService.hWnd, WM_CHAR, c, 0);
        }
        public static int SendMessage(nint hWnd, int Msg, nint wParam, nint lParam)
        {
            // Forwards to the SDK instead of the Win32 API and truncates the handle and parameters
            // to int; the return value is always 1.
            FreelinkService.Instance.SdkSendUiMsg(hWnd, Msg, (int)wParam, (int)lParam);
            return 1;
        }
        /// <summary>
        /// 关闭操作窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            // While locked only the control panel closes, so the opaque window keeps showing the
            // lock overlay.
            if (ScreenStatus == ScreenStatus.Lock)
            {
                bdControl.Visibility = Visibility.Collapsed;
            }
            else
            {
                SetDisable();
                bdControl.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 弹出/隐藏窗口
        /// </summary>
        /// <param name="message"></param>
        public void Handle(ShowCostHidEventArgs message)
        {
            if (message.Show)
            {
                // When locked, the panel appears over the lock screen. When unlocked, the other
                // grids are cleared and the window is made opaque; setting Topmost true then false
                // raises it without leaving it topmost.
                if (ScreenStatus == ScreenStatus.Lock)
                {
                    bdControl.Visibility = Visibility.Visible;
                }
                else
                {
                    gridLockPage.Visibility = Visibility.Collapsed;
                    gridBackLock.Visibility = Visibility.Collapsed;
                    gridNetError.Visibility = Visibility.Collapsed;
                    gridPassWordPage.Visibility = Visibility.Collapsed;
                    bdControl.Visibility = Visibility.Visible;
                    SetEnable();
                    Topmost = true;
                    Topmost = false;
                }
            }
            else
            {
                bdControl.Visibility = Visibility.Collapsed;
            }
        }
        private void SetDisable()
        {
            Opacity = 0;
        }
        private void SetEnable()
        {
            Opacity = 1;
        }

        public void Handle(ShowBLEViewEvent message)
        {
            if (message.ShowBLE)
            {
                // A new view is created on each show request and replaces the stored reference;
                // while locked, the lock grids stay beneath it.
                castBLEView = new CastBLEView();
                castBLEView.VerticalAlignment = VerticalAlignment.Bottom;
                if (ScreenStatus == ScreenStatus.Lock)
                {
                }
                else
                {
                    gridLockPage.Visibility = Visibility.Collapsed;
                    gridBackLock.Visibility = Visibility.Collapsed;
                    gridNetError.Visibility = Visibility.Collapsed;
                    gridPassWordPage.Visibility = Visibility.Collapsed;
                    bdControl.Visibility = Visibility.Collapsed;
                    SetEnable();
                }
                rootGrid.Background = Brushes.Transparent;//可根据显示的具体UI下属控件颜色而定是否添加该属性
                rootGrid.Children.Add(castBLEView);
                Activate();
            }
            else
            {
                // Hiding removes only the most recently created view, and only if it is still a
                // child of rootGrid.
                if (castBLEView != null)
                {
                    if (rootGrid.Children.Contains(castBLEView))
                    {
                        rootGrid.Children.Remove(castBLEView);
                    }
                }
                // Manual sizing makes the window follow the Width and Height that SyncPosition
                // sets.
                SizeToContent = SizeToContent.Manual;
            }
        }

        public void Handle(ShowCastMsgViewEvent message)
        {
            if (message.Show)
            {
                // Follows the same pattern as the BLE view, except the window is not activated.
                castMsgView = new CastMsgView();
                castMsgView.VerticalAlignment = VerticalAlignment.Bottom;
                if (ScreenStatus == ScreenStatus.Lock)
                {
                }
                else
                {
                    gridLockPage.Visibility = Visibility.Collapsed;
                    gridBackLock.Visibility = Visibility.Collapsed;
                    gridNetError.Visibility = Visibility.Collapsed;
                    gridPassWordPage.Visibility = Visibility.Collapsed;
                    bdControl.Visibility = Visibility.Collapsed;
                    SetEnable();
                }
                rootGrid.Background = Brushes.Transparent;//可根据显示的具体UI下属控件颜色而定是否添加该属性
                rootGrid.Children.Add(castMsgView);
            }
            else
            {
                if (castMsgView != null)
                {
                    if (rootGrid.Children.Contains(castMsgView))
                    {
                        rootGrid.Children.Remove(castMsgView);
                    }
                }
                SizeToContent = SizeToContent.Manual;
            }
        }
        private void ShowWindow()
        {
            // Setting Topmost true then false brings the window to the front without pinning it;
            // every state change that calls this also closes the control panel.
            Topmost = true;
            Activate();
            Topmost = false;
            bdControl.Visibility = Visibility.Collapsed;
        }
    }
}
