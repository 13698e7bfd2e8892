/*
 * Reads the rows that GetActiveRulesByEventId returns for an event id as a DataTable and converts
 * each row into a CommunicationRuleDefinition. The connection string is fixed at construction. The
 * returned list keeps the table's row order.
 */
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Core.Models;
using System;
using System.Collections.Generic;
using System.Data;

namespace Peltavex.Business.Communication.Sources
{
    public class SqlCommunicationRuleSource : ICommunicationRuleSource
    {
        private readonly string connectionString;
        private readonly CommunicationRuleBLL ruleBLL;

        public SqlCommunicationRuleSource(string connectionString)
        {
            // Null, empty or whitespace-only connection strings throw here rather than at the
            // first query.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException("رشته اتصال به دیتابیس مشخص نشده است.", "connectionString");
            }

            this.connectionString = connectionString;
            this.ruleBLL = new CommunicationRuleBLL();
        }

        public List<CommunicationRuleDefinition> GetRules(int idCommunicationEvent)
        {
            DataTable tbl = ruleBLL.GetActiveRulesByEventId(idCommunicationEvent, connectionString);
            List<CommunicationRuleDefinition> items = new List<CommunicationRuleDefinition>();

            // Each column is read by name. A missing column makes the DataRow indexer throw
            // ArgumentException. A DBNull in the numeric or boolean columns makes Convert throw,
            // while a DBNull in a string column becomes "". A Priority value outside the Int16
            // range throws OverflowException.
            foreach (DataRow dr in tbl.Rows)
            {
                items.Add(new CommunicationRuleDefinition
                {
                    IdCommunicationRule = Convert.ToInt32(dr["IdCommunicationRule"]),
                    IdCommunicationEvent = Convert.ToInt32(dr["IdCommunicationEvent"]),
                    RuleTitle = Convert.ToString(dr["RuleTitle"]),
                    ChannelKey = Convert.ToString(dr["ChannelKey"]),
                    IdCommunicationTemplate = Convert.ToInt32(dr["IdCommunicationTemplate"]),
                    ProviderKey = Convert.ToString(dr["ProviderKey"]),
                    Priority = Convert.ToInt16(dr["Priority"]),
                    IsActive = Convert.ToBoolean(dr["IsActive"]),
                    Description = Convert.ToString(dr["Description"])
                });
            }

            return items;
        }
    }
}
