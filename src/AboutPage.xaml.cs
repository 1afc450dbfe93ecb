/*
 * About screen bound to the shared settings view model; both its back button and a text label ask
 * the main view model to show a newly created settings page.
 */
using ValvaTo.View.EvritraSettings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ValvaTo;

/// <summary>
/// about_page.xaml 的交互逻辑
/// </summary>
public partial class AboutPage : UserControl
{
    public AboutPage()
    {
        this.InitializeComponent();
        DataContext = SettingsPageViewModel.Instance;
    }

    private void ButtonImage_Click_Back(object sender, RoutedEventArgs e)
    {
        MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(1, new ValvaTo.SettingsPage()));
    }

    private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        MainViewModel.Instance.ShowSetPage(new EventArgsSetItem(1, new ValvaTo.SettingsPage()));
    }
}
