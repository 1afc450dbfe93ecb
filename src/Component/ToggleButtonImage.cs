using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ValvaTo.Component
{
    /// <summary>
    /// Toggle button exposing separate icons for the unchecked and checked states, meant to be
    /// consumed by a control template, like ButtonImage.
    /// </summary>
    public class ToggleButtonImage : ToggleButton
    {
        public static readonly DependencyProperty NormalIconProperty = DependencyProperty.Register("NormalIcon", typeof(ImageSource), typeof(ToggleButtonImage), new PropertyMetadata(null));
        public ImageSource NormalIcon
        {
            get => (ImageSource)GetValue(NormalIconProperty);
            set => SetValue(NormalIconProperty, value);
        }

        public static readonly DependencyProperty CheckedIconProperty = DependencyProperty.Register("CheckedIcon", typeof(ImageSource), typeof(ToggleButtonImage), new PropertyMetadata(null));
        public ImageSource CheckedIcon
        {
            get => (ImageSource)GetValue(CheckedIconProperty);
            set => SetValue(CheckedIconProperty, value);
        }
    }
}
