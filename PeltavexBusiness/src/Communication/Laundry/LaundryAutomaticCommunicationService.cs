/*
 * Finds laundry invoices that are due an uncollected-order reminder and publishes one reminder for
 * each eligible invoice. It returns the total number of queued messages. Candidates come from the
 * reminder data layer. For each candidate, the automation execution logic decides whether it may
 * run, the laundry communication service publishes it, and the execution is registered only when
 * that publish succeeded and queued at least one message. A failed or empty publish therefore
 * leaves no execution recorded for that invoice.
 */
using Peltavex.Business.Communication.Automation;
using Peltavex.DataLayer.Communication.Laundry;
using Peltavex.Framework.Communication.Core.Models;
using System;
using System.Collections.Generic;

namespace Peltavex.Business.Communication.Laundry
{
    public class LaundryAutomaticCommunicationService
    {
        /// <summary>
        /// Both keys go unchanged to CanExecute and to RegisterExecution, so the check and the
        /// record always use the same identity together with the invoice id.
        /// </summary>
        private const string AutomationKey = "Laundry.UncollectedReminder";
        private const string ReferenceTypeKey = "LaundryInvoice";

        private readonly LaundryUncollectedReminderDAL reminderDal;
        private readonly CommunicationAutomationExecutionBLL executionBLL;
        private readonly LaundryCommunicationService communicationService;

        public LaundryAutomaticCommunicationService()
        {
            reminderDal = new LaundryUncollectedReminderDAL();
            executionBLL = new CommunicationAutomationExecutionBLL();
            communicationService = new LaundryCommunicationService();
        }

        public int Process(int intervalDays, string userName, string connectionString)
        {
            // A zero or negative interval returns 0 before any candidates are queried.
            if (intervalDays <= 0)
            {
                return 0;
            }

            List<Peltavex.ViewModels.Communication.Laundry.LaundryUncollectedReminderInfo> rows =
                reminderDal.GetCandidates(intervalDays, connectionString);

            int totalQueued = 0;

            foreach (Peltavex.ViewModels.Communication.Laundry.LaundryUncollectedReminderInfo row in rows)
            {
                string referenceId = row.InvoiceId.ToString();
                // The reminder's scheduled time is the ready time plus the interval. For example,
                // with intervalDays 3 it is exactly three days after ReadyDateTime, time of day
                // included.
                DateTime scheduledFor = row.ReadyDateTime.AddDays(intervalDays);

                if (!executionBLL.CanExecute(
                    AutomationKey,
                    ReferenceTypeKey,
                    referenceId,
                    scheduledFor,
                    intervalDays,
                    connectionString))
                {
                    continue;
                }

                // Only the dates are compared, so the time of day is ignored. A row ready late
                // yesterday evening gives 1 when run early this morning.
                int days = (DateTime.Now.Date - row.ReadyDateTime.Date).Days;

                Peltavex.Framework.Communication.Core.Models.CommunicationPublishResult result =
                    communicationService.PublishUncollectedReminder(
                        row.InvoiceId,
                        row.InvoiceNumber,
                        row.PersonName,
                        row.Mobile,
                        row.ReadyDateTime.ToString("yyyy/MM/dd"),
                        days,
                        connectionString);

                // A successful result with zero queued messages is neither registered nor counted.
                if (result.IsSuccess && result.QueuedMessageCount > 0)
                {
                    executionBLL.RegisterExecution(
                        AutomationKey,
                        ReferenceTypeKey,
                        referenceId,
                        userName,
                        connectionString);

                    totalQueued += result.QueuedMessageCount;
                }
            }

            return totalQueued;
        }
    }
}
