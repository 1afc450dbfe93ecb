/*
 * A user control with no code beyond loading its XAML, so its content comes from markup only.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValvaTo.View
{
    /// <summary>
    /// StartLoadingView.xaml 的交互逻辑
    /// </summary>
    public partial class StartLoadingView : UserControl
    {
        public StartLoadingView()
        {
            InitializeComponent();
        }
    }
}
