/*
 * Manages sender records that belong to a communication provider: saving, deleting, single reads,
 * and lists of all, active or default senders. Only Save holds logic. It clears the provider's
 * default senders before storing one marked as default, and the other methods forward to
 * CommunicationSenderDAL.
 */
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;
using System.Collections.Generic;

namespace Peltavex.Business.Communication
{
    public class CommunicationSenderBLL
    {
        private readonly CommunicationSenderDAL dal;

        public CommunicationSenderBLL()
        {
            dal = new CommunicationSenderDAL();
        }

        public void Save(
    CommunicationSenderInfo info,
    bool isNew,
    string connectionString)
        {
            // The clear runs before the insert or update, for updates too, so the sender flagged
            // IsDefault is written after it. The clear and the save are separate calls, so an
            // exception in the save happens after the clear has already run.
            if (info.IsDefault)
            {
                dal.ClearDefaultSenders(
                    info.IdCommunicationProvider,
                    connectionString);
            }

            if (isNew)
            {
                dal.InsertCommunicationSender(info, connectionString);
                return;
            }

            dal.UpdateCommunicationSender(info, connectionString);
        }
        public void Delete(
                    int id,
                    string connectionString)
                {
                    dal.DeleteCommunicationSender(
                        id,
                        connectionString);
                }
        public CommunicationSenderInfo GetSender(
            int id,
            string connectionString)
        {
            return dal.GetCommunicationSender(
                id,
                connectionString);
        }

        public List<CommunicationSenderInfo> GetSendersByProvider(
            int idCommunicationProvider,
            string connectionString)
        {
            return dal.GetSendersByProvider(
                idCommunicationProvider,
                connectionString);
        }

        /// <summary>
        /// Provider id and channel key both narrow the list; the data layer decides which senders
        /// count as active.
        /// </summary>
        public List<CommunicationSenderInfo> GetActiveSendersByProvider(
            int idCommunicationProvider,
            string channelKey,
            string connectionString)
        {
            return dal.GetActiveSendersByProvider(
                idCommunicationProvider,
                channelKey,
                connectionString);
        }

        public CommunicationSenderInfo GetDefaultSender(
            int idCommunicationProvider,
            string channelKey,
            string connectionString)
        {
            return dal.GetDefaultSender(
                idCommunicationProvider,
                channelKey,
                connectionString);
        }
    }
}
