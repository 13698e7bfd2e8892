/*
 * Gender values where 0, the default for an unset field, is Unknown.
 */
namespace Peltavex.ViewModels.Common.Enums
{
    public enum GenderType
    {
        Unknown = 0,
        Male = 1,
        Female = 2,
        Other = 3
    }
}
