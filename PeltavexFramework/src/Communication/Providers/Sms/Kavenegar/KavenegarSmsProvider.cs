/*
 * Implements ICommunicationProvider for SMS on top of KavenegarClient. Send runs guard checks in
 * order (settings present, IsActive, ApiKey, message, recipient, mobile, body, sender) and returns
 * a failed result with its own message at the first one that fails; only after all pass are
 * sender, mobile and body handed to the client. Bad input produces a result rather than an
 * exception, and CommunicationWorker stores the result's Message as the failure reason.
 */
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Core.Models;

namespace Peltavex.Framework.Communication.Providers.Sms.Kavenegar
{
    public class KavenegarSmsProvider : ICommunicationProvider
    {
        private readonly KavenegarSmsSettings settings;
        private readonly KavenegarClient client;

        /// <summary>
        /// Settings may be null here; the client is still created, and Send returns a failure
        /// before any client call.
        /// </summary>
        public KavenegarSmsProvider(KavenegarSmsSettings settings)
        {
            this.settings = settings;
            client = new KavenegarClient(settings);
        }

        public CommunicationProviderResult Send(CommunicationMessage message)
        {
            if (settings == null)
            {
                return CreateFailureResult("تنظیمات کاوه نگار مشخص نشده است.");
            }

            // A disabled service returns a failure, so queued items are marked failed rather than
            // left pending.
            if (!settings.IsActive)
            {
                return CreateFailureResult("سرویس کاوه نگار غیرفعال است.");
            }

            if (string.IsNullOrWhiteSpace(settings.ApiKey))
            {
                return CreateFailureResult("کلید API کاوه نگار مشخص نشده است.");
            }

            if (message == null)
            {
                return CreateFailureResult("پیام ارسالی مشخص نشده است.");
            }

            if (message.Recipient == null)
            {
                return CreateFailureResult("گیرنده پیام مشخص نشده است.");
            }

            if (string.IsNullOrWhiteSpace(message.Recipient.Mobile))
            {
                return CreateFailureResult("شماره موبایل گیرنده مشخص نشده است.");
            }

            if (string.IsNullOrWhiteSpace(message.Body))
            {
                return CreateFailureResult("متن پیامک مشخص نشده است.");
            }

            var senderAddress = GetSenderAddress(message);

            if (string.IsNullOrWhiteSpace(senderAddress))
            {
                return CreateFailureResult("شماره خط ارسال‌کننده مشخص نشده است.");
            }

            return client.Send(
                senderAddress,
                message.Recipient.Mobile,
                message.Body);
        }

        /// <summary>
        /// The message's sender wins as given, without trimming; otherwise DefaultSenderAddress is
        /// used.
        /// </summary>
        private string GetSenderAddress(CommunicationMessage message)
        {
            if (!string.IsNullOrWhiteSpace(message.SenderAddress))
            {
                return message.SenderAddress;
            }

            return settings.DefaultSenderAddress;
        }

        /// <summary>
        /// ProcessedAt uses local time, the same as in KavenegarClient.
        /// </summary>
        private CommunicationProviderResult CreateFailureResult(string errorMessage)
        {
            return new CommunicationProviderResult
            {
                IsSuccess = false,
                Message = errorMessage,
                ProcessedAt = System.DateTime.Now
            };
        }
    }
}
