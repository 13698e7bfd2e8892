/*
 * Holds the API key, fallback sender line and on/off switch for KavenegarSmsProvider; IsActive
 * defaults to true, so new settings start enabled.
 */
namespace Peltavex.Framework.Communication.Providers.Sms.Kavenegar
{
    public class KavenegarSmsSettings
    {
        public string ApiKey { get; set; }

        public string DefaultSenderAddress { get; set; }

        public bool IsActive { get; set; }

        public KavenegarSmsSettings()
        {
            IsActive = true;
        }
    }
}
