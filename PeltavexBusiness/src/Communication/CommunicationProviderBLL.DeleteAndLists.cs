/*
 * Passes provider deletes, single reads and list reads straight to the shared dal field together
 * with the caller's connection string, with no checks or mapping in between. A single provider
 * comes back as CommunicationProviderInfo, and lists come back as untyped DataTable rows.
 */
using System.Data;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public partial class CommunicationProviderBLL
    {

        public void Delete(int id, string connectionString)
        {
            dal.DeleteCommunicationProvider(id, connectionString);
        }

        public CommunicationProviderInfo GetProvider(
            int id,
            string connectionString)
        {
            return dal.GetCommunicationProvider(id, connectionString);
        }

        public DataTable GetProviders(string connectionString)
        {
            return dal.GetCommunicationProviders(connectionString);
        }

        /// <summary>
        /// Only the channel key narrows the list; how it is matched is decided by the data layer.
        /// </summary>
        public DataTable GetProvidersByChannelKey(
            string channelKey,
            string connectionString)
        {
            return dal.GetProvidersByChannelKey(
                channelKey,
                connectionString);
        }
    }
}
