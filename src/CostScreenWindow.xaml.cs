/*
 * Creates the window whose costPanel handle becomes FreelinkService.hWnd, the target that
 * CostLockWindow sends its key messages to.
 */
using System.Windows;
using System.Windows.Interop;

namespace ValvaTo
{
    /// <summary>
    /// CostScreenWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CostScreenWindow : Window
    {
        public CostScreenWindow()
        {
            InitializeComponent();
            SourceInitialized += Window_SourceInitialized;
        }
        private void Window_SourceInitialized(object sender, System.EventArgs ea)
        {
            #region 兼容Freelink新sdk start
            // SourceInitialized is the first point at which the HwndSource and its handle exist.
            var hwndSource = PresentationSource.FromVisual(costPanel) as HwndSource;
            FreelinkService.hWnd = hwndSource.Handle;
            #endregion end
        }
    }
}
