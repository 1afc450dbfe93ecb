using System;
using System.Windows;
using System.Windows.Input;

namespace ValvaTo
{
    /// <summary>
    /// CostWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CostWindow : Window
    {
        /// <summary>
        /// The window whose handle the SDK draws the phone's screen into.
        /// </summary>
        private CostScreenWindow costScreenWindow = null!;
        /// <summary>
        /// The lock, password and reconnect layer over the screen.
        /// </summary>
        private CostLockWindow costLockWindow = null!;

        /// <summary>
        /// Created once by MainViewModel.InitCastSdk and parked off-screen until a cast starts.
        /// </summary>
        public CostWindow()
        {
            InitializeComponent();
            DataContext = MainViewModel.Instance;
            SourceInitialized += CostWindow_SourceInitialized;
            MainViewModel.Instance.EventStartCostWorkingArea += Instance_EventStartCostWorkingArea;
        }

        /// <summary>
        /// Owned windows need an owner with a handle, so they are made here, still inside Show.
        /// Showing the screen window creates its handle, which it hands to FreelinkService.hWnd
        /// before MainViewModel.InitCastSdk passes that handle to the SDK's init.
        /// </summary>
        private void CostWindow_SourceInitialized(object? sender, EventArgs e)
        {
            costScreenWindow = new CostScreenWindow
            {
                Owner = this,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false
            };
            costLockWindow = new CostLockWindow(this, costScreenWindow);
            // The lock window keeps itself over the middle of this window; the screen window
            // takes the same place.
            costLockWindow.LocationChanged += CostLockWindow_Moved;
            costLockWindow.SizeChanged += CostLockWindow_Moved;
            costScreenWindow.Show();
            costLockWindow.Show();
        }

        private void CostLockWindow_Moved(object? sender, EventArgs e)
        {
            costScreenWindow.Left = costLockWindow.Left;
            costScreenWindow.Top = costLockWindow.Top;
            costScreenWindow.Width = costLockWindow.Width;
            costScreenWindow.Height = costLockWindow.Height;
        }

        /// <summary>
        /// A cast start brings the parked window into the middle of the work area; the end of a
        /// cast parks it again (MainViewModel.VisibilityCostingHandler).
        /// </summary>
        private void Instance_EventStartCostWorkingArea(object? sender, bool e)
        {
            if (e)
            {
                Rect area = SystemParameters.WorkArea;
                Left = area.Left + (area.Width - ActualWidth) / 2;
                Top = area.Top + (area.Height - ActualHeight) / 2;
                Activate();
            }
        }

        /// <summary>
        /// Back and Home bring the phone to its upright home screen, so a maximised (landscape)
        /// cast goes back to its normal size.
        /// </summary>
        public void WindowHorizontalMaxHome()
        {
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
            }
        }

        private void TopBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Button_Click_Max(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }
    }
}
