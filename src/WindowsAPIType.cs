/*
 * Names matching WMI class names for memory, processor, disk, product, monitor, video and
 * operating system.
 */
namespace ValvaTo
{
    public enum WindowsAPIType
    {
        /// <summary>
        /// 内存
        /// </summary>
        Win32_PhysicalMemory,

        Win32_Processor,

        win32_DiskDrive,

        Win32_ComputerSystemProduct,

        Win32_DesktopMonitor,

        Win32_VideoController,
        Win32_OperatingSystem
    }
}
