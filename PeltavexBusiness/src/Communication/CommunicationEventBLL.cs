/*
 * Business layer over CommunicationEventDAL for communication event records: saving by insert or
 * update plus several lookups. Each method passes straight to the data layer with the caller's
 * connection string.
 */
using System.Data;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public class CommunicationEventBLL
    {
        private readonly CommunicationEventDAL dal;

        public CommunicationEventBLL()
        {
            dal = new CommunicationEventDAL();
        }

        /// <summary>
        /// isNew alone picks insert or update; info is not validated here and goes to the data
        /// layer as given.
        /// </summary>
        public void Save(CommunicationEventInfo info, bool isNew, string connectionString)
        {
            if (isNew)
            {
                dal.InsertCommunicationEvent(info, connectionString);
                return;
            }

            dal.UpdateCommunicationEvent(info, connectionString);
        }

        public CommunicationEventInfo GetCommunicationEvent(int id, string connectionString)
        {
            return dal.GetCommunicationEvent(id, connectionString);
        }

        public CommunicationEventInfo GetCommunicationEventByKey(string eventKey, string connectionString)
        {
            return dal.GetCommunicationEventByKey(eventKey, connectionString);
        }

        public DataTable GetCommunicationEvents(string connectionString)
        {
            return dal.GetCommunicationEvents(connectionString);
        }

        /// <summary>
        /// Separate from GetCommunicationEvents; both simply return what their matching DAL method
        /// returns.
        /// </summary>
        public DataTable GetEvents(string connectionString)
        {
            return dal.GetEvents(connectionString);
        }

        /// <summary>
        /// Returns whatever id the data layer yields for the key; how an unknown key is signalled
        /// is decided by CommunicationEventDAL.
        /// </summary>
        public int GetEventIdByKey(string eventKey, string connectionString)
        {
            return dal.GetEventIdByKey(eventKey, connectionString);
        }
    }
}
