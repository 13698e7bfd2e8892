/*
 * Tests the communication queue on a fresh test database. Items are enqueued, claimed in batches
 * by GetPending, then settled with MarkSent or MarkFailed, and the summary, failed and recent
 * lists are checked against those moves. The second test returns failed and stuck items to pending
 * and deletes what was never sent. Every call takes the connection string of the TestDatabase,
 * which is disposed when each test ends.
 */
using System;
using System.Linq;
using Peltavex.Business.Communication;
using Peltavex.ViewModels.Communication;
using Xunit;

namespace Peltavex.Tests
{
    // Job 3: inspect and tidy the queue.
    public class CommunicationQueueTests
    {
        /// <summary>
        /// Builds an unsaved SMS item. Each call gets a new CorrelationId, which lets the first
        /// test match a stored row back to the item it enqueued.
        /// </summary>
        private static CommunicationQueueInfo Item(int priority, string mobile)
        {
            return new CommunicationQueueInfo
            {
                CorrelationId = Guid.NewGuid(),
                EventKey = "Person.Created",
                ChannelKey = "Sms",
                ProviderKey = "Kavenegar",
                RecipientAddress = mobile,
                Body = "متن " + mobile,
                Priority = priority
            };
        }

        [Fact]
        public void PendingItemsAreClaimedByPriorityThenMarked()
        {
            using (var db = new TestDatabase())
            {
                var bll = new CommunicationQueueBLL();
                CommunicationQueueInfo first = Item(50, "09120000001");
                bll.Enqueue(first, db.ConnectionString);
                bll.Enqueue(Item(10, "09120000002"), db.ConnectionString);
                bll.Enqueue(Item(30, "09120000003"), db.ConnectionString);

                // Asking for 2 of the priorities 50, 10 and 30 claims the 10 and 30 items, so
                // smaller Priority values are claimed first. The OrderBy only fixes the order the
                // asserts compare in.
                var claimed = bll.GetPending(2, db.ConnectionString).OrderBy(x => x.Priority).ToList();

                Assert.Equal(new[] { "09120000002", "09120000003" }, claimed.Select(x => x.RecipientAddress));
                // Claiming changes the stored rows: each claimed item comes back with Status 3 and
                // a ProcessingAt time.
                Assert.All(claimed, x => Assert.Equal(3, x.Status));
                Assert.All(claimed, x => Assert.NotNull(x.ProcessingAt));

                bll.MarkSent(claimed[0].IdCommunicationQueue, db.ConnectionString);
                bll.MarkFailed(claimed[1].IdCommunicationQueue, "خطای ارسال", db.ConnectionString);

                CommunicationQueueSummaryInfo summary = bll.GetQueueSummary(db.ConnectionString);
                // Only the priority-50 item is still pending, and once marked, neither claimed
                // item counts as processing.
                Assert.Equal(1, summary.PendingCount);
                Assert.Equal(0, summary.ProcessingCount);
                Assert.Equal(1, summary.FailedCount);

                CommunicationQueueInfo failed = Assert.Single(bll.GetFailed(10, db.ConnectionString));
                Assert.Equal("خطای ارسال", failed.LastError);
                Assert.Equal(1, failed.RetryCount);
                Assert.Equal(first.CorrelationId, bll.GetRecentItems(10, db.ConnectionString).Single(x => x.Priority == 50).CorrelationId);
            }
        }

        [Fact]
        public void FailedAndStuckItemsGoBackToPendingAndUnsentOnesAreDeleted()
        {
            using (var db = new TestDatabase())
            {
                var bll = new CommunicationQueueBLL();
                for (int i = 1; i <= 4; i++)
                {
                    bll.Enqueue(Item(i, "0912000000" + i), db.ConnectionString);
                }

                // Priorities 1 to 4 were enqueued, so this claims 1, 2 and 3 and leaves 4 pending.
                // The claimed three are then sent, failed and left processing.
                var claimed = bll.GetPending(3, db.ConnectionString).OrderBy(x => x.Priority).ToList();
                bll.MarkSent(claimed[0].IdCommunicationQueue, db.ConnectionString);
                bll.MarkFailed(claimed[1].IdCommunicationQueue, "خطا", db.ConnectionString);

                // Moves the still-processing item's ProcessingAt back ten minutes, past the
                // threshold of 5 given to ReleaseStuckItems.
                db.Execute(
                    "UPDATE Com_CommunicationQueue SET ProcessingAt = @At WHERE IdCommunicationQueue = @Id",
                    ("@At", DateTime.Now.AddMinutes(-10)),
                    ("@Id", claimed[2].IdCommunicationQueue));
                Assert.Equal(1, bll.ReleaseStuckItems(5, db.ConnectionString));
                // Finds nothing, because the first call already returned that item to pending.
                Assert.Equal(0, bll.ReleaseStuckItems(5, db.ConnectionString));
                bll.Requeue(claimed[1].IdCommunicationQueue, null, db.ConnectionString);
                // Pending now holds the released item, the requeued failed one and item 4. With no
                // failed row left, RequeueAllFailed returns 0.
                Assert.Equal(3, bll.GetQueueSummary(db.ConnectionString).PendingCount);
                Assert.Equal(0, bll.RequeueAllFailed(DateTime.Now, db.ConnectionString));

                Assert.Equal(4, bll.GetQueueItems(10, db.ConnectionString).Count);
                // Delete refuses the sent item but removes a pending one. DeleteAllUnsent then
                // removes the other two pending rows, leaving only the sent item with Status 1.
                Assert.False(bll.Delete(claimed[0].IdCommunicationQueue, db.ConnectionString));
                Assert.True(bll.Delete(claimed[1].IdCommunicationQueue, db.ConnectionString));
                Assert.Equal(2, bll.DeleteAllUnsent(db.ConnectionString));
                Assert.Equal(1, Assert.Single(bll.GetRecentItems(10, db.ConnectionString)).Status);
            }
        }
    }
}
