/*
 * Sends messages over SMTP with a client built from the preference settings. Credentials are set
 * only when a user name is stored, and Dispose releases the client.
 */
using System.Net;
using System.Net.Mail;
using LORRIRIA.Properties;

namespace LORRIRIA.Email
{
    /// <summary>
    /// Sends messages to the SMTP server of the preferences.
    /// </summary>
    internal sealed class SmtpMessageSender : IMessageSender
    {
        private readonly SmtpClient _client;

        public SmtpMessageSender()
        {
            Settings settings = Settings.Default;
            _client = new SmtpClient(settings.SMTPServerName, settings.SMTPPort) { EnableSsl = settings.SMTPUseSSL };
            if (!string.IsNullOrEmpty(settings.SMTPUsername))
                _client.Credentials = new NetworkCredential(settings.SMTPUsername, EmailHelper.Password);
        }

        public void Send(OutgoingMessage message)
        {
            string from = Settings.Default.SMTPFromAddress;
            // An empty from-address falls back to the user name. If both are empty, the
            // MailAddress constructor throws before anything is sent.
            using (var mail = new MailMessage { From = new MailAddress(string.IsNullOrEmpty(from) ? Settings.Default.SMTPUsername : from), Subject = message.Subject, Body = message.Body, IsBodyHtml = message.IsHtml })
            {
                // Every recipient goes on the To line.
                foreach (string recipient in message.Recipients)
                    mail.To.Add(recipient);
                _client.Send(mail);
            }
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
