/*
 * Pointer pair whose sequential layout keeps field order for native marshaling.
 */
using System;
using System.Runtime.InteropServices;

namespace ValvaTo;

[StructLayout(LayoutKind.Sequential)]
public struct ParamPair
{
    public IntPtr Key;
    public IntPtr Value;
}
