/*
 * Each derived service owns one UnitOfWork, which is created with the service, saved through
 * SaveChanges and released in Dispose.
 */
using System;
using Peltavex.DataLayer.Context;

namespace Peltavex.Business.Infrastructure
{
    public abstract class BaseService : IDisposable
    {
        protected readonly UnitOfWork UnitOfWork;

        protected BaseService()
        {
            UnitOfWork = new UnitOfWork();
        }

        protected void SaveChanges()
        {
            UnitOfWork.Save();
        }

        public void Dispose()
        {
            UnitOfWork.Dispose();
        }
    }
}
