/*
 * Records when and how often an automation last ran for one referenced record. The record is
 * identified by automation key, reference type and a text reference id, and the class also holds
 * audit fields.
 */
using System;

namespace Peltavex.ViewModels.Communication.Automation
{
    public class CommunicationAutomationExecutionInfo
    {
        public long IdCommunicationAutomationExecution { get; set; }
        public string AutomationKey { get; set; }
        public string ReferenceTypeKey { get; set; }
        public string ReferenceId { get; set; }
        /// <summary>
        /// Because this is non-nullable, an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime LastExecutedAt { get; set; }
        public int ExecutionCount { get; set; }
        public bool IsActive { get; set; }
        public DateTime CreateDate { get; set; }
        public string CreateUser { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string ModifyUser { get; set; }
    }
}
