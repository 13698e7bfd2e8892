/*
 * Queue item states stored as a byte; Pending is 0, so a zeroed value reads as Pending.
 */
namespace Peltavex.Communication
{
    public enum CommunicationQueueStatus : byte
    {
        Pending = 0,
        Sent = 1,
        Failed = 2,
        Processing = 3
    }
}
