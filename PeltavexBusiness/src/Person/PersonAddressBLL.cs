/*
 * Passes a person's address reads and writes to PersonAddressDAL. Before it inserts or updates an
 * address marked primary, it first asks the DAL to clear the person's primary flag, so the saved
 * address becomes the primary one.
 */
using System.Collections.Generic;
namespace Peltavex.Business.Person
{
    using Peltavex.DataLayer.Person;
    using Peltavex.ViewModels.Person;

    public class PersonAddressBLL
    {
        readonly PersonAddressDAL dal =
            new PersonAddressDAL();

        public List<PersonAddressInfo> GetAddresses(
            int personId,
            string connectionString)
        {
            return dal.GetAddresses(
                personId,
                connectionString);
        }

        public void Insert(
            int personId,
            PersonAddressInfo info,
            string connectionString)
        {
            // Non-primary addresses skip the clear step, leaving the current primary in place.
            if (info.IsPrimary)
            {
                dal.ClearPrimary(
                    personId,
                    connectionString);
            }

            dal.Insert(
                personId,
                info,
                connectionString);
        }

        public void Update(
            int id,
            int personId,
            PersonAddressInfo info,
            string connectionString)
        {
            // personId is used only to clear the primary flag; the update itself goes by address
            // id.
            if (info.IsPrimary)
            {
                dal.ClearPrimary(
                    personId,
                    connectionString);
            }

            dal.Update(
                id,
                info,
                connectionString);
        }

        public void Delete(
            int id,
            string connectionString)
        {
            dal.Delete(
                id,
                connectionString);
        }
    }
}
