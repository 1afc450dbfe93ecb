/*
 * Names of hardware properties, from display size to processor core count.
 */
using System;

namespace ValvaTo;

public enum WindowsAPIKeys
{
    Name,

    VideoProcessor,

    AdapterRAM,
    ScreenWidth,
    ScreenHeight,
    Version,

    Size,

    Capacity,

    NumberOfCores
}
