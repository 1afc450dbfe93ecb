using System.Windows;

namespace ValvaTo.View.Dialog
{
    /// <summary>
    /// MessageBoxDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MessageBoxDialog : Window
    {
        /// <summary>
        /// Shows a message with one button; success picks the heading, a notice or an error.
        /// </summary>
        public MessageBoxDialog(string message, bool success)
        {
            InitializeComponent();
            textState.Text = success ? "提示" : "错误";
            textMessage.Text = message;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
