/*
 * Contract for a queue of outbound items: items are enqueued, fetched in batches of pending or
 * failed ones, then marked sent or failed by their long id, or requeued with an optional schedule
 * time.
 */
using Peltavex.Framework.Communication.Core.Models;
using System;
using System.Collections.Generic;

namespace Peltavex.Framework.Communication.Core.Contracts
{
    public interface ICommunicationQueue
    {
        void Enqueue(CommunicationQueueItem item);
        List<CommunicationQueueItem> GetPending(int topCount);
        List<CommunicationQueueItem> GetFailed(int count);
        void MarkAsSent(long idCommunicationQueue);
        void MarkAsFailed(long idCommunicationQueue, string errorMessage);
        void Requeue(long idCommunicationQueue, DateTime? scheduledAt);
    }
}
