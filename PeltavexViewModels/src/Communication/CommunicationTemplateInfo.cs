/*
 * Describes a message template for one event and channel, keyed by TemplateKey, with subject and
 * body patterns. EventTitle is carried along for display next to IdCommunicationEvent. IsSystem
 * sits beside IsActive; nothing in this type restricts either flag.
 */
using System;

namespace Peltavex.ViewModels.Communication
{
    public class CommunicationTemplateInfo
    {
        public int IdCommunicationTemplate { get; set; }

        public int IdCommunicationEvent { get; set; }

        public string TemplateKey { get; set; }

        public string TemplateTitle { get; set; }

        public string SubjectTemplate { get; set; }

        public string BodyTemplate { get; set; }

        public string Description { get; set; }

        public string ChannelKey { get; set; }

        public string EventTitle { get; set; }

        public bool IsSystem { get; set; }

        public bool IsActive { get; set; }

        public DateTime CreateDate { get; set; }

        public string CreateUser { get; set; }

        public DateTime? EditDate { get; set; }

        public string EditUser { get; set; }
    }
}
