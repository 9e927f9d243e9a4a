// Stand-in for the Xceed WPF Toolkit: its RichTextBox, here the WPF rich text box itself.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A rich text editor.
    /// </summary>
    public class RichTextBox : System.Windows.Controls.RichTextBox
    {
    }
}
