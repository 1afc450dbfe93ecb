/*
 * Dialog bound to the shared MainViewModel; its close button calls
 * FreelinkService.SdkAcceptConnect before closing, and every close removes the shade.
 */
using log4net;
using System;
using System.Windows;

namespace ValvaTo
{
    /// <summary>
    /// WindowDialogPairList.xaml 的交互逻辑
    /// </summary>
    public partial class WindowDialogPairList : WindowShade
    {
        public WindowDialogPairList()
        {
            InitializeComponent();
            this.DataContext = MainViewModel.Instance;
            // Hooking Closed means CloseShowShade runs however the window closes, not only through
            // the close button.
            this.Closed += WindowDialogPairList_Closed;
        }

        private void WindowDialogPairList_Closed(object sender, EventArgs e)
        {
            this.CloseShowShade();
        }

        private void ButtonImage_Click_Close(object sender, RoutedEventArgs e)
        {
            // Only the close button makes this call; closing the window any other way skips it.
            FreelinkService.Instance.SdkAcceptConnect(0, "");
            this.Close();
        }


    }
}
