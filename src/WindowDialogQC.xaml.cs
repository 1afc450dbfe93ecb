using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// WindowDialogQC.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogQC : Window
    {
        /// <summary>
        /// The connection guide, with the connection QR code once MainViewModel has built it.
        /// </summary>
        public WindowDialogQC()
        {
            InitializeComponent();
            DataContext = MainViewModel.Instance;
        }

        private void Button_Click_Close(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
