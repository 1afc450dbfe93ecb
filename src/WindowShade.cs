using System.Windows;
using System.Windows.Media;

namespace ValvaTo
{
    /// <summary>
    /// Base of the modal dialogs. ShowShadeDialog lays a half-transparent dark window over the
    /// window the dialog belongs to and shows the dialog over it; CloseShowShade removes it.
    /// </summary>
    public class WindowShade : Window
    {
        private Window? shade;

        public WindowShade()
        {
            // However the dialog is closed, the dimming goes with it.
            Closed += (s, e) => CloseShowShade();
        }

        /// <summary>
        /// The window that is dimmed and that the dialog is centred on.
        /// </summary>
        protected virtual Window? ShadeTarget => Application.Current?.MainWindow;

        public bool? ShowShadeDialog()
        {
            Window? target = ShadeTarget;
            // A hidden or minimised window is not dimmed; the dialog then opens centred on the
            // screen.
            if (target != null && target.IsVisible && target.WindowState != WindowState.Minimized)
            {
                shade = new Window
                {
                    Owner = target,
                    WindowStyle = WindowStyle.None,
                    AllowsTransparency = true,
                    ResizeMode = ResizeMode.NoResize,
                    ShowInTaskbar = false,
                    Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)),
                    Left = target.Left,
                    Top = target.Top,
                    Width = target.ActualWidth,
                    Height = target.ActualHeight,
                    WindowState = target.WindowState
                };
                shade.Show();
                Owner = shade;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            return ShowDialog();
        }

        public void CloseShowShade()
        {
            shade?.Close();
            shade = null;
        }
    }
}
