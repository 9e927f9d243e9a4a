/*
 * Supplies a theme catalog that maps theme names to XAML resource dictionaries in a "themes/"
 * folder of the assembly that holds this class. The list is built on the first read of
 * DictionaryReferences and kept in a static field, so every instance shares one array. A theme can
 * be listed in more than one dictionary. Warning 1591, about missing XML doc comments on public
 * members, is turned off for this file and restored at its end.
 */
#pragma warning disable 1591

namespace LORRIRIA {
    
    
    public class CustomThemeCatalog : ActiproSoftware.Windows.Themes.ThemeCatalogBase {
        /// <summary>
        /// Static cache shared by all instances; it stays null until the getter first runs.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<ActiproSoftware.Windows.Themes.ThemedResourceDictionaryReference> dictionaryReferences;
        
        public override System.Collections.Generic.IEnumerable<ActiproSoftware.Windows.Themes.ThemedResourceDictionaryReference> DictionaryReferences {
            get {
                // The array is built only while the cache is null; later reads skip straight to
                // the return.
                if ((dictionaryReferences == null)) {
                    // Base location string of the executing assembly plus "themes/", so for
                    // example the first entry points at that base followed by
                    // "themes/Generic.xaml".
                    string uriString = (ActiproSoftware.Windows.ResourceHelper.GetLocationUriStringBase(System.Reflection.Assembly.GetExecutingAssembly()) + "themes/");
                    // Four references: Office2007Black and Office2007Blue are each listed under
                    // both Generic.xaml and Office2007.xaml, while Default and AutumnSunset appear
                    // only under Custom.xaml.
                    dictionaryReferences = new ActiproSoftware.Windows.Themes.ThemedResourceDictionaryReference[] {
                            new ActiproSoftware.Windows.Themes.ThemedResourceDictionaryReference {
                                    // RelativeOrAbsolute lets the Uri accept the combined string
                                    // whether the base turns out relative or absolute.
                                    LocationUri = new System.Uri((uriString + "Generic.xaml"), System.UriKind.RelativeOrAbsolute),
                                    Themes = new string[] {
                                            ActiproSoftware.Windows.Themes.ThemeName.Office2007Black.ToString(),
                                            ActiproSoftware.Windows.Themes.ThemeName.Office2007Blue.ToString()},
                                },
                            new ActiproSoftware.Windows.Themes.ThemedResourceDictionaryReference {
                                    LocationUri = new System.Uri((uriString + "Vista.xaml"), System.UriKind.RelativeOrAbsolute),
                                    Themes = new string[] {
                                            ActiproSoftware.Windows.Themes.ThemeName.VistaAqua.ToString()},
                                },
                            new ActiproSoftware.Windows.Themes.ThemedResourceDictionaryReference {
                                    LocationUri = new System.Uri((uriString + "Office2007.xaml"), System.UriKind.RelativeOrAbsolute),
                                    Themes = new string[] {
                                            ActiproSoftware.Windows.Themes.ThemeName.Office2007Black.ToString(),
                                            ActiproSoftware.Windows.Themes.ThemeName.Office2007Blue.ToString(),
                                            ActiproSoftware.Windows.Themes.ThemeName.Office2007BlueVista.ToString(),
                                            ActiproSoftware.Windows.Themes.ThemeName.Office2007Silver.ToString(),
                                            ActiproSoftware.Windows.Themes.ThemeName.Office2007SilverVista.ToString(),
                                            ActiproSoftware.Windows.Themes.ThemeName.Office2007Aqua.ToString(),
                                            ActiproSoftware.Windows.Themes.ThemeName.Office2007AquaVista.ToString(),
                                            ActiproSoftware.Windows.Themes.ThemeName.Expression.ToString(),
                                            ActiproSoftware.Windows.Themes.ThemeName.Expression2.ToString()},
                                },
                            new ActiproSoftware.Windows.Themes.ThemedResourceDictionaryReference {
                                    LocationUri = new System.Uri((uriString + "Custom.xaml"), System.UriKind.RelativeOrAbsolute),
                                    Themes = new string[] {
                                            ActiproSoftware.Windows.Themes.ThemeName.Default.ToString(),
                                            ActiproSoftware.Windows.Themes.ThemeName.AutumnSunset.ToString()},
                                }};
                }
                // Every call returns the same cached array instance.
                return dictionaryReferences;
            }
        }
    }
}

#pragma warning restore 1591
