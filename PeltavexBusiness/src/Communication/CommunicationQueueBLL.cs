/*
 * Gives the application one entry point to the message queue table, from adding items and reading
 * batches to moving items between statuses, bulk requeue or delete, and a summary. No method
 * checks its arguments. Each status-dependent method turns the needed CommunicationQueueStatus
 * members into byte constants and passes them to one CommunicationQueueDAL, so the enum alone
 * fixes the stored status codes.
 */
using System;
using System.Collections.Generic;
using Peltavex.Communication;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public class CommunicationQueueBLL
    {

        private readonly CommunicationQueueDAL dal;

        public CommunicationQueueBLL()
        {
            dal = new CommunicationQueueDAL();
        }


        public void Enqueue(CommunicationQueueInfo info, string connectionString)
        {
            dal.Enqueue(info, connectionString);
        }


        public List<CommunicationQueueInfo> GetRecentItems(int count, string connectionString)
        {
            return dal.GetRecentItems(count, connectionString);
        }

        public List<CommunicationQueueInfo> GetPending(int count, string connectionString)
        {
            // The Pending and Processing codes go to the query together. Both are compile-time
            // constants, so changing an enum value changes what is read and written.
            const byte pendingStatus = (byte)CommunicationQueueStatus.Pending;
            const byte processingStatus = (byte)CommunicationQueueStatus.Processing;

            return dal.GetPending(
                count,
                pendingStatus,
                processingStatus,
                connectionString);
        }

        public List<CommunicationQueueInfo> GetFailed(int count, string connectionString)
        {
            const byte failedStatus = (byte)CommunicationQueueStatus.Failed;
            return dal.GetFailed(count, failedStatus, connectionString);
        }

        /// <summary>
        /// The timeout is in minutes and is sent with the Pending and Processing codes; the int
        /// result is the data layer's count, returned unchanged.
        /// </summary>
        public int ReleaseStuckItems(int processingTimeoutMinutes, string connectionString)
        {
            const byte pendingStatus = (byte)CommunicationQueueStatus.Pending;
            const byte processingStatus = (byte)CommunicationQueueStatus.Processing;

            return dal.ReleaseStuckItems(
                processingTimeoutMinutes,
                pendingStatus,
                processingStatus,
                connectionString);
        }

        public void MarkSent(long idCommunicationQueue, string connectionString)
        {
            const byte sentStatus = (byte)CommunicationQueueStatus.Sent;
            dal.MarkSent(idCommunicationQueue, sentStatus, connectionString);
        }

        /// <summary>
        /// The error text and the Failed code are passed in a single call.
        /// </summary>
        public void MarkFailed(
            long idCommunicationQueue,
            string errorMessage,
            string connectionString)
        {
            const byte failedStatus = (byte)CommunicationQueueStatus.Failed;

            dal.MarkFailed(
                idCommunicationQueue,
                errorMessage,
                failedStatus,
                connectionString);
        }

        /// <summary>
        /// A null scheduledAt is forwarded as null together with the Pending code.
        /// </summary>
        public void Requeue(
            long idCommunicationQueue,
            DateTime? scheduledAt,
            string connectionString)
        {
            const byte pendingStatus = (byte)CommunicationQueueStatus.Pending;

            dal.Requeue(
                idCommunicationQueue,
                scheduledAt,
                pendingStatus,
                connectionString);
        }



        /// <summary>
        /// Calls the same data-layer method as GetRecentItems, so both return the same rows for the
        /// same count.
        /// </summary>
        public List<CommunicationQueueInfo> GetQueueItems(int count, string connectionString)
        {
            return dal.GetRecentItems(count, connectionString);
        }

        /// <summary>
        /// Passes both the Pending and Failed codes and a required schedule time; the count is
        /// returned unchanged.
        /// </summary>
        public int RequeueAllFailed(DateTime scheduledAt, string connectionString)
        {
            const byte pendingStatus = (byte)CommunicationQueueStatus.Pending;
            const byte failedStatus = (byte)CommunicationQueueStatus.Failed;
            return dal.RequeueAllFailed(scheduledAt, pendingStatus, failedStatus, connectionString);
        }

        /// <summary>
        /// True when the data layer reports more than zero affected rows: 1 gives true and 0 gives
        /// false. Only the Pending and Failed codes are sent with the id.
        /// </summary>
        public bool Delete(long idCommunicationQueue, string connectionString)
        {
            const byte pendingStatus = (byte)CommunicationQueueStatus.Pending;
            const byte failedStatus = (byte)CommunicationQueueStatus.Failed;
            return dal.Delete(idCommunicationQueue, pendingStatus, failedStatus, connectionString) > 0;
        }

        public int DeleteAllUnsent(string connectionString)
        {
            const byte pendingStatus = (byte)CommunicationQueueStatus.Pending;
            const byte failedStatus = (byte)CommunicationQueueStatus.Failed;
            return dal.DeleteAllUnsent(pendingStatus, failedStatus, connectionString);
        }

        /// <summary>
        /// The Pending, Processing and Failed codes are supplied; Sent is not.
        /// </summary>
        public CommunicationQueueSummaryInfo GetQueueSummary(string connectionString)
        {
            const byte pendingStatus = (byte)CommunicationQueueStatus.Pending;
            const byte processingStatus = (byte)CommunicationQueueStatus.Processing;
            const byte failedStatus = (byte)CommunicationQueueStatus.Failed;
            return dal.GetQueueSummary(pendingStatus, processingStatus, failedStatus, connectionString);
        }

    }
}
