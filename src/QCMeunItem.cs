/*
 * Extends MenuItem with four extra dependency properties that templates and bindings can read: two
 * visibility flags, a check flag and an icon. Each CLR wrapper only forwards to GetValue or
 * SetValue, so WPF bindings and styles that set the properties directly skip the wrappers. No
 * property registers a change callback, so setting a value only stores it for whatever reads it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValvaTo
{
    public class QCMeunItem : MenuItem
    {
        /// <summary>
        /// The default is Collapsed, so the toggle element stays hidden unless a style, binding or
        /// caller sets it to Visible.
        /// </summary>
        public static readonly DependencyProperty ShowToggleButtonProperty = DependencyProperty.Register("ShowToggleButton", typeof(Visibility), typeof(QCMeunItem), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty NormalIconProperty = DependencyProperty.Register("NormalIcon", typeof(ImageSource), typeof(QCMeunItem), new PropertyMetadata(null));

        public static readonly DependencyProperty ShowUpdateTagProperty = DependencyProperty.Register("ShowUpdateTag", typeof(Visibility), typeof(QCMeunItem), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// IsCheck is its own property, apart from MenuItem.IsChecked. It defaults to false, and
        /// setting it does not change the checked state of the base MenuItem.
        /// </summary>
        public static readonly DependencyProperty IsCheckProperty = DependencyProperty.Register("IsCheck", typeof(bool), typeof(QCMeunItem), new PropertyMetadata(false));
        public Visibility ShowToggleButton
        {
            get
            {
                return (Visibility)this.GetValue(ShowToggleButtonProperty);
            }
            set
            {
                this.SetValue(ShowToggleButtonProperty, value);
            }
        }

        public Visibility ShowUpdateTag
        {
            get
            {
                return (Visibility)this.GetValue(ShowUpdateTagProperty);
            }
            set
            {
                this.SetValue(ShowUpdateTagProperty, value);
            }
        }

        public bool IsCheck
        {
            get
            {
                return (bool)this.GetValue(IsCheckProperty);
            }
            set
            {
                this.SetValue(IsCheckProperty, value);
            }
        }

        /// <summary>
        /// 正常显示图片,作用替换Header
        /// </summary>
        public ImageSource NormalIcon
        {
            // The default is null, so a template that reads it shows no image until one is
            // assigned.
            get { return (ImageSource)GetValue(NormalIconProperty); }
            set
            {
                this.SetValue(NormalIconProperty, value);
            }
        }
    }
}
