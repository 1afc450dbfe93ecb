/*
 * Declares enums for device kinds, taskbar edge placement and log severity levels.
 */
namespace ValvaTo;
public enum PhysicalDeviceType : int
{
    NONE,
    IWB,
    MC,
    PC,
}

public enum TaskbarLocation
{
    Top = 0,
    Left = 1,
    Right = 2,
    Bottom = 3,
    NotFound = 4,
}


internal enum logLevel
{
    info,
    debug,
    warning,
    error
}
