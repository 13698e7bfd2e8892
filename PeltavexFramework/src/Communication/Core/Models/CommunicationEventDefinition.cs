/*
 * Describes one configured communication event: its numeric id, the key it is published under, a
 * title, a description and an active flag.
 */
namespace Peltavex.Framework.Communication.Core.Models
{
    public class CommunicationEventDefinition
    {
        public int IdCommunicationEvent { get; set; }

        public string EventKey { get; set; }

        public string EventTitle { get; set; }

        public string Description { get; set; }

        public bool IsActive { get; set; }
    }
}
