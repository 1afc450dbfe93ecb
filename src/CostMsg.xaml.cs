/*
 * Shows a message window centred horizontally near the bottom of its owner, and closes it three
 * seconds after a failed Bluetooth-open result arrives through the event aggregator. The
 * constructor subscribes to the aggregator and to owner moves, and closing undoes both.
 * SyncPosition runs on Loaded and on each owner move.
 */
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// CostMsg.xaml 的交互逻辑
    /// </summary>
    public partial class CostMsg : Window, IHandle<OpenBluetoothEventArgs>
    {
        public CostMsg(Window owner)
        {
            Owner = owner;
            InitializeComponent();
            DataContext = MainViewModel.Instance;
            owner.LocationChanged += Owner_LocationChanged;
            Closed += (s, e) => owner.LocationChanged -= Owner_LocationChanged;
            Closed += CostMsg_Closed;
            Loaded += CostMsg_Loaded;
            // Width is taken from the owner once, at construction, and is not updated later.
            Width = owner.ActualWidth;
            EventAggregator.Instance.Subscribe(this, "OpenBluetoothEventArgs");
        }

        private void CostMsg_Loaded(object sender, RoutedEventArgs e)
        {
            SyncPosition();
        }

        private void CostMsg_Closed(object sender, EventArgs e)
        {
            EventAggregator.Instance.Unsubscribe(this, "OpenBluetoothEventArgs");
        }
        public void SyncPosition()
        {
            if (Owner.ActualHeight > 76)
            {
                Left = Owner.Left + (Owner.ActualWidth - Width) / 2;
                // Top is 82 pixels (38 + 8 + 36) above the owner's bottom edge, measured with
                // Owner.Height rather than ActualHeight.
                Top = Owner.Top + Owner.Height - 38 - 8 - 36;
            }
        }
        private void Owner_LocationChanged(object sender, EventArgs e)
        {
            SyncPosition();
        }

        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public async void Handle(OpenBluetoothEventArgs message)
        {
            // Successful results are ignored. On failure the text is replaced and kept for three
            // seconds, then the window closes, which also unsubscribes it.
            if (!message.Success)
            {
                Trace.WriteLine("获取到蓝牙打开结果" + DateTime.Now.ToString("O"));
                textNetError.Text = "蓝牙开启失败，请前往系统蓝牙并打开";
                await Task.Delay(3000);
                Close();
            }
        }
    }
}
