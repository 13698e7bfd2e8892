/*
 * Search field choices; Auto is 0 and therefore the default, Description is 6, and Custom is fixed
 * at 99.
 */
namespace Peltavex.Framework.Lookup.Enums
{
    public enum LookupSearchType
    {
        Auto,
        Code,
        Name,
        Mobile,
        NationalCode,
        Barcode,
        Description,
        Custom = 99
    }
}
