/*
 * Three alignment choices numbered 0 to 2, so Left is the default value.
 */
namespace Peltavex.Framework.Lookup.Enums
{
    public enum LookupAlignment
    {
        Left,
        Center,
        Right
    }
}
