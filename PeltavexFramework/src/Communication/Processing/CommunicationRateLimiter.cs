using System;
using System.Threading;

namespace Peltavex.Framework.Communication.Processing
{
    /// <summary>
    /// Spaces sends out evenly so that no more than the given number go out in a minute.
    /// A limit of zero or less means no limit.
    /// </summary>
    public class CommunicationRateLimiter
    {
        private DateTime? lastSendAt;

        public void Wait(int messagesPerMinute)
        {
            if (messagesPerMinute > 0 && lastSendAt.HasValue)
            {
                TimeSpan interval = TimeSpan.FromMilliseconds(60000.0 / messagesPerMinute);
                TimeSpan remaining = lastSendAt.Value + interval - DateTime.UtcNow;

                if (remaining > TimeSpan.Zero)
                {
                    Thread.Sleep(remaining);
                }
            }

            lastSendAt = DateTime.UtcNow;
        }
    }
}
