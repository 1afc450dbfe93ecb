/*
 * A WPF Button subclass that registers dependency properties for three icon images (normal,
 * mouse-over, pressed), an icon width and height, and a text string, so that XAML styles,
 * templates and bindings can set and read them. It adds no behaviour of its own; each CLR property
 * only forwards to GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValvaTo
{
    public class ButtonImage : Button
    {
        // Using a DependencyProperty as the backing store for NormalIcon.This enables animation, styling, binding, etc...
        public static readonly DependencyProperty NormalIconProperty = DependencyProperty.Register("NormalIcon", typeof(ImageSource), typeof(ButtonImage), new PropertyMetadata(null));
        /// <summary>
        /// Keep the wrappers to GetValue and SetValue alone: XAML and bindings write through the
        /// dependency property and bypass these accessors, so extra logic here would not run for
        /// them.
        /// </summary>
        public ImageSource NormalIcon
        {
            get => (ImageSource)GetValue(NormalIconProperty);
            set => SetValue(NormalIconProperty, value);
        }

        /// <summary>
        /// Metadata without a default leaves the type's default, null here, the same as the
        /// explicit null used for the other two icons.
        /// </summary>
        public static readonly DependencyProperty MouseOverIconProperty = DependencyProperty.Register("MouseOverIcon", typeof(ImageSource), typeof(ButtonImage), new PropertyMetadata());
        public ImageSource MouseOverIcon
        {
            get => (ImageSource)GetValue(MouseOverIconProperty);
            set => SetValue(MouseOverIconProperty, value);
        }


        public static readonly DependencyProperty PressedIconProperty = DependencyProperty.Register("PressedIcon", typeof(ImageSource), typeof(ButtonImage), new PropertyMetadata(null));
        public ImageSource PressedIcon
        {
            get => (ImageSource)GetValue(PressedIconProperty);
            set => SetValue(PressedIconProperty, value);
        }

        /// <summary>
        /// With no default given, IconWidth and IconHeigth start at 0.0 until something sets them.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register("IconWidth", typeof(double), typeof(ButtonImage), new PropertyMetadata());
        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }
        /// <summary>
        /// The registered name must stay spelled IconHeigth, since XAML and bindings find the
        /// property by this string rather than by the wrapper.
        /// </summary>
        public static readonly DependencyProperty IconHeigthProperty = DependencyProperty.Register("IconHeigth", typeof(double), typeof(ButtonImage), new PropertyMetadata());

        public double IconHeigth
        {
            get { return (double)GetValue(IconHeigthProperty); }
            set { SetValue(IconHeigthProperty, value); }
        }

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ButtonImage), new PropertyMetadata());

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

    }
}
