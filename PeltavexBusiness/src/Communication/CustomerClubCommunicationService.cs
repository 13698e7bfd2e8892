/*
 * Builds a "CustomerClub.BonusCreated" publish request from the caller's person, mobile, balance,
 * bonus and reference values, then hands it to the communication engine together with a runtime
 * created for the given connection string, returning the engine's result.
 */
using System;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.Framework.Communication.Engine;

namespace Peltavex.Business.Communication
{
    /// <summary>
    /// Raises customer-club events through the communication engine.
    /// </summary>
    public class CustomerClubCommunicationService
    {
        public CommunicationPublishResult PublishBonusCreated(
            string personName,
            string mobile,
            decimal walletBalance,
            decimal bonusAmount,
            string referenceTypeKey,
            string referenceId,
            string connectionString)
        {
            // A new runtime is created on every call from the connection string; nothing is kept
            // between calls.
            Peltavex.Framework.Communication.Core.CommunicationRuntime runtime =
                CommunicationRuntimeFactory.Create(connectionString);

            // OccurredAt takes local server time from DateTime.Now, not UTC.
            CommunicationPublishRequest request =
                new CommunicationPublishRequest
                {
                    EventKey = "CustomerClub.BonusCreated",
                    ReferenceTypeKey = referenceTypeKey,
                    ReferenceId = referenceId,
                    OccurredAt = DateTime.Now
                };

            request.Data["PersonName"] = personName;
            request.Data["Mobile"] = mobile;
            // "N0" formats with thousands separators and no decimals in the current culture, e.g.
            // 1234567.8 becomes "1,234,568".
            request.Data["WalletBalance"] = walletBalance.ToString("N0");
            // The bonus goes under the "RewardAmount" key, not one named after the parameter, and
            // gets the same "N0" formatting.
            request.Data["RewardAmount"] = bonusAmount.ToString("N0");

            return CommunicationEngine.Publish(runtime, request);
        }
    }
}
