using System;
using System.Net.Mail;
using System.Windows;

namespace LORRIRIA.Security
{
    public static partial class Secure
    {
        /// <summary>
        /// Mails a notice to the user through the configured mail server, and says whether it was sent.
        /// </summary>
        private static void SendNotice(User user, string subject, string body, string sentMessage, string failedFormat)
        {
            string to = string.IsNullOrWhiteSpace(user.Email) ? string.Empty : " (" + user.Email + ")";
            try
            {
                using (var client = new SmtpClient())
                using (var message = new MailMessage())
                {
                    message.To.Add(user.Email);
                    message.Subject = subject;
                    message.Body = body;
                    client.Send(message);
                }
                MessageBox.Show(string.Format(sentMessage, to));
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(failedFormat, to) + Environment.NewLine + ex.Message);
            }
        }
    }
}
