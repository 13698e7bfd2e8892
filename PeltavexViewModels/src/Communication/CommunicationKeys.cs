/*
 * Groups fixed key strings for channel, provider and event names. As const fields, their values
 * are copied into callers at compile time, so changing one means rebuilding the callers.
 */
namespace Peltavex.ViewModels.Communication
{
    public static class CommunicationKeys
    {
        public static class Channels
        {
            public const string SMS = "SMS";
        }

        public static class Providers
        {
            public const string Kavenegar = "Kavenegar";
            public const string HiroSms = "HiroSms";
        }

        public static class Events
        {
            public const string PersonCreated = "PersonCreated";
        }
    }
}
