using System.Windows.Controls.Primitives;

namespace ValvaTo.Component
{
    /// <summary>
    /// The audio-output toggle of MainView, the toggle counterpart of ButtonImage.
    /// </summary>
    public class ToggleButtonImage : ToggleButton
    {
    }
}
