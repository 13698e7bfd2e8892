/*
 * Kinds of address, numbered from 1, so the default 0 names none.
 */
namespace Peltavex.ViewModels.Common.Enums
{
    public enum AddressType
    {
        Home = 1,
        Work = 2,
        Branch = 3,
        Warehouse = 4,
        Other = 5
    }
}
