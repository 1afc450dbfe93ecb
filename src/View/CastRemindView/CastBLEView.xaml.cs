using System.Windows;
using System.Windows.Controls;
using ValvaTo.Model.EventHandles;

namespace ValvaTo.View.CastRemindView
{
    /// <summary>
    /// CastBLEView.xaml 的交互逻辑
    /// </summary>
    public partial class CastBLEView : UserControl
    {
        public CastBLEView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast window that shows this banner removes it on the hide message.
        /// </summary>
        private void Button_Click_Close(object sender, RoutedEventArgs e)
        {
            EventAggregatorExtensions.Publish(EventAggregator.Instance, new ShowBLEViewEvent { ShowBLE = false }, "ShowBLEViewEvent");
        }
    }
}
