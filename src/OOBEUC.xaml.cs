/*
 * A first-run user control that moves the user through three panels (grid1, grid2, grid3) by
 * switching their visibility. It binds to itself and reports each step through LudpService. It
 * raises events so the hosting window can minimize, close or leave the page. Protocol drives
 * Grid2Nest, which simply mirrors it.
 */
using ValvaTo.View;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
namespace ValvaTo.View
{
    /// <summary>
    /// OOBEUC.xaml 的交互逻辑
    /// </summary>
    public partial class OOBEUC : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        private bool protocol = false;
        /// <summary>
        /// Assigning a new value calls ActionO1000, stores it, then notifies both Protocol and
        /// Grid2Nest; assigning the current value does nothing at all.
        /// </summary>
        public bool Protocol
        {
            get => protocol;
            set
            {
                if (protocol != value)
                {
                    LudpService.Instance.ActionO1000();
                    protocol = value;
                    RaisePropertyChanged(nameof(Protocol));
                    // Grid2Nest has no backing field, so bindings to it refresh only when this
                    // extra notification is raised.
                    RaisePropertyChanged(nameof(Grid2Nest));
                }
            }
        }
        private bool visibilityMyDeciveList = false;
        public bool Grid2Nest => Protocol;

        /// <summary>
        /// Each event is raised with this control as sender and null as argument; the host decides
        /// what minimizing, closing or exiting means.
        /// </summary>
        public event EventHandler<object> EventWindowMin;
        public event EventHandler<object> EventWindowClose;
        public event EventHandler<object> EventPageExit;



        public OOBEUC()
        {
            InitializeComponent();
            // Binding to itself lets the XAML resolve Protocol and Grid2Nest directly.
            this.DataContext = this;
            LudpService.Instance.ActionO1000();
            // The constructor reports step "1"; grid2_Click later reports "2" and grid3_Click
            // reports "3".
            LudpService.Instance.ActionO1002("1");
        }
        private void ButtonImage_Click_Min(object sender, RoutedEventArgs e)
        {
            EventWindowMin?.Invoke(this, null);
        }

        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            // ActionO1004 runs before the host is notified, so it is reached even if a handler
            // closes the window.
            LudpService.Instance.ActionO1004("2");
            EventWindowClose?.Invoke(this, null);
            
         }

        private void grid1_Click(object sender, RoutedEventArgs e)
        {
            // Moving from the first panel to the second makes no service call.
            grid3.Visibility = Visibility.Collapsed;
            grid2.Visibility = Visibility.Visible;
        }

        private void grid2_Click(object sender, RoutedEventArgs e)
        {
            LudpService.Instance.ActionO1002("2");
            grid2.Visibility = Visibility.Collapsed;
            grid3.Visibility = Visibility.Visible;
        }

        private void grid3_Click(object sender, RoutedEventArgs e)
        {
            LudpService.Instance.ActionO1003();
            LudpService.Instance.ActionO1002("3");
            EventPageExit?.Invoke(this, null);
            // SetOOBE is called only after EventPageExit handlers have run.
            ServiceJson.SetOOBE();            
        }

        private void TextBlock_PreviewMouseLeftButtonDown1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The Process handle returned for explorer.exe is closed at once, without waiting for
            // the viewer.
            System.Diagnostics.Process.Start("explorer.exe", "https://docs.example/ValvaTo/res/user/EULA.pdf").Close();
        }
        private void TextBlock_PreviewMouseLeftButtonDown2(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("explorer.exe", "https://docs.example/ValvaTo/res/user/Privacy.pdf").Close();
        }
    }
}
