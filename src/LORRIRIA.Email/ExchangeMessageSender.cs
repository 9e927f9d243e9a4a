/*
 * Sends each message through Exchange Web Services. It uses a service built once per sender from
 * the configured server URL, the SMTP user name and the stored password, with the protocol version
 * fixed to Exchange 2010 SP2.
 */
using System;
using Microsoft.Exchange.WebServices.Data;
using LORRIRIA.Properties;

namespace LORRIRIA.Email
{
    /// <summary>
    /// Sends messages through the Exchange server of the preferences.
    /// </summary>
    internal sealed class ExchangeMessageSender : IMessageSender
    {
        private readonly ExchangeService _service;

        public ExchangeMessageSender()
        {
            _service = new ExchangeService(ExchangeVersion.Exchange2010_SP2)
            {
                Url = new Uri(Settings.Default.ExchangeServerUrl),
                Credentials = new WebCredentials(Settings.Default.SMTPUsername, EmailHelper.Password),
            };
        }

        public void Send(OutgoingMessage message)
        {
            var email = new EmailMessage(_service)
            {
                Subject = message.Subject,
                Body = new MessageBody(message.IsHtml ? BodyType.HTML : BodyType.Text, message.Body),
            };
            // Every recipient goes on the To line.
            email.ToRecipients.AddRange(message.Recipients);
            email.Send();
        }

        /// <summary>
        /// Nothing here needs releasing; the method only satisfies IMessageSender.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
