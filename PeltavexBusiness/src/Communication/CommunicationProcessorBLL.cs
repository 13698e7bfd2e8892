/*
 * Runs a pass over pending messages by building a runtime from the connection string and handing
 * count and rate to its worker.
 */
using System;

namespace Peltavex.Business.Communication
{
    public class CommunicationProcessorBLL
    {
        public void ProcessPending(int count, int messagesPerMinute, string connectionString)
        {
            // count must be at least 1; a rate of 0 is allowed, and it is what the two-argument
            // overload passes.
            if (count <= 0)
                throw new ArgumentOutOfRangeException(nameof(count), "تعداد پیام‌های قابل پردازش باید بیشتر از صفر باشد.");

            if (messagesPerMinute < 0)
                throw new ArgumentOutOfRangeException(nameof(messagesPerMinute), "تعداد پیام در دقیقه نمی‌تواند منفی باشد.");

            var runtime = CommunicationRuntimeFactory.Create(connectionString);
            runtime.Worker.ProcessPending(count, messagesPerMinute);
        }

        public void ProcessPending(int count, string connectionString)
        {
            ProcessPending(count, 0, connectionString);
        }
    }
}
