/*
 * Wraps one DbSet of a shared PeltavexDBEntities context in query and change methods for any class
 * type. Insert, Update and Delete only change the context's tracking, and nothing is written until
 * SaveChanges runs on that context.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Peltavex.DataLayer;

namespace Peltavex.DataLayer.Services
{
    public class GenericRepository<TEntity> where TEntity : class
    {
        private PeltavexDBEntities _db;
        private DbSet<TEntity> _dbSet;
        
     
        public GenericRepository(PeltavexDBEntities db)
        {
            _db = db;
            _dbSet = _db.Set<TEntity>();
        }

        public virtual IEnumerable<TEntity> Get(Expression<System.Func<TEntity, bool>> where = null)
        {
            IQueryable<TEntity> query = _dbSet;

            if (where != null)
            {
                query = query.Where(@where);
            }

            // ToList runs the query at once, so the filter is applied in SQL rather than in
            // memory.
            return query.ToList();
        }

        public virtual TEntity GetById(object Id)
        {
            // Find returns an already tracked entity without querying, otherwise it loads the
            // entity; it gives null when no row has that key.
            return _dbSet.Find(Id);
        }

        public virtual void Insert(TEntity entity)
        {
            _dbSet.Add(entity);
        }
        public virtual void Update(TEntity entity)
        {
            // Attaching and then setting Modified marks every property as changed, so all columns
            // are written on save.
            _dbSet.Attach(entity);
            _db.Entry(entity).State = EntityState.Modified;
        }

        public virtual void Delete(TEntity entity)
        {
            // Attaching first lets Remove accept an entity that this context does not yet track.
            if (_db.Entry(entity).State == EntityState.Detached)
            {
                _dbSet.Attach(entity);
            }
            _dbSet.Remove(entity);
        }

        public virtual void Delete(object Id)
        {
            TEntity entity = GetById(Id);
            if (entity != null)
            {
                Delete(entity);
            }
        }

    }


}
