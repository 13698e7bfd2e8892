/*
 * Implements ICommunicationQueue over CommunicationQueueBLL using the connection string stored at
 * construction. Enqueue turns a framework queue item into a new pending row. GetPending and
 * GetFailed read rows back and copy them field by field into framework items. MarkAsSent,
 * MarkAsFailed and Requeue pass a row id, plus an error message or schedule, straight to the BLL.
 * State changes after enqueueing happen only through these three calls.
 */
using Peltavex.Communication;
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.ViewModels.Communication;
using System;
using System.Collections.Generic;

namespace Peltavex.Business.Communication
{
    public class SqlCommunicationQueue : ICommunicationQueue
    {
        private readonly string connectionString;
        private readonly CommunicationQueueBLL queueBLL;

        /// <summary>
        /// The connection string is stored as given, without the blank check the source classes
        /// make.
        /// </summary>
        public SqlCommunicationQueue(string connectionString)
        {
            this.connectionString = connectionString;
            this.queueBLL = new CommunicationQueueBLL();
        }

        public void Enqueue(CommunicationQueueItem item)
        {
            // A null item throws before anything is written.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // The item supplies only content, routing and ScheduledAt. Status is forced to
            // Pending, RetryCount to 0 and CreatedAt to now, and the processing, sent and error
            // fields are cleared, whatever the item held. IdCommunicationQueue is not copied.
            CommunicationQueueInfo info = new CommunicationQueueInfo
            {
                CorrelationId = item.CorrelationId,
                RuleId = item.RuleId,
                TemplateId = item.TemplateId,
                EventKey = item.EventKey,
                ReferenceTypeKey = item.ReferenceTypeKey,
                ReferenceId = item.ReferenceId,
                ChannelKey = item.ChannelKey,
                ProviderKey = item.ProviderKey,
                SenderNumber = item.SenderNumber,
                RecipientAddress = item.RecipientAddress,
                RecipientName = item.RecipientName,
                Subject = item.Subject,
                Body = item.Body,
                Priority = item.Priority,
                Status = (byte)CommunicationQueueStatus.Pending,
                RetryCount = 0,
                CreatedAt = DateTime.Now,
                ScheduledAt = item.ScheduledAt,
                ProcessingAt = null,
                SentAt = null,
                LastError = null
            };

            queueBLL.Enqueue(info, connectionString);
        }

        /// <summary>
        /// The count goes straight to the BLL, which decides how many rows come back and in what
        /// order.
        /// </summary>
        public List<CommunicationQueueItem> GetPending(int count)
        {
            List<CommunicationQueueInfo> rows = queueBLL.GetPending(count, connectionString);
            List<CommunicationQueueItem> items = new List<CommunicationQueueItem>();

            foreach (CommunicationQueueInfo row in rows)
            {
                // This mapping is identical to the one in GetFailed, so a new column must be added
                // to both.
                items.Add(new CommunicationQueueItem
                {
                    IdCommunicationQueue = row.IdCommunicationQueue,
                    CorrelationId = row.CorrelationId,
                    RuleId = row.RuleId,
                    TemplateId = row.TemplateId,
                    EventKey = row.EventKey,
                    ReferenceTypeKey = row.ReferenceTypeKey,
                    ReferenceId = row.ReferenceId,
                    ChannelKey = row.ChannelKey,
                    ProviderKey = row.ProviderKey,
                    SenderNumber = row.SenderNumber,
                    RecipientAddress = row.RecipientAddress,
                    RecipientName = row.RecipientName,
                    Subject = row.Subject,
                    Body = row.Body,
                    Priority = row.Priority,
                    Status = row.Status,
                    RetryCount = row.RetryCount,
                    CreatedAt = row.CreatedAt,
                    ScheduledAt = row.ScheduledAt,
                    ProcessingAt = row.ProcessingAt,
                    SentAt = row.SentAt,
                    LastError = row.LastError
                });
            }

            return items;
        }

        /// <summary>
        /// Returns the BLL's failed rows, with every field mapped as in GetPending.
        /// </summary>
        public List<CommunicationQueueItem> GetFailed(int count)
        {
            List<CommunicationQueueInfo> rows = queueBLL.GetFailed(count, connectionString);
            List<CommunicationQueueItem> items = new List<CommunicationQueueItem>();

            foreach (CommunicationQueueInfo row in rows)
            {
                items.Add(new CommunicationQueueItem
                {
                    IdCommunicationQueue = row.IdCommunicationQueue,
                    CorrelationId = row.CorrelationId,
                    RuleId = row.RuleId,
                    TemplateId = row.TemplateId,
                    EventKey = row.EventKey,
                    ReferenceTypeKey = row.ReferenceTypeKey,
                    ReferenceId = row.ReferenceId,
                    ChannelKey = row.ChannelKey,
                    ProviderKey = row.ProviderKey,
                    SenderNumber = row.SenderNumber,
                    RecipientAddress = row.RecipientAddress,
                    RecipientName = row.RecipientName,
                    Subject = row.Subject,
                    Body = row.Body,
                    Priority = row.Priority,
                    Status = row.Status,
                    RetryCount = row.RetryCount,
                    CreatedAt = row.CreatedAt,
                    ScheduledAt = row.ScheduledAt,
                    ProcessingAt = row.ProcessingAt,
                    SentAt = row.SentAt,
                    LastError = row.LastError
                });
            }

            return items;
        }

        /// <summary>
        /// Only the row id is passed; the BLL sets whatever marks the row as sent.
        /// </summary>
        public void MarkAsSent(long idCommunicationQueue)
        {
            queueBLL.MarkSent(idCommunicationQueue, connectionString);
        }

        /// <summary>
        /// The error message goes to the BLL together with the id.
        /// </summary>
        public void MarkAsFailed(long idCommunicationQueue, string errorMessage)
        {
            queueBLL.MarkFailed(idCommunicationQueue, errorMessage, connectionString);
        }

        /// <summary>
        /// scheduledAt may be null; what null means is decided by the BLL.
        /// </summary>
        public void Requeue(long idCommunicationQueue, DateTime? scheduledAt)
        {
            queueBLL.Requeue(idCommunicationQueue, scheduledAt, connectionString);
        }
    }
}
