using System;
using System.Runtime.Serialization;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Security
{
    /// <summary>
    /// This class is used to create the signature data that is added to reports when a user
    /// enters their password to confirm/lock the report.
    /// </summary>
    [Serializable]
    public partial class Signature : ISerializable
    {
        #region Fields
        /// <summary>
        /// These strings are the keys in the stored data. The deserializing constructor matches
        /// entries by these names, so renaming one makes older data fall into the default case and
        /// leaves that field at its default.
        /// </summary>
        private const string USERNAME = "UserName";
        private const string FIRSTNAME = "FirstName";
        private const string LASTNAME = "LastName";
        private const string COMMENT = "Comment";
        private const string USERID = "UserID";
        private const string SIGNTIME = "SignTime";
        private const string ISLOCKED = "IsLocked";
        private const string CHANGESACCEPTED = "ChangesAccepted";

        private string m_username;
        private string m_firstName;
        private string m_lastName;
        private string m_comment;
        private long m_userID;
        private DateTime m_signedTime;
        private bool m_isLocked;
        private bool m_changesAccepted;
        #endregion

        #region Propeties
        /// <summary>
        /// Gets/sets the user's user login name.
        /// </summary>
        public string UserName
        {
            get { return this.m_username; }
            private set { this.m_username = value; }
        }

        /// <summary>
        /// Gets/sets the user's first name.
        /// </summary>
        public string FirstName
        {
            get { return this.m_firstName; }
            private set { this.m_firstName = value; }
        }

        /// <summary>
        /// Gets/sets the user's last name.
        /// </summary>
        public string LastName
        {
            get { return this.m_lastName; }
            private set { this.m_lastName = value; }
        }

        /// <summary>
        /// Gets/sets the comment the signing user entered. This is optional and if not
        /// provided this will be empty.
        /// </summary>
        public string Comment
        {
            get { return this.m_comment; }
            private set { this.m_comment = value; }
        }

        /// <summary>
        /// Gets/sets the unique ID for the user.
        /// </summary>
        private long UserID
        {
            // Private, but still written by GetObjectData and restored on load, so the ID travels
            // with the stored signature.
            get { return this.m_userID; }
            set { this.m_userID = value; }
        }

        /// <summary>
        /// Gets the date/time the user signed. This is stored as a UTC date/time so that regardless
        /// of the time zone a signed report is viewed in, it can be displayed in the context of
        /// that time zone.
        /// </summary>
        public DateTime SignTime
        {
            get { return this.m_signedTime; }
            private set { this.m_signedTime = value; }
        }

        /// <summary>
        /// Gets the user's full name.
        /// </summary>
        public string FullName
        {
            // Example: "Ann" and "Lee" give "Ann Lee". A null part formats as empty, so a missing
            // first name gives " Lee" with a leading space.
            get { return string.Format("{0} {1}", this.FirstName, this.LastName); }
        }

        /// <summary>
        /// Gets whether the signature indicates that the report was locked.
        /// </summary>
        public bool IsLocked
        {
            get { return this.m_isLocked; }
            private set { this.m_isLocked = value; }
        }

        /// <summary>
        /// Gets whether the signature indicates that the report had any changes committed/accepted.
        /// </summary>
        public bool ChangesAccepted
        {
            get { return this.m_changesAccepted; }
            private set { this.m_changesAccepted = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Only the lock flag changes. The signer, comment and sign time stay as they were.
        /// </summary>
        internal void Lock()
        {
            //If the user is locking the report.
            this.IsLocked = true;
        }

        internal void Unlock()
        {
            //If the user is unlocking the report.
            this.IsLocked = false;
        }

        /// <summary>
        /// Saves the signature information so it can be serialized.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(USERNAME, this.UserName);
            info.AddValue(FIRSTNAME, this.FirstName);
            info.AddValue(LASTNAME, this.LastName);
            info.AddValue(USERID, this.UserID);
            info.AddValue(COMMENT, this.Comment);
            // Stored in UTC and converted back to local time on load. A value whose Kind is
            // Unspecified is treated as local here.
            info.AddValue(SIGNTIME, this.SignTime.ToUniversalTime());
            info.AddValue(ISLOCKED, this.IsLocked);
            info.AddValue(CHANGESACCEPTED, this.ChangesAccepted);
        }

        /// <summary>
        /// Deserializes the signature information.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private Signature(SerializationInfo info, StreamingContext context)
        {
            //Initialize class.
            foreach (var i in info)
            {
                //Check value.
                switch (i.Name)
                {
                    // The loop visits only entries present in the data. A key that is absent
                    // leaves its field at the default (null, 0, DateTime.MinValue or false)
                    // instead of throwing, as a direct Get call for a missing name would.
                    case USERNAME:
                        this.UserName = info.GetString(USERNAME);
                        break;
                    case FIRSTNAME:
                        this.FirstName = info.GetString(FIRSTNAME);
                        break;
                    case LASTNAME:
                        this.LastName = info.GetString(LASTNAME);
                        break;
                    case USERID:
                        this.UserID = info.GetInt64(USERID);
                        break;
                    case COMMENT:
                        this.Comment = info.GetString(COMMENT);
                        break;
                    case SIGNTIME:
                        var date = info.GetDateTime(SIGNTIME);
                        // The stored UTC value becomes local time, so SignTime in memory is local
                        // after a round trip.
                        this.SignTime = date.ToLocalTime();
                        break;
                    case ISLOCKED:
                        this.IsLocked = info.GetBoolean(ISLOCKED);
                        break;
                    case CHANGESACCEPTED:
                        this.ChangesAccepted = info.GetBoolean(CHANGESACCEPTED);
                        break;
                    // Unknown names are ignored, so data that carries extra entries still loads.
                    default:
                        break;
                }
            }
        }

        public byte[] Serialize()
        {
            //Serialize the information.
            return SerializerHelper.SerializeToDB(this);
        }

        /// <summary>
        /// Returns null both for null input and when the data does not deserialize to a Signature.
        /// </summary>
        public static Signature Deserialize(byte[] datas)
        {
            //See if data is valid.
            if (datas == null)
                return null;

            //Convert the info.
            return SerializerHelper.DeserializeFromDB(datas) as Signature;
        }

        /// <summary>
        /// A null signature yields null rather than an exception, the counterpart of Deserialize.
        /// </summary>
        public static byte[] Serialize(Signature toSerialize)
        {
            //See if we can serialize it.
            if (toSerialize == null)
                return null;

            return toSerialize.Serialize();
        }

        public override string ToString()
        {
            //Create string.
            return this.FirstName + " " + this.LastName;
        }
        #endregion
    }
}
