// Stand-in for the maker's MTControls library: a binding that formats in the current culture.
using System.Globalization;
using System.Windows.Data;

namespace MTControls
{
    /// <summary>
    /// A binding whose converter culture is the current culture instead of the XAML language.
    /// </summary>
    public class CultureAwareBinding : Binding
    {
        public CultureAwareBinding()
        {
            ConverterCulture = CultureInfo.CurrentCulture;
        }

        public CultureAwareBinding(string path)
            : base(path)
        {
            ConverterCulture = CultureInfo.CurrentCulture;
        }
    }
}
