/*
 * Stores one message template belonging to an event, with its id, title, text and active flag.
 */
namespace Peltavex.Framework.Communication.Core.Models
{
    public class CommunicationTemplateDefinition
    {
        public int IdCommunicationTemplate { get; set; }

        public int IdCommunicationEvent { get; set; }

        public string TemplateTitle { get; set; }

        public string TemplateText { get; set; }

        public bool IsActive { get; set; }
    }
}
