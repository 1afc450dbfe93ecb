using System.Runtime.InteropServices;

namespace ValvaTo;

/// <summary>
/// Start-up settings for ludp.dll's initialize2, in this field order. The strings are UTF-16 arrays
/// inside the struct, so StructureToPtr with fDeleteOld on a fresh block has no pointer to free.
/// bool is a 4-byte BOOL.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct LUDP_CONFIG
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string AppToken;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string AppVersionName;
    public uint AppVersionCode;
    public bool CustomProxy;
    public int LogLevel;
    public uint CacheMaxSize;
}
