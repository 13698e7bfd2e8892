/*
 * Returns all roles by passing the connection string to one RoleDAL created in the constructor.
 */
namespace Peltavex.Business.Person
{
    using Peltavex.DataLayer.Person;
    using Peltavex.ViewModels.Common;
    using System.Collections.Generic;

    public class RoleBLL
    {
        private readonly RoleDAL _dal;

        public RoleBLL()
        {
            _dal = new RoleDAL();
        }

        public List<RoleInfo> GetAll(string connectionString)
        {
            return _dal.GetAll(connectionString);
        }
    }
}
