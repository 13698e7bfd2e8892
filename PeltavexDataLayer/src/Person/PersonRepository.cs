/*
 * Wraps an Entity Framework context for tbl_Moshtarek rows. Insert, Update and Delete only set the
 * entity's tracked state, and nothing here calls SaveChanges. Changes therefore reach the database
 * only when the context passed to the constructor is saved.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Peltavex.DataLayer.Person
{
    public class PersonRepository : IPersonRepository
    {
        /// <summary>
        /// The context comes from outside and is never disposed here.
        /// </summary>
        private readonly PeltavexDBEntities db;

        public PersonRepository(
            PeltavexDBEntities context)
        {
            db = context;
        }

        public void Insert(
            tbl_Moshtarek entity)
        {
            db.tbl_Moshtarek.Add(entity);
        }

        public void Update(
            tbl_Moshtarek entity)
        {
            // EF throws when attaching an entity whose key another tracked instance already holds,
            // so a local copy with the same IdMoshtarek is detached first. Marking the entity
            // Modified then writes all of its properties on save.
            var local =
                db.Set<tbl_Moshtarek>()
                .Local
                .FirstOrDefault(x =>
                    x.IdMoshtarek ==
                    entity.IdMoshtarek);

            if (local != null)
                db.Entry(local).State =
                    System.Data.Entity.EntityState.Detached;

            db.Entry(entity).State =
                System.Data.Entity.EntityState.Modified;
        }

        public void Delete(
            tbl_Moshtarek entity)
        {
            db.Entry(entity).State =
                EntityState.Deleted;
        }

        /// <summary>
        /// Find returns an already tracked instance if there is one and otherwise queries the
        /// database; it returns null for an unknown id.
        /// </summary>
        public tbl_Moshtarek GetById(
            int id)
        {
            return
                db.tbl_Moshtarek.Find(id);
        }

        public List<tbl_Moshtarek> GetAll()
        {
            return
                db.tbl_Moshtarek.ToList();
        }
    }
}
