// Stand-in for WPFLocalizeExtension: the dictionary that holds the culture of the localized user interface
// and reads the localized strings from the program's resources.
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace WPFLocalizeExtension.Engine
{
    /// <summary>
    /// Holds the culture that the user interface is localized in.
    /// </summary>
    public sealed class LocalizeDictionary
    {
        private const string ResourcesSuffix = ".Properties.Resources.resources";
        private static readonly LocalizeDictionary _instance = new LocalizeDictionary();
        private ResourceManager _resources;

        private LocalizeDictionary()
        {
            Culture = Thread.CurrentThread.CurrentUICulture;
        }

        public static LocalizeDictionary Instance
        {
            get { return _instance; }
        }

        public static CultureInfo CurrentCulture
        {
            get { return Instance.Culture; }
        }

        public CultureInfo Culture { get; set; }

        /// <summary>
        /// Returns the string for the key from the program's Properties.Resources, or the key when there is none.
        /// </summary>
        internal string GetLocalizedString(string key)
        {
            if (_resources == null)
            {
                Assembly assembly = Assembly.GetEntryAssembly();
                string name = assembly?.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(ResourcesSuffix));
                if (name == null)
                    return key;
                _resources = new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly);
            }
            return _resources.GetString(key, Culture) ?? key;
        }
    }
}
