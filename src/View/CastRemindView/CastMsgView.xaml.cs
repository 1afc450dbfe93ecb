using System.Windows;
using System.Windows.Controls;
using ValvaTo.Model.EventHandles;

namespace ValvaTo.View.CastRemindView
{
    /// <summary>
    /// CastMsgView.xaml 的交互逻辑
    /// </summary>
    public partial class CastMsgView : UserControl
    {
        public CastMsgView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast window that shows this banner removes it on the hide message.
        /// </summary>
        private void Button_Click_Close(object sender, RoutedEventArgs e)
        {
            EventAggregatorExtensions.Publish(EventAggregator.Instance, new ShowCastMsgViewEvent { Show = false }, "ShowCastMsgViewEvent");
        }
    }
}
