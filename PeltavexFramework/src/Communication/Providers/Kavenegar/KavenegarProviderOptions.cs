/*
 * Settings for KavenegarProvider; the constructor defaults BaseUrl to the public v1 endpoint and
 * TimeoutSeconds to 30, which ValidateMessage requires to stay above zero.
 */
namespace Peltavex.Framework.Communication.Providers.Kavenegar
{
    public class KavenegarProviderOptions
    {
        public string ApiKey { get; set; }

        public string SenderAddress { get; set; }

        public string BaseUrl { get; set; }

        public int TimeoutSeconds { get; set; }

        public KavenegarProviderOptions()
        {
            BaseUrl = "https://api.kavenegar.com/v1";
            TimeoutSeconds = 30;
        }
    }
}
