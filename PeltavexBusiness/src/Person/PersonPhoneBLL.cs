/*
 * Passes a person's phone reads and writes to PersonPhoneDAL. When an inserted or updated phone is
 * marked primary, it first asks the DAL to clear the person's primary flag, so the saved phone
 * takes that role.
 */
using System.Collections.Generic;

namespace Peltavex.Business.Person
{
    using Peltavex.DataLayer.Person;
    using Peltavex.ViewModels.Person;

    public class PersonPhoneBLL
    {
        readonly PersonPhoneDAL dal =
            new PersonPhoneDAL();

        public List<PersonPhoneInfo> GetPhones(
            int personId,
            string connectionString)
        {
            return dal.GetPhones(
                personId,
                connectionString);
        }

        public void Insert(
            int personId,
            PersonPhoneInfo info,
            string connectionString)
        {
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

        /// <summary>
        /// Deletes by phone id alone, with no handling of the primary flag.
        /// </summary>
        public void Delete(
            int id,
            string connectionString)
        {
            dal.Delete(
                id,
                connectionString);
        }

        public void Update(
            int id,
            int personId,
            PersonPhoneInfo info,
            string connectionString)
        {
            // personId is used only to clear the primary flag; the update itself goes by phone id.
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
    }
}
