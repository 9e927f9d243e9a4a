using System;

namespace LORRIRIA.Security
{
    public partial class Signature
    {
        /// <summary>
        /// The user's signature, now, with the meaning the user gave it.
        /// </summary>
        internal Signature(User user, string comment, bool changesAccepted)
        {
            UserName = user.Username;
            FirstName = user.FirstName;
            LastName = user.LastName;
            UserID = user.UserID;
            Comment = comment;
            ChangesAccepted = changesAccepted;
            SignTime = DateTime.Now;
        }
    }
}
