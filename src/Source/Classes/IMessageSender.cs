using System;

namespace LORRIRIA
{
    /// <summary>
    /// Sends outgoing messages.
    /// </summary>
    internal interface IMessageSender : IDisposable
    {
        /// <summary>
        /// Senders are disposable, so whoever creates one owns it and must dispose it after
        /// sending.
        /// </summary>
        void Send(OutgoingMessage message);
    }
}
