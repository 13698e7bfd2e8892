/*
 * Creates a RoleRepository in its constructor and has no other members.
 */
using Peltavex.DataLayer.Person;

namespace Peltavex.Business.Person
{
    public class RoleService
    {
        private readonly RoleRepository _repository;
        public RoleService()
        {
            _repository = new RoleRepository();
        }
    }
}
