using System;
using System.Windows;

namespace LORRIRIA.Security
{
    public static partial class Secure
    {
        /// <summary>
        /// Mails a notice to the user through the mail server of the options, and says whether it was sent.
        /// </summary>
        private static bool SendNotice(User user, string subject, string body, string sentMessage, string failedFormat)
        {
            string to = string.IsNullOrWhiteSpace(user.Email) ? string.Empty : " (" + user.Email + ")";
            try
            {
                Email.EmailHelper.Send(user.Email, subject, body, false);
                MessageBox.Show(string.Format(sentMessage, to));
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(failedFormat, to) + Environment.NewLine + ex.GetInnerMessage()); // as the e-mail test shows it
                return false;
            }
        }
    }
}
