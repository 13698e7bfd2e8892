/*
 * Two call modes with explicit values 1 and 2; no member is 0, so default(HiroSmsApiMode) matches
 * neither.
 */
namespace Peltavex.Framework.Communication.Providers.HiroSms
{
    public enum HiroSmsApiMode
    {
        Rest = 1,
        Url = 2
    }
}
