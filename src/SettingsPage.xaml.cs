/*
 * Settings screen bound to the shared settings view model. Its handlers navigate through
 * MainViewModel.ShowSetPage: back sends 0 with no page, and the about button sends 1 with a new
 * AboutPage.
 */
using ValvaTo.Helper;
using ValvaTo.View;
using ValvaTo.View.EvritraSettings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ValvaTo;

/// <summary>
/// SettingsPage.xaml 的交互逻辑
/// </summary>
public partial class SettingsPage : UserControl
{
    public SettingsPage()
    {
        this.InitializeComponent();
        DataContext = SettingsPageViewModel.Instance;
    }
    private void ButtonImage_Click_Back(object sender, RoutedEventArgs e)
    {
        MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(0, null));
    }

    private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(0, null));
    }

    private void ButtonImage_Click_AboutPage(object sender, RoutedEventArgs e)
    {
        MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(1, new AboutPage()));
    }

    private void TextBlock_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // UseShellExecute lets the shell open the address in the default browser; marking the
        // event handled keeps later handlers for this press from running.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(@"https://beian.miit.gov.cn/"){ UseShellExecute =  true });
        e.Handled = true;
    }
}
