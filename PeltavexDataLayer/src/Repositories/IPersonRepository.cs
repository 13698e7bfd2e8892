/*
 * Declares reads of tbl_Driver records, all or by integer id, plus insert, update and delete
 * operations returning bool.
 */
using System.Collections.Generic;

namespace Peltavex.DataLayer.Repositories
{
    public interface IPersonRepository
    {
        List<tbl_Driver> GetAllPerons();
        tbl_Driver GetPersonById(int personId);
        bool InsertPerson(tbl_Driver person);
        bool UpdatePerson(tbl_Driver person);
        bool DeletePerson(tbl_Driver person);
        bool DeletePerson(int personId);
    }
}
