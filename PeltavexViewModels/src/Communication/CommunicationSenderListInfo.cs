/*
 * Holds a shorter sender row for lists. Its IdCommunicationSender is a long, while
 * CommunicationSenderInfo uses an int.
 */
namespace Peltavex.ViewModels.Communication
{
    public class CommunicationSenderListInfo
    {
        public long IdCommunicationSender { get; set; }
        public string SenderNumber { get; set; }
        public string SenderTitle { get; set; }
        public string UsageType { get; set; }
        public bool IsDefault { get; set; }
        public bool IsActive { get; set; }

        /// <summary>
        /// این property برای نمایش در کامبوباکس استفاده می‌کند
        /// </summary>
        public string DisplayText
        {
            get
            {
                // Joins title and number with a dash; a null part becomes empty, so title Main and
                // number 3000 give "Main - 3000", and a missing title gives " - 3000".
                return SenderTitle + " - " + SenderNumber;
            }
        }
    }
}
