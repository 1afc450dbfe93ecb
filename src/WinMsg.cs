/*
 * Win32 window message and system-command identifiers as unsigned values, written partly in hex
 * and partly in decimal, so a message number can be cast to this enum and switched on.
 */
namespace ValvaTo;

public enum WinMsg : uint
{
    /// <summary>
    /// WM_APP (0x8000) and WM_USER (1024 = 0x0400) mark where application-defined message numbers
    /// begin.
    /// </summary>
    WM_APP = 0x8000,
    WM_LBUTTONDOWN = 0x201,
    WM_MOUSEMOVE = 0x200,
    WM_DESTROY = 0x0002,
    WM_NCMOUSEMOVE = 0x00A0,
    WM_NCLBUTTONDOWN = 0x00A1,
    WM_NCCALCSIZE = 0x0083,
    WM_NCHITTEST = 0x0084,
    WM_NCPAINT = 0x0085,
    WM_SETCURSOR = 0x0020,
    WM_SIZE = 0x0005,
    WM_SIZING = 0x0214,
    WM_SYSCOMMAND = 0x0112,
    WM_MOVING = 0x0216,
    WM_MOVE = 3,
    WM_DWMCOMPOSITIONCHANGED = 0x031E,
    WM_LBUTTONDBLCLK = 0x0203,
    WM_KEYDOWN = 0x0100,
    WM_KEYUP = 0x0101,
    WM_SHOWWINDOW = 24,
    WM_DISPLAYCHANGE = 0x007E,
    WM_WTSSESSION_CHANGE = 689,
    WM_MOUSELEAVE = 675,
    WM_ACTIVATE = 6,
    WM_PAINT = 0x000F,
    WM_CLOSE = 0x0010,
    WM_ERASEBKGND = 0x0014,
    WM_CREATE = 1,
    WM_MOUSEACTIVATE = 33,
    WM_APPCOMMAND = 793,
    WM_INPUT = 0xFF,
    WM_DEVICECHANGE = 537,
    /// <summary>
    /// These two are command codes carried in the wParam of WM_SYSCOMMAND, not message numbers
    /// themselves.
    /// </summary>
    SC_SCREENSAVE = 0xF140,
    SC_MONITORPOWER = 0xF170,
    WM_WINDOWPOSCHANGING = 0x0046,
    WM_WINDOWPOSCHANGED = 0x0047,
    WM_COPYDATA = 74,
    WM_SYSCHAR = 262,
    WM_COMMAND = 273,
    WM_MBUTTONDOWN = 519,
    WM_MBUTTONUP = 520,
    WM_LBUTTONUP = 514,
    WM_RBUTTONDOWN = 516,
    WM_RBUTTONUP = 517,
    WM_MOUSEWHEEL = 522,
    WM_MOUSEHOVER = 673,
    WM_XBUTTONDOWN = 523,
    WM_XBUTTONUP = 524,
    WM_USER = 1024,
    WM_COPYGLOBALDATA = 73,
    WM_DROPFILES = 563,
    /// <summary>
    /// Aliases: 0x0112 and 1024 each have two names here, so ToString on those values may print
    /// either.
    /// </summary>
    WM_Taskbar_Close = WM_SYSCOMMAND,
    WM_ExitFormMsg = WM_USER,
    WM_CHAR = 258,
}
