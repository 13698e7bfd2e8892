/*
 * Describes a communication event that rules and templates refer to by IdCommunicationEvent. It
 * carries an active flag and audit fields; EditDate and EditUser stay empty until an edit is
 * recorded.
 */
using System;

namespace Peltavex.ViewModels.Communication
{
    public class CommunicationEventInfo
    {
        public int IdCommunicationEvent { get; set; }

        public string EventKey { get; set; }

        public string EventTitle { get; set; }

        public string Description { get; set; }

        public bool IsActive { get; set; }

        public DateTime CreateDate { get; set; }

        public string CreateUser { get; set; }

        public DateTime? EditDate { get; set; }

        public string EditUser { get; set; }
    }
}
