/*
 * Holds counts of pending, processing and failed queue entries for a summary view.
 */
namespace Peltavex.ViewModels.Communication
{
    public class CommunicationQueueSummaryInfo
    {
        public int PendingCount { get; set; }

        public int ProcessingCount { get; set; }

        public int FailedCount { get; set; }
    }
}
