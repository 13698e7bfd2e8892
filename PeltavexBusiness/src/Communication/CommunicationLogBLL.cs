/*
 * Passes communication log saves and reads straight to CommunicationLogDAL, choosing insert or
 * update from the isNew flag; log ids are long, unlike the int ids used for events.
 */
using System.Data;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public class CommunicationLogBLL
    {
        private readonly CommunicationLogDAL dal;

        public CommunicationLogBLL()
        {
            dal = new CommunicationLogDAL();
        }

        /// <summary>
        /// info reaches the data layer unchecked, and an update relies on the id already set in
        /// info.
        /// </summary>
        public void Save(CommunicationLogInfo info, bool isNew, string connectionString)
        {
            if (isNew)
            {
                dal.InsertCommunicationLog(info, connectionString);
                return;
            }

            dal.UpdateCommunicationLog(info, connectionString);
        }

        public CommunicationLogInfo GetCommunicationLog(long id, string connectionString)
        {
            return dal.GetCommunicationLog(id, connectionString);
        }

        public DataTable GetCommunicationLogs(string connectionString)
        {
            return dal.GetCommunicationLogs(connectionString);
        }
    }
}
