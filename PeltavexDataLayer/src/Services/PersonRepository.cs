/*
 * Wraps an Entity Framework context to list, find, add, update and delete tbl_Driver entities. No
 * method calls SaveChanges, so each change is only staged in the shared context and reaches the
 * database when the caller saves it. True means the entity state was set; false means an exception
 * was swallowed.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Peltavex.DataLayer.Repositories;

namespace Peltavex.DataLayer.Services
{
    public class PersonRepository : IPersonRepository
    {
        private PeltavexDBEntities db;
        public PersonRepository(PeltavexDBEntities context)
        {
            db = context;
        }
        public List<tbl_Driver> GetAllPerons()
        {
            return db.tbl_Driver.ToList();
        }
        public tbl_Driver GetPersonById(int personId)
        {
            // Find returns an already tracked entity without a query when one has this key,
            // otherwise queries the database, and yields null if no row exists.
            return db.tbl_Driver.Find(personId);
        }
        public bool InsertPerson(tbl_Driver person)
        {
            try
            {
                db.tbl_Driver.Add(person);

                return true;
            }

            catch
            {
                return false;
            }
        }
        public bool UpdatePerson(tbl_Driver person)
        {
            try
            {
                // Detaching a tracked copy with the same IdDriver is needed because marking a
                // second instance with an already tracked key Modified throws.
                var local = db.Set<tbl_Driver>()
                    .Local
                    .FirstOrDefault(f => f.IdDriver == person.IdDriver);
                if (local != null)
                {
                    db.Entry(local).State = EntityState.Detached;
                }
                db.Entry(person).State = EntityState.Modified;
                return true;
            }
            catch
            {
                return false;
            }
        }
        public bool DeletePerson(tbl_Driver person)
        {
            try
            {
                db.Entry(person).State = EntityState.Deleted;
                return true;
            }
            catch
            {
                return false;
            }
        }
        public bool DeletePerson(int personId)
        {
            try
            {
                // Find returns null for an unknown id; DeletePerson then catches the failure and
                // returns false.
                var person = GetPersonById(personId);
                return DeletePerson(person);
            }
            catch
            {
                return false;
            }
        }
    }
}
