/*
 * Handles communication rules: saving, a duplicate check, lookups, delete, and switching rules on
 * or off by event key or by event and template key. Apart from the save branch and one key check,
 * every method forwards unchanged to a single CommunicationRuleDAL.
 */
using System;
using System.Data;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public class CommunicationRuleBLL
    {

        private readonly CommunicationRuleDAL dal;

        public CommunicationRuleBLL()
        {
            dal = new CommunicationRuleDAL();
        }

        /// <summary>
        /// isNew alone chooses insert or update, and the id inside info is not inspected. The
        /// return after the insert keeps the update from also running.
        /// </summary>
        public void Save(
            CommunicationRuleInfo info,
            bool isNew,
            string connectionString)
        {
            if (isNew)
            {
                dal.InsertCommunicationRule(info, connectionString);
                return;
            }

            dal.UpdateCommunicationRule(info, connectionString);
        }


        /// <summary>
        /// Save does not call this, so callers that need duplicate protection must check before
        /// saving.
        /// </summary>
        public bool IsDuplicateRule(CommunicationRuleInfo info, string connectionString)
        {
            return dal.IsDuplicateRule(info, connectionString);
        }
        public CommunicationRuleInfo GetCommunicationRule(
            int id,
            string connectionString)
        {
            return dal.GetCommunicationRule(id, connectionString);
        }

        public DataTable GetCommunicationRules(string connectionString)
        {
            return dal.GetCommunicationRules(connectionString);
        }

        public DataTable GetActiveRulesByEventId(
            int idCommunicationEvent,
            string connectionString)
        {
            return dal.GetActiveRulesByEventId(
                idCommunicationEvent,
                connectionString);
        }
		public void Delete(int idCommunicationRule, string connectionString)
		{
			dal.DeleteCommunicationRule(idCommunicationRule, connectionString);
		}


		/// <summary>
		/// A null, empty or whitespace event key throws ArgumentException before any database work.
		/// </summary>
		public void SetRuleActiveByEventKey(string eventKey, bool isActive, string connectionString)
		{
			if (string.IsNullOrWhiteSpace(eventKey))
				throw new ArgumentException("EventKey is required.", "eventKey");

			dal.SetRuleActiveByEventKey(eventKey, isActive, connectionString);
		}

		/// <summary>
		/// Unlike the event-key method, no key is checked here; empty or null keys reach the data
		/// layer as given.
		/// </summary>
		public void SetRuleActiveByEventAndTemplateKey(
    string eventKey,
    string templateKey,
    bool isActive,
    string connectionString)
		{
			dal.SetRuleActiveByEventAndTemplateKey(
				eventKey,
				templateKey,
				isActive,
				connectionString);
		}
	}
}
