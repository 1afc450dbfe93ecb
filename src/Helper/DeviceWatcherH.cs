using System;
using System.Threading;
using Windows.Devices.Bluetooth;
using Windows.Devices.Enumeration;

namespace ValvaTo.Helper
{
    /// <summary>
    /// Watches for this PC's Bluetooth adapter.
    /// </summary>
    public static class DeviceWatcherH
    {
        private static DeviceWatcher? watcher;
        private static Action? onReady;

        /// <summary>
        /// Calls onReady once, on the watcher's thread, as soon as a Bluetooth adapter is present
        /// and enabled, then stops watching.
        /// </summary>
        public static void start(Action onReady)
        {
            DeviceWatcherH.onReady = onReady;
            watcher = DeviceInformation.CreateWatcher(BluetoothAdapter.GetDeviceSelector());
            watcher.Added += (sender, info) =>
            {
                if (info.IsEnabled)
                {
                    Ready(sender);
                }
            };
            watcher.Updated += (sender, update) =>
            {
                if (update.Properties.TryGetValue("System.Devices.InterfaceEnabled", out var enabled) && enabled is true)
                {
                    Ready(sender);
                }
            };
            watcher.Start();
        }

        private static void Ready(DeviceWatcher sender)
        {
            Action? ready = Interlocked.Exchange(ref onReady, null);
            if (ready == null)
            {
                return;
            }
            sender.Stop();
            ready();
        }
    }
}
