// Stand-in for ActiproSoftware's WPF themes: theme names, theme catalogs and the theme manager that
// merges the current theme's dictionaries into the application resources.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ActiproSoftware.Windows.Themes
{
    /// <summary>
    /// The names of the themes.
    /// </summary>
    public enum ThemeName
    {
        Default,
        AutumnSunset,
        Expression,
        Expression2,
        Metro,
        Office2007Aqua,
        Office2007AquaVista,
        Office2007Black,
        Office2007Blue,
        Office2007BlueVista,
        Office2007Silver,
        Office2007SilverVista,
        Office2016,
        Office2016Touch,
        VistaAqua,
        VistaToVS2008Bridge
    }

    /// <summary>
    /// A resource dictionary location and the themes it belongs to.
    /// </summary>
    public class ThemedResourceDictionaryReference
    {
        public Uri LocationUri { get; set; }

        public string[] Themes { get; set; }
    }

    /// <summary>
    /// A set of resource dictionaries, each for some themes.
    /// </summary>
    public abstract class ThemeCatalogBase
    {
        public abstract IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences { get; }
    }

    /// <summary>
    /// Applies the current theme: the dictionaries that the registered catalogs list for it are merged
    /// into the application resources.
    /// </summary>
    public static class ThemeManager
    {
        private static readonly List<ThemeCatalogBase> catalogs = new List<ThemeCatalogBase>();
        private static readonly List<ResourceDictionary> applied = new List<ResourceDictionary>();
        private static string currentTheme;

        public static event EventHandler CurrentThemeChanged;

        public static string CurrentTheme
        {
            get { return currentTheme; }
            set
            {
                currentTheme = value;
                Apply();
                CurrentThemeChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static void RegisterThemeCatalog(ThemeCatalogBase catalog)
        {
            catalogs.Add(catalog);
            Apply();
        }

        private static void Apply()
        {
            if (Application.Current == null)
                return;
            var merged = Application.Current.Resources.MergedDictionaries;
            foreach (var dictionary in applied)
                merged.Remove(dictionary);
            applied.Clear();
            if (currentTheme == null)
                return;
            foreach (var reference in catalogs.SelectMany(c => c.DictionaryReferences).Where(r => r.Themes != null && r.Themes.Contains(currentTheme)))
            {
                var dictionary = new ResourceDictionary { Source = reference.LocationUri };
                applied.Add(dictionary);
                merged.Add(dictionary);
            }
        }
    }
}
