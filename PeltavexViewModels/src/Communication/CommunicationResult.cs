/*
 * Reports the outcome of a send with success flag, counts, message text and provider message id.
 */
namespace Peltavex.ViewModels.Communication
{
    public class CommunicationResult
    {
        public bool Success { get; set; }

        public int SentCount { get; set; }

        public int FailedCount { get; set; }

        public string Message { get; set; }

        public string ProviderMessageId { get; set; }

        /// <summary>
        /// Always counts one message as sent and none as failed. Results that cover more messages
        /// need the counts set directly.
        /// </summary>
        public static CommunicationResult CreateSuccess(
            string message,
            string providerMessageId)
        {
            return new CommunicationResult
            {
                Success = true,
                SentCount = 1,
                FailedCount = 0,
                Message = message,
                ProviderMessageId = providerMessageId
            };
        }

        /// <summary>
        /// Always counts one failure and sets the provider id to an empty string rather than null.
        /// </summary>
        public static CommunicationResult CreateFailure(string message)
        {
            return new CommunicationResult
            {
                Success = false,
                SentCount = 0,
                FailedCount = 1,
                Message = message,
                ProviderMessageId = string.Empty
            };
        }
    }
}
