/*
 * A user control that shows text and lets the user edit it in place in a TextBox. Text is trimmed
 * when set, and oldText holds the value from when editing began. Escape uses it to revert, and
 * finishing uses it to decide whether to raise TextChanged. Edit mode is possible only while
 * IsEditable is true. The TextBox's Loaded, LostFocus, KeyDown and mouse handlers drive the flow,
 * and txt is assigned only in Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LORRIRIA
{
	/// <summary>
	/// Interaction logic for EditableText.xaml
	/// </summary>
	public partial class EditableText : UserControl
	{
        #region Members

        /// <summary>
        /// Snapshot of the text when editing began; null until Text is first set or the text box
        /// loads.
        /// </summary>
        private string oldText = null;

        /// <summary>
        /// Set to true on load; after Return raises LostFocus it is read again, and false keeps the
        /// box in edit mode.
        /// </summary>
        private bool isValid;

        private TextBox txt;

        #endregion

        #region Dependancy Properties

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(EditableText), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(EditableText), new PropertyMetadata(true));
        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(EditableText), new PropertyMetadata(false));
        /// <summary>
        /// The default "{0}" shows the text unchanged.
        /// </summary>
        public static readonly DependencyProperty TextFormatProperty = DependencyProperty.Register("TextFormat", typeof(string), typeof(EditableText), new PropertyMetadata("{0}"));

        #endregion

        #region Events

        public event RoutedEventHandler TextChanged;

        #endregion

        #region Event Handlers

        void OnTextChanged()
        {
            if (TextChanged != null)
                TextChanged(this, new RoutedEventArgs());
        }

        #endregion

        #region Properties

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                // Null becomes empty, and "  abc " becomes "abc". Bindings write the dependency
                // property directly and skip this wrapper.
                string newVal = string.Empty;
                if(value != null)
                    newVal = value.Trim();
                // Only the first assignment seeds the snapshot.
                if (oldText == null)
                    oldText = newVal;
                SetValue(TextProperty, newVal);
            }
        }

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public bool IsInEditMode
        {
            // Reads false whenever IsEditable is false, even if true is stored.
            get { return IsEditable && (bool)GetValue(IsInEditModeProperty); }
            set
            {
                if (IsEditable)
                {
                    // Entering edit mode snapshots the current text; while not editable, the
                    // assignment is ignored.
                    if (value)
                        oldText = Text;
                    SetValue(IsInEditModeProperty, value);
                }
            }
        }

        public string TextFormat
        {
            get { return (string)GetValue(TextFormatProperty); }
            set
            {
                // An empty format is replaced by "{0}"; null is stored as given.
                if (value == string.Empty)
                    value = "{0}";
                SetValue(TextFormatProperty, value);
            }
        }

        
        public string FormattedText
        {
            get
            {
                // Example: TextFormat "Name: {0}" and Text "x" give "Name: x".
                return string.Format(TextFormat, Text);
            }
        }

        public bool IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }


        public bool IsTextFocused
        {
            get { return txt.IsFocused; }
        }

        #endregion

        #region Constructors

        public EditableText()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            IsValid = true;
            oldText = Text; // edit mode may be set through a binding, which passes the setter
            txt = sender as TextBox;
            // Cancels dragging the text out of the box; ordinary clipboard copy is not affected.
            DataObject.AddCopyingHandler(txt, (a,b) => { if (b.IsDragDrop) b.CancelCommand(); });
            // Focus plus select-all means the first keystroke replaces the whole text.
            txt.Focus();
            txt.SelectAll();
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            FinalizeText();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Remove unneeded white space
                Text = Text.Trim();

                // Raising LostFocus before checking IsValid gives handlers a chance to reject the
                // text.
                OnLostFocus(e);
                if (!IsValid)
                {
                    // On invalid text the box keeps focus and stays in edit mode, and the key is
                    // left unhandled.
                    txt.Focus();
                    txt.SelectAll();
                    return;
                }
                FinalizeText();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Reverts to the snapshot and leaves edit mode without going through FinalizeText,
                // so TextChanged is not raised.
                Text = oldText;
                IsInEditMode = false;
                e.Handled = true;
            }

            // all other characters are handled elsewhere
        }

        private void FinalizeText()
        {
            // Remove unneeded white space
            Text = Text.Trim();

            // Fire the text changed event if the text has changed
            if (oldText != null && string.Compare(Text, oldText, true) != 0)
                OnTextChanged();

            IsInEditMode = false;
        }

        #endregion

        #region Operator Overrides

        public override string ToString()
        {
            return Text;
        }

        #endregion

        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsInEditMode && txt != null)
            {
                // A click places the caret at the nearest character with an empty selection.
                txt.Select(txt.GetCharacterIndexFromPoint(Mouse.GetPosition(txt), true), 0);
            }
        }

        private void TextBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsInEditMode && txt != null)
            {
                // Example: selection start 2, length 5 shows an I-beam only for index 3 to 5. The
                // event is marked handled whenever in edit mode.
                var index = txt.GetCharacterIndexFromPoint(Mouse.GetPosition(txt), false);
                if (index > txt.SelectionStart && index < txt.SelectionStart + txt.SelectionLength - 1)
                    txt.Cursor = Cursors.IBeam;
                e.Handled = true;
            }
        }
    }
}
