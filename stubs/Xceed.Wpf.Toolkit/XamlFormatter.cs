// Stand-in for the Xceed WPF Toolkit: the rich text box's text formatters, here the XAML one.
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Reads and writes a flow document as text.
    /// </summary>
    public interface ITextFormatter
    {
        string GetText(FlowDocument document);
        void SetText(FlowDocument document, string text);
    }

    /// <summary>
    /// Writes a flow document's content as a XAML section and reads it back.
    /// </summary>
    public class XamlFormatter : ITextFormatter
    {
        public string GetText(FlowDocument document)
        {
            TextRange range = new TextRange(document.ContentStart, document.ContentEnd);
            using (MemoryStream stream = new MemoryStream())
            {
                range.Save(stream, DataFormats.Xaml);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public void SetText(FlowDocument document, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                document.Blocks.Clear();
                return;
            }
            TextRange range = new TextRange(document.ContentStart, document.ContentEnd);
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
            {
                range.Load(stream, DataFormats.Xaml);
            }
        }
    }
}
