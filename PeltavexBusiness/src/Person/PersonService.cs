/*
 * Declares PersonService, which derives from BaseService and implements IPersonService with
 * members to save, delete, fetch, search and check persons and to generate a person code.
 */
using Peltavex.Business.Infrastructure;
using Peltavex.ViewModels.Person;
using System;
using System.Collections.Generic;

namespace Peltavex.Business.Person
{
    public class PersonService : BaseService, IPersonService
    {
        public int Save(PersonInfo person)
        {
            throw new NotImplementedException();
        }

        public bool Delete(int id)
        {
            throw new NotImplementedException();
        }

        public PersonInfo GetById(int id)
        {
            throw new NotImplementedException();
        }

        public List<PersonInfo> Search(string searchText)
        {
            throw new NotImplementedException();
        }

        public bool ExistsMobile(string mobile)
        {
            throw new NotImplementedException();
        }

        public bool ExistsPhone(string phone)
        {
            throw new NotImplementedException();
        }

        public bool CanDelete(int id)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the code as a double, unlike PersonBLL.GeneratePersonCode, which returns a
        /// string.
        /// </summary>
        public double GeneratePersonCode()
        {
            throw new NotImplementedException();
        }
    }
}
