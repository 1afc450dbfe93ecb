/*
 * Code-behind for a user control that initializes its XAML content and binds it to the shared
 * MemberViewModel.Instance, so every MemberView shows the same member state.
 */
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using ValvaTo.Helper;
using ValvaTo.Helper.Log;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using ValvaTo.Services;
using ValvaTo.ViewModel;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using UserControl = System.Windows.Controls.UserControl;

namespace ValvaTo
{
    /// <summary>
    /// MemberView.xaml 的交互逻辑
    /// </summary>
    public partial class MemberView : UserControl
    {
        public MemberView()
        {
            InitializeComponent();
            this.DataContext = MemberViewModel.Instance;
        }
    }
}
