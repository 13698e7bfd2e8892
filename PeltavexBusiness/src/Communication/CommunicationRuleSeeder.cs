/*
 * Inserts rules from seed entries that name their event and template by key. For each entry the
 * two keys are resolved to ids through their DAL classes and a CommunicationRuleInfo is built.
 * That rule is inserted only when CommunicationRuleDAL reports no duplicate, and the number of
 * rows inserted is returned.
 */
using System;
using System.Collections.Generic;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public class CommunicationRuleSeeder
    {
        private readonly CommunicationEventDAL eventDal;
        private readonly CommunicationTemplateDAL templateDal;
        private readonly CommunicationRuleDAL ruleDal;

        public CommunicationRuleSeeder()
        {
            eventDal = new CommunicationEventDAL();
            templateDal = new CommunicationTemplateDAL();
            ruleDal = new CommunicationRuleDAL();
        }

        /// <summary>
        /// Returns 0 for null or empty input. Entries are handled in order and the method opens no
        /// transaction, so an exception leaves earlier inserts in place. For example, with three
        /// entries where the second has an unknown event key, the first is inserted and then the
        /// method throws.
        /// </summary>
        public int Seed(
            List<CommunicationRuleSeedInfo> rules,
            string userName,
            string connectionString)
        {
            if (rules == null || rules.Count == 0)
            {
                return 0;
            }

            int insertedCount = 0;

            foreach (CommunicationRuleSeedInfo rule in rules)
            {
                int idCommunicationEvent =
                    eventDal.GetEventIdByKey(
                        rule.EventKey,
                        connectionString);

                // Only 0 counts as not found here. An unknown key stops the whole seed with
                // InvalidOperationException naming the key.
                if (idCommunicationEvent == 0)
                {
                    throw new InvalidOperationException(
                        "رویداد با کلید " +
                        rule.EventKey +
                        " پیدا نشد.");
                }

                int idCommunicationTemplate =
                    templateDal.GetTemplateIdByKey(
                        rule.TemplateKey,
                        connectionString);

                if (idCommunicationTemplate == 0)
                {
                    throw new InvalidOperationException(
                        "قالب پیام با کلید " +
                        rule.TemplateKey +
                        " پیدا نشد.");
                }

                // Id 0 and the current local time mark a fresh row, and userName is recorded as
                // creator.
                CommunicationRuleInfo info =
                    new CommunicationRuleInfo
                    {
                        IdCommunicationRule = 0,
                        IdCommunicationEvent = idCommunicationEvent,
                        RuleTitle = rule.RuleTitle,
                        ChannelKey = rule.ChannelKey,
                        IdCommunicationTemplate = idCommunicationTemplate,
                        ProviderKey = rule.ProviderKey,
                        Priority = rule.Priority,
                        IsActive = rule.IsActive,
                        Description = rule.Description,
                        CreateDate = DateTime.Now,
                        CreateUser = userName
                    };

                // Duplicates are skipped without error and not counted, so a second run of the
                // same seed returns 0 when every rule is detected as existing.
                if (ruleDal.IsDuplicateRule(info, connectionString))
                {
                    continue;
                }

                ruleDal.InsertCommunicationRule(info, connectionString);
                insertedCount++;
            }

            return insertedCount;
        }
    }
}
