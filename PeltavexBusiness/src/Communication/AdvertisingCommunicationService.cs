/*
 * Sends a one-off advertising message to a single recipient through the communication engine.
 * PublishManualAdvertising checks the recipient, message text and provider key. It then builds a
 * runtime from the connection string and fills a publish request under a fixed event key with a
 * fresh reference id. Both go to CommunicationEngine.Publish, whose result is returned unchanged.
 * Nothing is kept between calls.
 */
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.ViewModels.Communication;
using System;

namespace Peltavex.Business.Communication
{
    public class AdvertisingCommunicationService
    {
        public CommunicationPublishResult PublishManualAdvertising(
            AdvertisingRecipientInfo recipient,
            string messageText,
            string providerKey,
            string senderNumber,
            string connectionString)
        {
            // Checks run in this order, so a missing recipient is reported before a missing
            // mobile, text or provider; each failure throws rather than returning a failed result.
            if (recipient == null)
            {
                throw new ArgumentNullException("recipient");
            }

            if (string.IsNullOrWhiteSpace(recipient.Mobile))
            {
                throw new InvalidOperationException("شماره موبایل گیرنده مشخص نشده است.");
            }

            if (string.IsNullOrWhiteSpace(messageText))
            {
                throw new InvalidOperationException("متن پیام وارد نشده است.");
            }

            if (string.IsNullOrWhiteSpace(providerKey))
            {
                throw new InvalidOperationException("ارائه‌دهنده ارسال پیام مشخص نشده است.");
            }

            // A new runtime is built on every call from the given connection string; none is
            // cached here.
            var runtime = CommunicationRuntimeFactory.Create(connectionString);

            // Each call gets a new GUID in 32-digit "N" form as ReferenceId, so two identical
            // sends never share a reference; OccurredAt uses local time.
            var request = new CommunicationPublishRequest
            {
                EventKey = "General.ManualAdvertising",
                ReferenceTypeKey = "Advertising",
                ReferenceId = Guid.NewGuid().ToString("N"),
                OccurredAt = DateTime.Now
            };

            // A recipient without PersonId is sent with RecipientId 0.
            request.Data["RecipientId"] = recipient.PersonId.HasValue ? recipient.PersonId.Value : 0;
            // DisplayName falls back to the mobile number, so a blank PersonName yields the mobile
            // itself.
            request.Data["DisplayName"] = string.IsNullOrWhiteSpace(recipient.PersonName)
                ? recipient.Mobile
                : recipient.PersonName;

            request.Data["Mobile"] = recipient.Mobile;
            request.Data["Email"] = string.Empty;
            request.Data["PersonName"] = recipient.PersonName ?? string.Empty;
            request.Data["PersonCode"] = recipient.PersonCode ?? string.Empty;
            request.Data["MessageText"] = messageText.Trim();
            request.Data["ProviderKey"] = providerKey.Trim();

            // SenderNumber is added only when supplied; otherwise the key is left out of Data
            // entirely.
            if (!string.IsNullOrWhiteSpace(senderNumber))
            {
                request.Data["SenderNumber"] = senderNumber.Trim();
            }

            return Peltavex.Framework.Communication.Engine.CommunicationEngine.Publish(
                runtime,
                request);
        }
    }
}
