// Stand-in for ActiproSoftware's shared WPF library: resource locations, visual-tree search and the
// day-of-week converter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace ActiproSoftware.Windows
{
    /// <summary>
    /// Builds resource locations.
    /// </summary>
    public static class ResourceHelper
    {
        /// <summary>
        /// Gets the pack URI prefix of the resources compiled into an assembly.
        /// </summary>
        public static string GetLocationUriStringBase(Assembly assembly)
        {
            return "pack://application:,,,/" + assembly.GetName().Name + ";component/";
        }
    }

    internal static class Templates
    {
        /// <summary>
        /// Parses a control template written in the WPF XAML namespace, from its attributes on.
        /// </summary>
        internal static ControlTemplate Parse(string xaml)
        {
            return (ControlTemplate)XamlReader.Parse("<ControlTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" "
                + "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" " + xaml + "</ControlTemplate>");
        }
    }

    internal static class RoutedSources
    {
        /// <summary>
        /// Whether a routed event began in an element's own visual tree, not in content that routes to it as its logical
        /// parent (a tab's document, a button's popup); text (a Run) counts by the element holding it.
        /// </summary>
        internal static bool IsFromOwnTree(this Visual element, object originalSource)
        {
            var source = originalSource as DependencyObject;
            while (source != null && !(source is Visual))
                source = LogicalTreeHelper.GetParent(source);
            return source != null && element.IsAncestorOf(source);
        }
    }
}

namespace ActiproSoftware.Windows.Media
{
    /// <summary>
    /// Visual-tree searches.
    /// </summary>
    public static class VisualTreeHelperExtended
    {
        /// <summary>
        /// Gets every visual descendant of an element that is of the given type.
        /// </summary>
        public static IList<DependencyObject> GetAllDescendants(this DependencyObject element, Type type)
        {
            var result = new List<DependencyObject>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                if (type.IsInstanceOfType(child))
                    result.Add(child);
                result.AddRange(child.GetAllDescendants(type));
            }
            return result;
        }
    }
}

namespace ActiproSoftware.Windows.Data
{
    /// <summary>
    /// Converts a <see cref="DayOfWeek"/> to its name as a format pattern asks for it:
    /// "dddd" the full name, "ddd" the abbreviated name, otherwise the shortest name.
    /// </summary>
    public class DayOfWeekFormatPatternConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DayOfWeek day))
                return null;
            DateTimeFormatInfo info = (culture ?? CultureInfo.CurrentCulture).DateTimeFormat;
            switch ((parameter as string ?? string.Empty).Length)
            {
                case 3:
                    return info.GetAbbreviatedDayName(day);
                case 4:
                    return info.GetDayName(day);
                default:
                    return info.GetShortestDayName(day);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
