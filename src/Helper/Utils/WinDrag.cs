/*
 * Holds a window handle, a process id and a private drag point, all three set together by the
 * constructor.
 */
using System;

namespace ValvaTo.Helper.Utils
{
    public class WinDrag
    {
        public IntPtr Wind = IntPtr.Zero;
        public int ProcId = 0;
        System.Drawing.Point DragPoint = System.Drawing.Point.Empty;

        public WinDrag(IntPtr wind, System.Drawing.Point dragPoint, int procId)
        {
            Wind = wind;
            DragPoint = dragPoint;
            ProcId = procId;
        }
    }
}
