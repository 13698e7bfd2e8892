/*
 * Business kinds numbered from 1, so the default 0 matches no member.
 */
namespace Peltavex.Utility.Business
{
    public enum BusinessType
    {
        Restaurant = 1,
        Retail = 2,
        Service = 3
    }
}
