/*
 * Declares an internal class in the person data namespace that has no members.
 */
namespace Peltavex.DataLayer.Person
{
    using System.Data.Entity;

    internal class PersonRoleRepository
    {
    }
}
