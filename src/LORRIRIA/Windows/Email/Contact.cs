using System;

namespace LORRIRIA.Email
{
    /// <summary>
    /// Encapsulation of an Exchange Server contact
    /// </summary>
    [Serializable]
    public class Contact : IEquatable<Contact>, ICloneable
    {

        #region Member Variables
        string _first;

        string _last;

        string _display;

        string _email;

        string _phone;
        #endregion

        #region Constructors

        /// <summary>
        /// Create an empty EWSContact, to edit in the contact editing wizard
        /// </summary>
        public Contact()
        {
            var s = string.Empty;
            // All fields start empty rather than null, so ToString and GetHashCode work on a new
            // contact.
            _phone = _email = _display = _last = _first = s;
        }
        #endregion


        #region Properties
        /// <summary>
        /// The first name
        /// </summary>
        public string First
        {
            get { return _first; }
            set { _first = value; }
        }

        /// <summary>
        /// The last name
        /// </summary>
        public string Last
        {
            get { return _last; }
            set { _last = value; }
        }

        /// <summary>
        /// The display name
        /// </summary>
        public string Display
        {
            get { return _display; }
            set { _display = value; }
        }

        /// <summary>
        /// The email address, required for Server contacts
        /// </summary>
        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        /// <summary>
        /// The phone number
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }


        #endregion



        #region Operators

        /// <summary>
        /// Return this contact's name for display in ItemsControl
        /// </summary>
        public override string ToString()
        {
            // For example, Display "Ann" and Email "x" give "Ann (x)".
            return string.Format("{0} ({1})", Display, Email);
        }
        #endregion



        /// <summary>
        /// Equality depends on Email alone. Names and phone are ignored, so two entries with the
        /// same address count as one contact.
        /// </summary>
        public bool Equals(Contact other)
        {
            return Email.CompareTo(other.Email) == 0;
        }

        public override bool Equals(object obj) // lists and boxes compare by this, and a copy read from another file is the same contact
        {
            var other = obj as Contact;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashes only Email, which keeps it consistent with Equals. A null Email hashes like
            // an empty string.
            return (Email ?? string.Empty).GetHashCode();
        }

        #region ICloneable Members

        /// <summary>
        /// Copies field by field. Every field is an immutable string, so the copy shares no mutable
        /// state.
        /// </summary>
        public object Clone()
        {
            var c = new Contact();
            c.First = First;
            c.Last = Last;
            c.Display = Display;
            c.Email = Email;
            c.Phone = Phone;
            return c;
        }

        #endregion
    }
}
