// Stand-in for the Xceed WPF Toolkit: its RichTextBox, the WPF rich text box with a Text property
// kept in step with the document through a text formatter.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A rich text editor whose Text is its document written by its TextFormatter.
    /// </summary>
    public class RichTextBox : System.Windows.Controls.RichTextBox
    {
        private bool _preventDocumentUpdate;
        private bool _preventTextUpdate;
        private ITextFormatter _textFormatter;

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(RichTextBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextPropertyChanged, CoerceTextProperty, true, UpdateSourceTrigger.LostFocus));

        /// <summary>
        /// The document as text, in the format of the TextFormatter.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Reads and writes the document as Text; the only formatter here is the XAML one.
        /// </summary>
        public ITextFormatter TextFormatter
        {
            get
            {
                if (_textFormatter == null)
                {
                    _textFormatter = new XamlFormatter();
                }
                return _textFormatter;
            }
            set
            {
                if (_textFormatter == value)
                {
                    return;
                }
                _textFormatter = value;
                UpdateDocumentFromText();
            }
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RichTextBox)d).UpdateDocumentFromText();
        }

        private static object CoerceTextProperty(DependencyObject d, object value)
        {
            return value ?? string.Empty;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            UpdateTextFromDocument();
        }

        private void UpdateTextFromDocument()
        {
            if (_preventTextUpdate)
            {
                return;
            }
            _preventDocumentUpdate = true;
            SetCurrentValue(TextProperty, TextFormatter.GetText(Document));
            _preventDocumentUpdate = false;
        }

        private void UpdateDocumentFromText()
        {
            if (_preventDocumentUpdate)
            {
                return;
            }
            _preventTextUpdate = true;
            TextFormatter.SetText(Document, Text);
            _preventTextUpdate = false;
        }
    }
}
