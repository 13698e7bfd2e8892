/*
 * Reads the active recipients attached to one communication rule from
 * Com_CommunicationRuleRecipient and maps each row to a CommunicationRuleRecipientInfo. The single
 * method opens its own connection, streams the rows with a SqlDataReader and collects them into a
 * list, so the class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Peltavex.Utility.Helpers;
using Peltavex.ViewModels.Communication;

namespace Peltavex.DataLayer.Communication
{
    /// <summary>
    /// The class has no fields, so one instance can be shared across calls.
    /// </summary>
    public class CommunicationRuleRecipientDAL
    {
        public List<CommunicationRuleRecipientInfo>
            GetRecipientsByRuleId(
                int idCommunicationRule,
                string connectionString)
        {
            // The list is created before any query, so the method returns an empty list, not null,
            // when the rule has no active recipients or does not exist.
            List<CommunicationRuleRecipientInfo> list =
                new List<CommunicationRuleRecipientInfo>();

            using (SqlConnection conn =
                new SqlConnection(connectionString))
            {
                conn.Open();

                // Inactive recipients are filtered out in SQL, so only rows with IsActive = 1 come
                // back. Ordering by recipient id gives the same order on every call.
                string sql = @"
                SELECT
                    IdCommunicationRuleRecipient,
                    IdCommunicationRule,
                    RecipientKey,
                    IsActive,
                    Description,
                    CreateDate,
                    CreateUser,
                    EditDate,
                    EditUser
                FROM
                    Com_CommunicationRuleRecipient
                WHERE
                    IdCommunicationRule = @IdCommunicationRule
                    AND IsActive = 1
                ORDER BY
                    IdCommunicationRuleRecipient";

                using (SqlCommand cmd =
                    new SqlCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationRule",
                        idCommunicationRule);

                    using (SqlDataReader dr =
                        cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // As in the rule reader, a null CreateDate falls back to
                            // DateTime.MinValue, while EditDate is passed through and can stay
                            // null. The column names must stay in step with the SELECT list.
                            list.Add(new CommunicationRuleRecipientInfo
                            {
                                IdCommunicationRuleRecipient =
                                    SqlDataReaderHelper.GetInt(
                                        dr,
                                        "IdCommunicationRuleRecipient"),

                                IdCommunicationRule =
                                    SqlDataReaderHelper.GetInt(
                                        dr,
                                        "IdCommunicationRule"),

                                RecipientKey =
                                    SqlDataReaderHelper.GetString(
                                        dr,
                                        "RecipientKey"),

                                IsActive =
                                    SqlDataReaderHelper.GetBool(
                                        dr,
                                        "IsActive"),

                                Description =
                                    SqlDataReaderHelper.GetString(
                                        dr,
                                        "Description"),

                                CreateDate =
                                    SqlDataReaderHelper.GetDate(
                                        dr,
                                        "CreateDate") ?? DateTime.MinValue,

                                CreateUser =
                                    SqlDataReaderHelper.GetString(
                                        dr,
                                        "CreateUser"),

                                EditDate =
                                    SqlDataReaderHelper.GetDate(
                                        dr,
                                        "EditDate"),

                                EditUser =
                                    SqlDataReaderHelper.GetString(
                                        dr,
                                        "EditUser")
                            });
                        }
                    }
                }
            }

            // The list is returned after the reader and connection are disposed. It holds plain
            // objects, so it stays usable without the connection.
            return list;
        }
    }
}
