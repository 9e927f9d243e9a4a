/*
 * Holds one e-mail to send: its recipients, subject and body, and whether the body is HTML; the
 * constructor sets all of these.
 */
using System.Collections.Generic;

namespace LORRIRIA
{
    /// <summary>
    /// An e-mail to send: its recipients, subject and body.
    /// </summary>
    internal class OutgoingMessage
    {
        public OutgoingMessage(IEnumerable<string> recipients, string subject, string body, bool isHtml)
        {
            // The recipients are copied, so later changes to the passed sequence do not reach the
            // message.
            Recipients = new List<string>(recipients);
            Subject = subject;
            Body = body;
            IsHtml = isHtml;
        }

        public List<string> Recipients { get; private set; }
        public string Subject { get; private set; }
        public string Body { get; private set; }
        public bool IsHtml { get; private set; }
    }
}
