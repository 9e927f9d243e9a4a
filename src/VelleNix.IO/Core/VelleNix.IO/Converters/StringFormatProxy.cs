using System.Windows;

namespace LORRIRIA
{
    /// <summary>
    /// Provides a string format binding as dependency property
    /// </summary>
    public class StringFormatProxy : FrameworkElement
    {
        /// <summary>
        /// Format dependency property
        /// </summary>
        public static readonly DependencyProperty StringFormatProperty =
            DependencyProperty.Register("StringFormat", typeof(string), typeof(StringFormatProxy), 
            new PropertyMetadata("", new PropertyChangedCallback(DataChanged)));

        /// <summary>
        /// Format string
        /// </summary>
        public string StringFormat
        {
            get { return (string)GetValue(StringFormatProperty); }
            // XAML and bindings call SetValue directly and skip this wrapper, so no logic may be
            // added to these accessors.
            set { SetValue(StringFormatProperty, value); }
        }

        /// <summary>
        /// Source dependency property
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(StringFormatProxy), 
            new PropertyMetadata("", new PropertyChangedCallback(DataChanged)));

        /// <summary>
        /// Source to format
        /// </summary>
        public object Value
        {
            // Defaults to an empty string, not null, so a format set before Value is bound formats
            // "" into the placeholder.
            get { return (object)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Formatted result dependency property
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register("Result", typeof(string), typeof(StringFormatProxy), new PropertyMetadata(null));

        /// <summary>
        /// Invoked when a data property has changed
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">Event arguments</param>
        private static void DataChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            // StringFormat and Value share this callback, so Result follows whichever changes, in
            // any order. It fires only on an actual change, so Result stays null while both keep
            // their defaults.
            StringFormatProxy proxy = sender as StringFormatProxy;
            // A null format leaves Result at its last value; a malformed format makes
            // string.Format throw FormatException out of the callback.
            if (proxy != null)
            {
                // Update the formatted value
                if (proxy.StringFormat != null)
                    proxy.Result = string.Format(proxy.StringFormat, proxy.Value);
            }
        }

        /// <summary>
        /// Formatted result
        /// </summary>
        public string Result
        {
            get { return (string)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }
    }
}
