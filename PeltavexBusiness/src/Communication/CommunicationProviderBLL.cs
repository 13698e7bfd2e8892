/*
 * Forwards each provider call to one CommunicationProviderDAL made by the constructor, passing the
 * caller's connection string through unchanged; no method here validates or caches anything
 * itself.
 */
using System.Data;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    /// <summary>
    /// Thin wrapper over CommunicationProviderDAL.
    /// </summary>
    public partial class CommunicationProviderBLL
    {
        /// <summary>
        /// Readonly and shared with the delete and list methods, so each instance keeps the one DAL
        /// it was built with.
        /// </summary>
        private readonly CommunicationProviderDAL dal;

        public CommunicationProviderBLL()
        {
            dal = new CommunicationProviderDAL();
        }

        /// <summary>
        /// Returns the new id on insert and the existing id on update, so callers always get back
        /// the row's id.
        /// </summary>
        public int Save(CommunicationProviderInfo info, bool isNew, string connectionString)
        {
            if (isNew)
                return dal.InsertCommunicationProvider(info, connectionString);

            dal.UpdateCommunicationProvider(info, connectionString);
            // The id is taken from info, not read back, so on update info.IdCommunicationProvider
            // must already hold the row's id.
            return info.IdCommunicationProvider;
        }

        public CommunicationProviderInfo GetCommunicationProvider(int id, string connectionString)
        {
            return dal.GetCommunicationProvider(id, connectionString);
        }

        public DataTable GetCommunicationProviders(string connectionString)
        {
            return dal.GetCommunicationProviders(connectionString);
        }

        public CommunicationProviderInfo GetActiveProvider(string channelKey, string providerKey, string connectionString)
        {
            return dal.GetActiveCommunicationProvider(channelKey, providerKey, connectionString);
        }
    }
}
