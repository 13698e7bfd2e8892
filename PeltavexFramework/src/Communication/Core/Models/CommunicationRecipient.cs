/*
 * Identifies one recipient by id and display name, with a mobile number and an email address.
 */
namespace Peltavex.Framework.Communication.Core.Models
{
    public class CommunicationRecipient
    {
        public string RecipientId { get; set; }

        public string DisplayName { get; set; }

        public string Mobile { get; set; }

        public string Email { get; set; }
    }
}
