/*
 * An items control that adds a Title and an icon image as dependency properties, so its template
 * can bind to them next to the listed items. The static constructor points the default style key
 * at this type, so the theme style for OptionsBox defines its look.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LORRIRIA
{
    /// <summary>
    /// Interactive control to display options as an OptionsBoxItem.
    /// </summary>
    public class OptionsBox : ItemsControl
    {
        /// <summary>
        /// Initializes the <see cref="OptionsBox"/> class.
        /// </summary>
        static OptionsBox()
        {
            // Without this override the control would keep using the ItemsControl default style,
            // and no template would show Title or IconSource.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OptionsBox),new FrameworkPropertyMetadata(typeof(OptionsBox)));
        }

        /// <summary>
        /// Title is typed object so it can hold plain text or any element, and it defaults to null.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title",
                                 typeof(object), typeof(OptionsBox), new PropertyMetadata(null));


        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }


        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register("IconSource",
                                 typeof(ImageSource), typeof(OptionsBox), new PropertyMetadata(null));


        public ImageSource IconSource
        {
            get { return (ImageSource)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }
    }
}
