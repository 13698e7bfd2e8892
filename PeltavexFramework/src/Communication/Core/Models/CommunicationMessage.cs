/*
 * Holds what a provider needs to deliver one message: recipient, sender address, subject, body,
 * channel key and provider key. The constructor makes Recipient non-null.
 */
namespace Peltavex.Framework.Communication.Core.Models
{
    public class CommunicationMessage
    {
        public CommunicationRecipient Recipient { get; set; }

        public string SenderAddress { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public string ChannelKey { get; set; }

        public string ProviderKey { get; set; }

        public CommunicationMessage()
        {
            Recipient = new CommunicationRecipient();
        }
    }
}
