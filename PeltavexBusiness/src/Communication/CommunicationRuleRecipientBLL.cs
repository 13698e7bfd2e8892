/*
 * Reads the recipient entries attached to one communication rule. The rule id and connection
 * string go straight to a CommunicationRuleRecipientDAL created with the object, and the result
 * comes back as a typed list.
 */
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;
using System.Collections.Generic;

namespace Peltavex.Business.Communication
{
    public class CommunicationRuleRecipientBLL
    {
        private readonly CommunicationRuleRecipientDAL dal;

        public CommunicationRuleRecipientBLL()
        {
            dal = new CommunicationRuleRecipientDAL();
        }
        public List<CommunicationRuleRecipientInfo> GetRecipientsByRuleId(
    int idCommunicationRule,
    string connectionString)
        {
            return dal.GetRecipientsByRuleId(
                idCommunicationRule,
                connectionString);
        }
    }
}
