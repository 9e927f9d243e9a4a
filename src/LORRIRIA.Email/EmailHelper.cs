using System.Collections.Generic;
using System.Threading.Tasks;
using LORRIRIA.Properties;

namespace LORRIRIA.Email
{
    /// <summary>
    /// Sends e-mail through the server that the preferences configure (SMTP or Exchange).
    /// </summary>
    public static class EmailHelper
    {
        public static void Send(string recipient, string subject, string body, bool isHtml)
        {
            Send(new[] { recipient }, subject, body, isHtml);
        }

        public static void Send(IEnumerable<string> recipients, string subject, string body, bool isHtml)
        {
            using (IMessageSender sender = CreateSender())
            {
                sender.Send(new OutgoingMessage(recipients, subject, body, isHtml));
            }
        }

        public static Task SendAsync(string recipient, string subject, string body)
        {
            return Task.Run(() => Send(recipient, subject, body, false)); // off the window thread, whatever task it is asked from
        }

        /// <summary>The password of the e-mail account, decrypted when stored encrypted.</summary>
        internal static string Password
        {
            get
            {
                string password = Settings.Default.SMTPPassword;
                return Settings.Default.PassE && !string.IsNullOrEmpty(password) ? password.Decrypt() : password;
            }
        }

        private static IMessageSender CreateSender()
        {
            if ((EmailConfigType)Settings.Default.EmailConfigType == EmailConfigType.Exchange)
                return new ExchangeMessageSender();
            return new SmtpMessageSender();
        }
    }
}
