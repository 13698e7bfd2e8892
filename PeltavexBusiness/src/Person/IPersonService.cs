/*
 * Contract for person records: save, delete, a CanDelete query, lookup by id, text search,
 * existence checks for a mobile or phone number, and person code generation.
 */
using Peltavex.ViewModels.Person;
using System.Collections.Generic;

namespace Peltavex.Business.Person
{
    public interface IPersonService
    {
        int Save(PersonInfo person);

        bool Delete(int id);

        PersonInfo GetById(int id);

        List<PersonInfo> Search(string searchText);

        bool ExistsMobile(string mobile);

        bool ExistsPhone(string phone);

        bool CanDelete(int id);

        double GeneratePersonCode();
    }
}
