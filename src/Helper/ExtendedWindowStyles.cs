/*
 * Win32 extended window style flag constants, combinable by bitwise OR.
 */
namespace ValvaTo.Helper
{
    public static class ExtendedWindowStyles
    {
        public const int WS_EX_TOOLWINDOW = 0x00000080;
        public const int WS_EX_APPWINDOW = 0x00040000;
    }
}
