// Stand-in for Microsoft's Exchange Web Services managed API: sending a message through an Exchange server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    /// <summary>
    /// This stub defines only one version, unlike the managed API, which lists several Exchange
    /// releases.
    /// </summary>
    public enum ExchangeVersion
    {
        Exchange2010_SP2,
    }

    public enum BodyType
    {
        HTML,
        Text,
    }

    public class WebCredentials
    {
        public WebCredentials(string username, string password)
        {
            Credentials = new NetworkCredential(username, password);
        }

        internal NetworkCredential Credentials { get; private set; }
    }

    public class ExchangeService
    {
        public ExchangeService(ExchangeVersion version)
        {
            RequestedServerVersion = version;
        }

        public ExchangeVersion RequestedServerVersion { get; private set; }
        public Uri Url { get; set; }
        public WebCredentials Credentials { get; set; }
    }

    public class MessageBody
    {
        public MessageBody(BodyType bodyType, string text)
        {
            BodyType = bodyType;
            Text = text;
        }

        public BodyType BodyType { get; private set; }
        public string Text { get; private set; }
    }

    /// <summary>
    /// Recipients here are plain address strings, unlike the managed API, whose collection holds
    /// EmailAddress objects.
    /// </summary>
    public class EmailAddressCollection : List<string>
    {
    }

    /// <summary>
    /// A message sent by the server's CreateItem operation.
    /// </summary>
    public class EmailMessage
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace T = "http://schemas.microsoft.com/exchange/services/2006/types";
        private static readonly XNamespace M = "http://schemas.microsoft.com/exchange/services/2006/messages";
        private readonly ExchangeService _service;

        public EmailMessage(ExchangeService service)
        {
            _service = service;
            ToRecipients = new EmailAddressCollection();
        }

        public string Subject { get; set; }
        public MessageBody Body { get; set; }
        public EmailAddressCollection ToRecipients { get; private set; }

        public void Send()
        {
            var message = new XElement(T + "Message",
                new XElement(T + "Subject", Subject ?? string.Empty),
                new XElement(T + "Body", new XAttribute("BodyType", Body == null ? BodyType.Text : Body.BodyType), Body == null ? string.Empty : Body.Text),
                new XElement(T + "ToRecipients", ToRecipients.Select(a => new XElement(T + "Mailbox", new XElement(T + "EmailAddress", a)))));
            var envelope = new XDocument(new XElement(Soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", Soap), new XAttribute(XNamespace.Xmlns + "t", T), new XAttribute(XNamespace.Xmlns + "m", M),
                new XElement(Soap + "Header", new XElement(T + "RequestServerVersion", new XAttribute("Version", _service.RequestedServerVersion))),
                new XElement(Soap + "Body", new XElement(M + "CreateItem", new XAttribute("MessageDisposition", "SendOnly"), new XElement(M + "Items", message)))));

            var request = (HttpWebRequest)WebRequest.Create(_service.Url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            if (_service.Credentials != null)
                request.Credentials = _service.Credentials.Credentials;
            byte[] content = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            using (Stream stream = request.GetRequestStream())
                stream.Write(content, 0, content.Length);
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                var error = XDocument.Parse(reader.ReadToEnd()).Descendants().FirstOrDefault(e => (string)e.Attribute("ResponseClass") == "Error");
                // An error response raises InvalidOperationException in this stub, where the
                // managed API throws ServiceResponseException.
                if (error != null)
                    throw new InvalidOperationException((string)error.Element(M + "MessageText") ?? "The server refused the message.");
            }
        }
    }
}
