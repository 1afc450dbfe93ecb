/*
 * Two 32-bit integer coordinates kept in declared order for native marshaling.
 */
using System.Runtime.InteropServices;

namespace ValvaTo;

[StructLayout(LayoutKind.Sequential)]
internal struct Win32Point
{
    public int X;
    public int Y;
}
