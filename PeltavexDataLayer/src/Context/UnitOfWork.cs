/*
 * Holds one PeltavexDBEntities context for its whole lifetime and lazily creates a single
 * PersonRepository on it. Changes made through that repository are written by Save, and Dispose
 * releases the context.
 */
using System;
using Peltavex.DataLayer.Person;

namespace Peltavex.DataLayer.Context
{
    public class UnitOfWork : IDisposable
    {
        private PeltavexDBEntities db = new PeltavexDBEntities();

        private IPersonRepository _personRepository;

        public IPersonRepository PersonRepository
        {
            get
            {
                if (_personRepository == null)
                {
                    _personRepository =
                        new PersonRepository(db);
                }

                return _personRepository;
            }
        }

        public void Save()
        {
            db.SaveChanges();
        }

        public void Dispose()
        {
            db.Dispose();
        }
    }
}
