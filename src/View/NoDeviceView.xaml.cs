/*
 * A window with no state of its own; its single button handler closes it, and everything it shows
 * comes from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo.View
{
    /// <summary>
    /// NoDeviceView.xaml 的交互逻辑
    /// </summary>
    public partial class NoDeviceView : Window
    {
        public NoDeviceView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
