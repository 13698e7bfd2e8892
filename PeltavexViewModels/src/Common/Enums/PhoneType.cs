/*
 * Kinds of contact channel, including email and messaging apps, numbered from 1.
 */
namespace Peltavex.ViewModels.Common.Enums
{
    public enum PhoneType
    {
        Mobile = 1,
        Phone = 2,
        Fax = 3,
        WhatsApp = 4,
        Telegram = 5,
        Email = 6
    }
}
