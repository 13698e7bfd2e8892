/*
 * Declares an internal class in the person data namespace that has no members.
 */
namespace Peltavex.DataLayer.Person
{
    internal class PersonPhoneRepository
    {
    }
}
