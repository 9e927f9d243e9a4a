/*
 * A content control that adds a string Header next to its content. The static constructor points
 * the default style key at this type, so the theme style for OptionsBoxItem draws it.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA
{
    /// <summary>
    /// Interactive control that displays a header and content.
    /// </summary>
    public class OptionsBoxItem : ContentControl
    {
        /// <summary>
        /// Initializes the <see cref="OptionsBoxItem"/> class.
        /// </summary>
        static OptionsBoxItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OptionsBoxItem),new FrameworkPropertyMetadata(typeof(OptionsBoxItem)));
        }

        /// <summary>
        /// Header defaults to an empty string rather than null, and AffectsRender makes each change
        /// redraw the control.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register
            ("Header", typeof(string), typeof(OptionsBoxItem), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));

        public string Header
        {
            get { return (string)this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }
    }
}
