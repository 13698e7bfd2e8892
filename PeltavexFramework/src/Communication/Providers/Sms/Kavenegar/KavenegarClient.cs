/*
 * Sends one SMS through the Kavenegar library's KavenegarApi and converts the outcome to a
 * CommunicationProviderResult. A returned send result becomes a success carrying its message id
 * and status as strings. ApiException, HttpException and any other exception each become a failed
 * result holding the exception message, so Send returns a result instead of throwing. ProcessedAt
 * uses local time.
 */
using Peltavex.Framework.Communication.Core.Models;
using Kavenegar;
using Kavenegar.Exceptions;

namespace Peltavex.Framework.Communication.Providers.Sms.Kavenegar
{
    public class KavenegarClient
    {
        private readonly KavenegarSmsSettings settings;

        /// <summary>
        /// Settings are not checked here; KavenegarSmsProvider checks them before it calls Send.
        /// </summary>
        public KavenegarClient(KavenegarSmsSettings settings)
        {
            this.settings = settings;
        }

        public CommunicationProviderResult Send(string sender, string receptor, string message)
        {
            try
            {
                // A fresh KavenegarApi per call reads the current ApiKey, so a key changed on the
                // shared settings object is used on the next send.
                var api = new KavenegarApi(settings.ApiKey);

                var result = api.Send(sender, receptor, message);

                return new CommunicationProviderResult
                {
                    IsSuccess = true,
                    ProviderMessageId = result.Messageid.ToString(),
                    ProviderStatusCode = result.Status.ToString(),
                    Message = result.Status.ToString(),
                    ProcessedAt = System.DateTime.Now,
                    RawResponse = result.ToString()
                };
            }
            catch (ApiException ex)
            {
                return new CommunicationProviderResult
                {
                    IsSuccess = false,
                    Message = ex.Message,
                    ProcessedAt = System.DateTime.Now
                };
            }
            catch (HttpException ex)
            {
                return new CommunicationProviderResult
                {
                    IsSuccess = false,
                    Message = ex.Message,
                    ProcessedAt = System.DateTime.Now
                };
            }
            catch (System.Exception ex)
            {
                return new CommunicationProviderResult
                {
                    IsSuccess = false,
                    Message = ex.Message,
                    ProcessedAt = System.DateTime.Now
                };
            }
        }
    }
}
