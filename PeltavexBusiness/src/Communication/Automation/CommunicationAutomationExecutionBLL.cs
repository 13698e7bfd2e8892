/*
 * Limits how often an automation may run for each combination of automation key, reference type
 * and reference id. CanExecute reads the last execution record for that combination. It allows a
 * run only after the first eligible date, and only once the interval in days has passed since the
 * last run. RegisterExecution works on the same record, either inserting a first entry or
 * advancing the stored time and count, so a run counts only once it is registered.
 */
using System;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication.Automation;

namespace Peltavex.Business.Communication.Automation
{
    public class CommunicationAutomationExecutionBLL
    {
        private readonly CommunicationAutomationExecutionDAL dal;

        public CommunicationAutomationExecutionBLL()
        {
            dal = new CommunicationAutomationExecutionDAL();
        }

        public bool CanExecute(
            string automationKey,
            string referenceTypeKey,
            string referenceId,
            DateTime firstEligibleDate,
            int intervalDays,
            string connectionString)
        {
            // A zero or negative interval blocks execution entirely rather than allowing unlimited
            // runs.
            if (intervalDays <= 0)
            {
                return false;
            }

            DateTime now = DateTime.Now;

            if (now < firstEligibleDate)
            {
                return false;
            }

            CommunicationAutomationExecutionInfo lastExecution =
                dal.Get(automationKey, referenceTypeKey, referenceId, connectionString);

            if (lastExecution == null)
            {
                return true;
            }

            // Worked example: a last run on day 1 at 10:00 with intervalDays 3 gives day 4 at
            // 10:00; at 09:59 that day this returns false, and at 10:00 it returns true.
            DateTime nextEligibleDate = lastExecution.LastExecutedAt.AddDays(intervalDays);

            return now >= nextEligibleDate;
        }

        public void RegisterExecution(
            string automationKey,
            string referenceTypeKey,
            string referenceId,
            string userName,
            string connectionString)
        {
            CommunicationAutomationExecutionInfo existing =
                dal.Get(automationKey, referenceTypeKey, referenceId, connectionString);

            if (existing == null)
            {
                // A first run starts ExecutionCount at 1 and records "System" as the creator when
                // userName is blank.
                var item = new CommunicationAutomationExecutionInfo
                {
                    AutomationKey = automationKey,
                    ReferenceTypeKey = referenceTypeKey,
                    ReferenceId = referenceId,
                    LastExecutedAt = DateTime.Now,
                    ExecutionCount = 1,
                    IsActive = true,
                    CreateDate = DateTime.Now,
                    CreateUser = string.IsNullOrWhiteSpace(userName) ? "System" : userName
                };

                dal.Insert(item, connectionString);
                return;
            }

            // Later runs add one to the stored count, so 4 becomes 5, and set the last execution
            // time to now; userName is passed here exactly as given.
            dal.UpdateExecution(
                existing.IdCommunicationAutomationExecution,
                DateTime.Now,
                existing.ExecutionCount + 1,
                userName,
                connectionString);
        }
    }
}
