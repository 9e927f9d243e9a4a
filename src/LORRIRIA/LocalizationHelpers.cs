using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    /// <summary>
    /// Puts localized strings into the properties of controls, commands and view models.
    /// </summary>
    public static class LocalizationHelpers
    {
        private static readonly string[] TextProperties = { "Header", "Label", "Content", "Text", "Title" };

        /// <summary>
        /// The cultures that the user interface has strings for.
        /// </summary>
        public static IEnumerable<CultureInfo> SupportedCultures
        {
            get
            {
                return CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                    .Where(c => c.Name == "en" || (c.Name.Length > 0 && Resources.ResourceManager.GetResourceSet(c, true, false) != null));
            }
        }

        /// <summary>
        /// Sets a property of the target to the localized string of a key. When <paramref name="propertyName"/>
        /// names a string property of the target, that property gets the string (or the key itself when it is
        /// not a resource name, i.e. already the text). Otherwise <paramref name="propertyName"/> names the
        /// dictionary of the key, and the text property of a command view model, or of an element whose key is
        /// qualified with its dictionary ("Dictionary:Key", the key itself when it is not a resource name), gets
        /// the string: Header, Label, Content, Text or Title.
        /// </summary>
        public static void BindLocalizedStringToObject(this object target, string key, string propertyName)
        {
            if (target == null || string.IsNullOrEmpty(key))
                return;
            string name = key.Substring(key.LastIndexOfAny(new[] { ':', '.' }) + 1);
            string text = name.Length > 0 ? Resources.ResourceManager.GetString(name, Resources.Culture) : null;
            bool qualified = key.IndexOf(':') >= 0;

            PropertyInfo property = string.IsNullOrEmpty(propertyName) ? null : target.GetType().GetProperty(propertyName);
            if (property == null || !property.CanWrite || !property.PropertyType.IsAssignableFrom(typeof(string)))
            {
                if (text == null && !(target is DependencyObject && qualified))
                    return;
                if (target is CommandViewModel command)
                {
                    command.Name = text;
                    return;
                }
                if (!qualified)
                    return;
                property = TextProperties.Select(p => target.GetType().GetProperty(p)).FirstOrDefault(p => p != null && p.CanWrite && p.PropertyType.IsAssignableFrom(typeof(string)));
                if (property == null)
                    return;
            }
            if (text == null && !string.IsNullOrEmpty(property.GetValue(target, null) as string))
                return; // a key that is not a resource name leaves the text the target has
            property.SetValue(target, text ?? (qualified ? name : key), null);
        }
    }

    /// <summary>
    /// Names the command property that each kind of localized command text goes to.
    /// </summary>
    public sealed class LocalizationSingleton
    {
        private static readonly LocalizationSingleton _instance = new LocalizationSingleton();

        private LocalizationSingleton()
        {
        }

        public static LocalizationSingleton Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The property that shows a command's name.
        /// </summary>
        public string FriendlyNames
        {
            get { return "Label"; }
        }

        /// <summary>
        /// The property that shows what a command does.
        /// </summary>
        public string CommandDescriptions
        {
            get { return "ScreenTipDescription"; }
        }

        /// <summary>
        /// The property that shows a command's shortcut keys.
        /// </summary>
        public string InputGestureText
        {
            get { return "ScreenTipFooter"; }
        }
    }
}
