using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ValvaTo.Helper
{
    /// <summary>
    /// Win32 calls for taking dropped files through WM_DROPFILES, which an elevated window needs:
    /// OLE drag and drop from a non-elevated Explorer does not reach it.
    /// </summary>
    internal static class NativeMethods
    {
        private const uint MSGFLT_ALLOW = 1;

        [DllImport("ole32.dll")]
        public static extern int RevokeDragDrop(IntPtr hwnd);

        [DllImport("shell32.dll")]
        public static extern void DragAcceptFiles(IntPtr hwnd, bool fAccept);

        /// <summary>
        /// With a null buffer and iFile uint.MaxValue, gives the number of dropped files.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "DragQueryFileW")]
        public static extern uint DragQueryFile(IntPtr hDrop, uint iFile, StringBuilder? lpszFile, int cch);

        [DllImport("shell32.dll")]
        public static extern bool DragQueryPoint(IntPtr hDrop, out Win32Point lppt);

        [DllImport("shell32.dll")]
        public static extern void DragFinish(IntPtr hDrop);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ChangeWindowMessageFilterEx(IntPtr hwnd, uint message, uint action, IntPtr pChangeFilterStruct);

        /// <summary>
        /// Lets WM_DROPFILES, WM_COPYDATA and WM_COPYGLOBALDATA (0x0049) from less privileged
        /// processes through to the window.
        /// </summary>
        public static void ChangeMessageFilter(IntPtr hwnd)
        {
            ChangeWindowMessageFilterEx(hwnd, (uint)WinMsg.WM_DROPFILES, MSGFLT_ALLOW, IntPtr.Zero);
            ChangeWindowMessageFilterEx(hwnd, (uint)WinMsg.WM_COPYDATA, MSGFLT_ALLOW, IntPtr.Zero);
            ChangeWindowMessageFilterEx(hwnd, (uint)WinMsg.WM_COPYGLOBALDATA, MSGFLT_ALLOW, IntPtr.Zero);
        }
    }
}
