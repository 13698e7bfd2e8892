/*
 * Returns the remaining credit of the SMS provider whose key is Kavenegar. The method scans all
 * provider rows for the first active one on the SMS channel, reads that provider's ApiKey setting
 * and fetches its default endpoint. It then asks a KavenegarProvider built from these for the
 * account info. Each step that finds nothing throws InvalidOperationException.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Peltavex.Framework.Communication.Providers.Kavenegar;

namespace Peltavex.Business.Communication
{
    public class KavenegarAccountService
    {
        public async Task<decimal> GetRemainCreditAsync(
            string connectionString)
        {
            CommunicationProviderBLL providerBll =
                new CommunicationProviderBLL();

            DataTable providers =
                providerBll.GetCommunicationProviders(
                    connectionString);

            if (providers == null || providers.Rows.Count == 0)
            {
                throw new InvalidOperationException(
                    "ارائه\u200Cدهنده کاوه نگار یافت نشد.");
            }

            // Stays 0 unless a matching row is found; 0 is then the not-found signal checked after
            // the loop.
            int idCommunicationProvider = 0;

            foreach (DataRow row in providers.Rows)
            {
                // DBNull becomes empty and values are trimmed before comparing, so a key stored as
                // " kavenegar " still matches the case-insensitive check.
                string providerKey =
                    row["ProviderKey"] == DBNull.Value
                        ? string.Empty
                        : row["ProviderKey"].ToString().Trim();

                string channelKey =
                    row["ChannelKey"] == DBNull.Value
                        ? string.Empty
                        : row["ChannelKey"].ToString().Trim();

                // A null IsActive counts as inactive.
                bool isActive =
                    row["IsActive"] != DBNull.Value &&
                    Convert.ToBoolean(row["IsActive"]);

                // All three conditions must hold. The first matching row wins and the loop stops,
                // so later matching rows are ignored.
                if (string.Equals(
                        providerKey,
                        "Kavenegar",
                        StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(
                        channelKey,
                        "SMS",
                        StringComparison.OrdinalIgnoreCase) &&
                    isActive)
                {
                    idCommunicationProvider =
                        Convert.ToInt32(
                            row["IdCommunicationProvider"]);

                    break;
                }
            }

            if (idCommunicationProvider <= 0)
            {
                throw new InvalidOperationException(
                    "ارائه\u200Cدهنده فعال کاوه نگار یافت نشد.");
            }

            CommunicationProviderSettingBLL settingBll =
                new CommunicationProviderSettingBLL();

            string apiKey =
                settingBll.GetSettingValue(
                    idCommunicationProvider,
                    "ApiKey",
                    connectionString);

            // A null, empty or whitespace setting value stops the call before any request is made.
            if (string.IsNullOrWhiteSpace(apiKey))
            {
                throw new InvalidOperationException(
                    "API Key کاوه نگار مشخص نشده است.");
            }

            // The provider's default endpoint, as used for sending; without one the public API root.
            var endpoint =
                new CommunicationProviderEndpointBLL().GetDefault(
                    idCommunicationProvider,
                    connectionString);

            // The key is trimmed before use, so spaces stored around the setting do not reach the
            // request.
            KavenegarProvider provider =
                new KavenegarProvider(
                    new KavenegarProviderOptions
                    {
                        ApiKey = apiKey.Trim(),
                        BaseUrl = endpoint == null ? null : endpoint.BaseUrl
                    });

            KavenegarProvider.KavenegarAccountInfo accountInfo =
                await provider.GetAccountInfoAsync();

            if (accountInfo == null)
            {
                throw new InvalidOperationException(
                    "اطلاعات حساب کاوه نگار دریافت نشد.");
            }

            // Returned as is; no unit conversion is applied to the credit.
            return accountInfo.RemainCredit;
        }
    }
}
