/*
 * Wraps PersonDAL for person records: reads, saves, deletes, duplicate checks, code generation,
 * lookups and range queries all go through one DAL instance created in the constructor. Only the
 * mobile lookup and the code-range methods add rules of their own, checking their inputs before
 * they call the DAL.
 */
namespace Peltavex.Business.Person
{
    using Peltavex.DataLayer.Person;
    using Peltavex.ViewModels.Communication;
    using Peltavex.ViewModels.Person;
    using System;
    using System.Collections.Generic;
    using System.Data;

    public class PersonBLL
    {
        /// <summary>
        /// There is one DAL per PersonBLL, shared by every method.
        /// </summary>
        private readonly PersonDAL dal;

        public PersonBLL()
        {
            dal = new PersonDAL();
        }

        public PersonInfo GetPerson(int id, string connectionString)
        {
            return dal.GetPerson(id, connectionString);
        }

        /// <summary>
        /// isNew picks InsertPerson or UpdatePerson, and the same info object goes to either one.
        /// </summary>
        public void Save(PersonInfo info, bool isNew, string connectionString)
        {
            if (isNew)
                dal.InsertPerson(info, connectionString);
            else
                dal.UpdatePerson(info, connectionString);
        }

        public DataTable GetPersons(string connectionString)
        {
            return dal.GetPersons(connectionString);
        }

        public string GeneratePersonCode(string connectionString)
        {
            return dal.GeneratePersonCode(connectionString);
        }

        public PersonInfo GetDuplicateMobile(int id, string mobile, string connectionString)
        {
            return dal.GetDuplicateMobile(id, mobile, connectionString);
        }

        public bool CheckDuplicateNationalCode(int id, string nationalCode, string connectionString)
        {
            return dal.CheckDuplicateNationalCode(id, nationalCode, connectionString);
        }

        public void Delete(int id, string connectionString)
        {
            dal.DeletePerson(id, connectionString);
        }

        public DataTable GetPersonsByRole(string roleKey, string connectionString)
        {
            return dal.GetPersonsByRole(roleKey, connectionString);
        }

        /// <summary>
        /// PersonLookupProvider.Search reads its rows from this method.
        /// </summary>
        public DataTable LookupPersons(string searchText, int topCount, string connectionString)
        {
            return dal.LookupPersons(searchText, topCount, connectionString);
        }
        /// <summary>
        /// A null, empty or whitespace mobile returns null without a query; otherwise leading and
        /// trailing spaces are trimmed first.
        /// </summary>
        public PersonInfo GetPersonByMobile(string mobile, string connectionString)
        {
            if (string.IsNullOrWhiteSpace(mobile))
                return null;

            return dal.GetPersonByMobile(
                mobile.Trim(),
                connectionString);
        }
        public AdvertisingPersonRangeInfo GetAdvertisingPersonRange(
            string connectionString)
        {
            return dal.GetAdvertisingPersonRange(
                connectionString);
        }

        public List<PersonInfo> GetPersonsByCodeRange(
            int fromCode,
            int toCode,
            string connectionString)
        {
            // Invalid ranges throw InvalidOperationException: both codes must be positive and
            // fromCode may be no greater than toCode, so 5 to 5 passes while 10 to 5 throws.
            if (fromCode <= 0)
                throw new InvalidOperationException("کد شروع اشتراک معتبر نیست.");

            if (toCode <= 0)
                throw new InvalidOperationException("کد پایان اشتراک معتبر نیست.");

            if (fromCode > toCode)
                throw new InvalidOperationException(
                    "کد شروع اشتراک نمی‌تواند از کد پایان بزرگ‌تر باشد.");

            return dal.GetPersonsByCodeRange(
                fromCode,
                toCode,
                connectionString);
        }

        public int GetPersonCountByCodeRange(
            int fromCode,
            int toCode,
            string connectionString)
        {
            // Uses the same rules as GetPersonsByCodeRange, but a bad range returns 0 instead of
            // throwing; for example, 10 to 5 gives 0 with no query.
            if (fromCode <= 0 || toCode <= 0 || fromCode > toCode)
                return 0;

            return dal.GetPersonCountByCodeRange(
                fromCode,
                toCode,
                connectionString);
        }
        public List<PersonInfo> GetPersonsWithMobile(
            string connectionString)
        {
            return dal.GetPersonsWithMobile(
                connectionString);
        }

    }
}
