/*
 * Adapts person data to the lookup framework. Search turns rows from PersonBLL.LookupPersons into
 * lookup items, and GetById loads one person through PersonBLL.GetPerson. Both fill the same Code,
 * Name and Mobile field keys that GetColumns declares, and both use the connection string given at
 * construction.
 */
using Peltavex.Business.Person;
using Peltavex.Framework.Lookup.Core;
using Peltavex.Framework.Lookup.Interfaces;
using System.Collections.Generic;
using System.Data;

namespace Peltavex.Business.Lookup
{
    public class PersonLookupProvider : ILookupProvider
    {
        private readonly PersonBLL _bll;
        private readonly string _connectionString;

        public PersonLookupProvider(string connectionString)
        {
            _connectionString = connectionString;
            _bll = new PersonBLL();
        }

        public List<LookupColumn> GetColumns()
        {
            return new List<LookupColumn>
            {
                new LookupColumn { FieldName = "Code", Caption = "کد", Width = 80 },
                new LookupColumn { FieldName = "Name", Caption = "نام", Width = 250 },
                new LookupColumn { FieldName = "Mobile", Caption = "موبایل", Width = 120 }
            };
        }

        public LookupResult Search(LookupRequest request)
        {
            // The search text and top count are passed to PersonBLL as given.
            DataTable dt = _bll.LookupPersons(
                request.SearchText,
                request.TopCount,
                _connectionString);

            LookupResult result = new LookupResult();

            foreach (DataRow row in dt.Rows)
            {
                LookupItem item = new LookupItem();

                // Id is the raw boxed column value and Value is the whole DataRow, so callers can
                // read any other column from it.
                item.Id = row["Id"];
                item.Text = row["Name"].ToString();
                item.Value = row;

                item.Fields["Code"] = row["Code"];
                item.Fields["Name"] = row["Name"];
                item.Fields["Mobile"] = row["Mobile"];

                result.Items.Add(item);
            }

            return result;
        }

        /// <summary>
        /// A null id returns null; any other id goes through Convert.ToInt32, so a value that
        /// cannot be converted throws.
        /// </summary>
        public LookupItem GetById(object id)
        {
            if (id == null)
                return null;

            int personId =
                System.Convert.ToInt32(id);

            Peltavex.ViewModels.Person.PersonInfo person =
                _bll.GetPerson(
                    personId,
                    _connectionString);

            if (person == null)
                return null;

            // Here Value is a PersonInfo rather than a DataRow, and Mobile comes from MainMobile.
            return new LookupItem
            {
                Id = person.Id,
                Text = person.Name,
                Value = person,

                Fields =
        {
            ["Code"] = person.Code,
            ["Name"] = person.Name,
            ["Mobile"] = person.MainMobile
        }
            };
        }

        /// <summary>
        /// The provider keeps no cached state, so there is nothing to refresh.
        /// </summary>
        public void Refresh()
        {
        }
    }
}
