/*
 * Role keys numbered from 0, so an unset value reads as Customer.
 */
namespace Peltavex.ViewModels.Common.Enums
{
    public enum RoleKey
    {
        Customer = 0,
        Student = 1,
        Teacher = 2,
        Coach = 3,
        Salesman = 4,
        Personnel = 5,
        Supplier = 6
    }
}
