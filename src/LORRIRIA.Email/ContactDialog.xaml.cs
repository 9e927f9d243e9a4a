/*
 * Edits a clone of the given contact, or of a new one, so the caller's contact is unchanged unless
 * it reads Contact after OK. OK requires an e-mail address.
 */
using System.Windows;
using MTControls;

namespace LORRIRIA.Email
{
    /// <summary>
    /// Adds a contact to the address book, or edits a copy of one.
    /// </summary>
    public partial class ContactDialog : IconlessWindow
    {
        public ContactDialog() : this(new Contact())
        {
        }

        public ContactDialog(Contact contact)
        {
            InitializeComponent();
            DataContext = Contact = (Contact)contact.Clone();
        }

        public Contact Contact { get; private set; }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Pushes text still being typed into the binding before it is checked.
            Helpers.UpdateFocusedTextBox();
            if (string.IsNullOrWhiteSpace(Contact.Email))
            {
                txtEmail.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(Contact.Display))
                Contact.Display = (Contact.First + " " + Contact.Last).Trim();
            DialogResult = true;
        }
    }
}
