/*
 * Reads and saves the role ids attached to a person, passing each call to one PersonRoleDAL
 * created in the constructor.
 */
namespace Peltavex.Business.Person
{
    using Peltavex.DataLayer.Person;
    using Peltavex.ViewModels.Person;
    using System.Collections.Generic;

    public class PersonRoleBLL
    {
        private readonly PersonRoleDAL _dal;

        public PersonRoleBLL()
        {
            _dal = new PersonRoleDAL();
        }

        public List<int> GetRolesByPerson(int idMoshtarek,
                                          string connectionString)
        {
            return _dal.GetRolesByPerson(
                idMoshtarek,
                connectionString);
        }

        public void Save(int idMoshtarek,
                         List<int> roles,
                         string connectionString)
        {
            // Hands the whole role id list to the DAL in a single call rather than one call per
            // role.
            _dal.Save(
                idMoshtarek,
                roles,
                connectionString);
        }
    }

}
