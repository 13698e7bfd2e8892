/*
 * Kinds of text content; Empty is 0 and therefore the default, and Unknown is fixed at 99.
 */
namespace Peltavex.Framework.Lookup.Enums
{
    public enum LookupTextType
    {
        Empty,
        Numeric,
        Alphabetic,
        AlphaNumeric,
        Unknown = 99
    }
}
