/*
 * Declares insert, update, delete, lookup by id and list-all operations for tbl_Moshtarek
 * entities.
 */
using System.Collections.Generic;

namespace Peltavex.DataLayer.Person
{
    public interface IPersonRepository
    {
        void Insert(tbl_Moshtarek entity);
        void Update(tbl_Moshtarek entity);
        void Delete(tbl_Moshtarek entity);
        tbl_Moshtarek GetById(int id);
        List<tbl_Moshtarek> GetAll();
    }
}
