/*
 * Real or legal person, numbered from 1, so the default 0 names none.
 */
namespace Peltavex.ViewModels.Common.Enums
{
    public enum PersonType
    {
        Real = 1,
        Legal = 2
    }
}
