// Stand-in for HandyControl's NotifyIcon (the library is not served here): a tray icon placed in XAML,
// handing on to the Windows Forms tray icon.
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    /// <summary>
    /// Shows a tray icon while it is loaded. A left click raises Click, a double click raises
    /// MouseDoubleClick, and a right click opens its ContextMenu at the mouse.
    /// </summary>
    public class NotifyIcon : FrameworkElement, IDisposable
    {
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            nameof(Click), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NotifyIcon));

        public static readonly RoutedEvent MouseDoubleClickEvent = EventManager.RegisterRoutedEvent(
            nameof(MouseDoubleClick), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NotifyIcon));

        private System.Windows.Forms.NotifyIcon? icon;

        public NotifyIcon()
        {
            Visibility = Visibility.Collapsed;
            Loaded += (s, e) => Show();
        }

        public event RoutedEventHandler Click
        {
            add => AddHandler(ClickEvent, value);
            remove => RemoveHandler(ClickEvent, value);
        }

        public event RoutedEventHandler MouseDoubleClick
        {
            add => AddHandler(MouseDoubleClickEvent, value);
            remove => RemoveHandler(MouseDoubleClickEvent, value);
        }

        private void Show()
        {
            if (icon != null)
            {
                return;
            }
            icon = new System.Windows.Forms.NotifyIcon
            {
                Icon = System.Drawing.Icon.ExtractAssociatedIcon(Environment.ProcessPath!) ?? System.Drawing.SystemIcons.Application,
                Text = Application.Current?.MainWindow?.Title ?? string.Empty,
                Visible = true,
            };
            icon.MouseClick += (s, e) =>
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    RaiseEvent(new RoutedEventArgs(ClickEvent, this));
                }
                else if (e.Button == System.Windows.Forms.MouseButtons.Right && ContextMenu != null)
                {
                    ContextMenu.Placement = PlacementMode.MousePoint;
                    ContextMenu.IsOpen = true;
                    // A menu opened from the tray only closes on an outside click once its window has focus.
                    if (PresentationSource.FromVisual(ContextMenu) is System.Windows.Interop.HwndSource source)
                    {
                        SetForegroundWindow(source.Handle);
                    }
                }
            };
            icon.MouseDoubleClick += (s, e) => RaiseEvent(new RoutedEventArgs(MouseDoubleClickEvent, this));
        }

        /// <summary>
        /// Removes the icon from the notification area.
        /// </summary>
        public void Dispose()
        {
            if (icon != null)
            {
                icon.Visible = false;
                icon.Dispose();
                icon = null;
            }
            GC.SuppressFinalize(this);
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
