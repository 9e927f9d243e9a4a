using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converter to convert collection of Tab items to the max width of their contents
    /// </summary>
    public sealed class TabMaxWidthConverter : IValueConverter
    {
        private static readonly TabMaxWidthConverter instance = new TabMaxWidthConverter();

        /// <summary>
        /// Returns a static instance of this class
        /// </summary>
        public static TabMaxWidthConverter Instance => instance;

        /// <summary>
        /// Converts a collection of Tab items into the max width of their contents
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Expects the Items of a TabControl; null or any other type gives null.
            ItemCollection Tabs = value as ItemCollection;            
            if (Tabs == null)
                return null;

            double test = 0;
            // Every item must be a TabItem; the hard cast throws for anything else, such as data
            // objects supplied through ItemsSource. Tabs added later do not rerun this, since the
            // bound collection instance stays the same.
            foreach (var tab in Tabs)
            {
                var item = ((TabItem)tab).Content as FrameworkElement;
                if (item != null)
                {
                    // Content not measured yet gets unbounded width and a height of 1 to find its
                    // natural width; content already measured keeps the size from its own layout
                    // pass.
                    if (!item.IsMeasureValid)
                      item.Measure(new Size(int.MaxValue, 1));
                     
                    // Content that is not a FrameworkElement, such as a plain string, is skipped;
                    // with none measured the result is 0.
                    var thisWidth = item.DesiredSize.Width;
                    if (test < thisWidth)
                        test = thisWidth;
                }
            }

            return test;
        }

        /// <summary>
        /// ConvertBack is not supported
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
