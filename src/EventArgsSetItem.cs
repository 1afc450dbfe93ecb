/*
 * Event data carrying an integer ShowType and a UIElement, both passed to the constructor and
 * writable afterwards.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ValvaTo
{
    public class EventArgsSetItem : EventArgs
    {
        public EventArgsSetItem(int showType, UIElement uc)
        {
            this.ShowType = showType;
            this.UC = uc;
        }

        public int ShowType { get; set; }
        public UIElement UC { get; set; }
    }
}
