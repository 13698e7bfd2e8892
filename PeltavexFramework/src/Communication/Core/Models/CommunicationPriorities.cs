/*
 * Named integer priority levels rising from Promotional at 10 to Critical at 100, in uneven steps
 * of 10, 20, 40, 60, 80 and 100.
 */
namespace Peltavex.Framework.Communication.Core.Models
{
    public static class CommunicationPriorities
    {
        public const int Promotional = 10;
        public const int Reminder = 20;
        public const int Informational = 40;
        public const int Operational = 60;
        public const int Verification = 80;
        public const int Critical = 100;
    }
}
