/*
 * Turns an event key into the list of active rules for that event. CommunicationEventBLL maps the
 * key to an event id, CommunicationRuleBLL fetches the rule rows for that id, and each DataRow is
 * copied into a CommunicationRuleInfo. Any step that finds nothing ends the work early with an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public class CommunicationRuleResolver
    {
        private readonly CommunicationEventBLL eventBll;
        private readonly CommunicationRuleBLL ruleBll;

        public CommunicationRuleResolver()
        {
            eventBll = new CommunicationEventBLL();
            ruleBll = new CommunicationRuleBLL();
        }

        public List<CommunicationRuleInfo> Resolve(
            string eventKey,
            string connectionString)
        {
            // Created up front so every early exit returns this same empty list; callers never
            // receive null.
            List<CommunicationRuleInfo> rules =
                new List<CommunicationRuleInfo>();

            if (string.IsNullOrWhiteSpace(eventKey))
            {
                return rules;
            }

            int idCommunicationEvent =
                eventBll.GetEventIdByKey(
                    eventKey,
                    connectionString);

            // An id of zero or below is treated as no such event.
            if (idCommunicationEvent <= 0)
            {
                return rules;
            }

            DataTable dt =
                ruleBll.GetActiveRulesByEventId(
                    idCommunicationEvent,
                    connectionString);

            if (dt == null || dt.Rows.Count == 0)
            {
                return rules;
            }

            foreach (DataRow row in dt.Rows)
            {
                // Column names must match the rule query exactly, since a missing column throws
                // ArgumentException. A DBNull in an id, Priority or IsActive column makes Convert
                // throw, while DBNull in a text column becomes an empty string.
                CommunicationRuleInfo info =
                    new CommunicationRuleInfo
                    {
                        IdCommunicationRule =
                            Convert.ToInt32(row["IdCommunicationRule"]),

                        IdCommunicationEvent =
                            Convert.ToInt32(row["IdCommunicationEvent"]),

                        RuleTitle =
                            Convert.ToString(row["RuleTitle"]),

                        ChannelKey =
                            Convert.ToString(row["ChannelKey"]),

                        IdCommunicationTemplate =
                            Convert.ToInt32(row["IdCommunicationTemplate"]),

                        ProviderKey =
                            Convert.ToString(row["ProviderKey"]),

                        Priority =
                            Convert.ToInt16(row["Priority"]),

                        IsActive =
                            Convert.ToBoolean(row["IsActive"]),

                        Description =
                            Convert.ToString(row["Description"])
                    };

                rules.Add(info);
            }

            return rules;
        }
    }
}
