// Stand-in for WPFLocalizeExtension: the {lex:Loc Key} markup extension and the FELoc element, which show the
// localized string of a key.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;

[assembly: XmlnsDefinition("http://wpflocalizeextension.codeplex.com", "WPFLocalizeExtension.Extensions")]

namespace WPFLocalizeExtension.Extensions
{
    /// <summary>
    /// Provides the localized string of its key.
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class LocExtension : MarkupExtension
    {
        public LocExtension(string key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return LocalizeDictionary.Instance.GetLocalizedString(Key);
        }
    }

    /// <summary>
    /// An element whose content is the localized string of its key.
    /// </summary>
    public class FELoc : ContentControl
    {
        public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key", typeof(string), typeof(FELoc),
            new PropertyMetadata(null, (d, e) => ((FELoc)d).Content = LocalizeDictionary.Instance.GetLocalizedString((string)e.NewValue)));

        public string Key
        {
            get { return (string)GetValue(KeyProperty); }
            set { SetValue(KeyProperty, value); }
        }
    }
}
