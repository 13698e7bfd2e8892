/*
 * Reads and writes rows of dbo.Com_CommunicationTemplate with ADO.NET. Each public method opens
 * its own SqlConnection from the given connection string and disposes it before returning, so
 * calls share no connection or transaction. GetTemplates fills a DataTable for lists, GetTemplate
 * maps one row into a CommunicationTemplateInfo, and GetTemplateIdByKey turns a TemplateKey into
 * an id. InsertTemplate and UpdateTemplate both use AddTemplateParameters for the nine columns
 * they both write, then each adds the one audit-user parameter that differs. Both reads use a LEFT
 * JOIN to the event table, so a template whose event row is missing still appears.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Peltavex.Utility.Helpers;
using Peltavex.ViewModels.Communication;

namespace Peltavex.DataLayer.Communication
{
    /// <summary>
    /// Maintains the message templates, each found by its numeric id or its TemplateKey.
    /// </summary>
    public class CommunicationTemplateDAL
    {
        /// <summary>
        /// All templates with the title of their event, sorted by event and template title.
        /// </summary>
        public DataTable GetTemplates(string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                conn.Open();

                // The LEFT JOIN keeps templates with no matching event, and ISNULL gives them an
                // empty EventTitle instead of DBNull in the table. ORDER BY names E.EventTitle,
                // the joined column and not the alias. Those templates have a NULL E.EventTitle,
                // so in SQL Server's ascending order they come first.
                string strSql = @"
                SELECT
                    T.IdCommunicationTemplate,
                    T.IdCommunicationEvent,
                    T.TemplateKey,
                    T.TemplateTitle,
                    T.ChannelKey,
                    T.IsSystem,
                    T.IsActive,
                    ISNULL(E.EventTitle, N'') AS EventTitle
                FROM dbo.Com_CommunicationTemplate AS T
                LEFT JOIN dbo.Com_CommunicationEvent AS E
                    ON E.IdCommunicationEvent = T.IdCommunicationEvent
                ORDER BY
                    E.EventTitle,
                    T.TemplateTitle";

                using (SqlDataAdapter adapter =
                       new SqlDataAdapter(strSql, conn))
                {
                    DataTable dt = new DataTable();
                    // The connection is already open, so Fill leaves it open for the outer using
                    // to close. The table's columns follow the SELECT list.
                    adapter.Fill(dt);
                    return dt;
                }
            }
        }

        /// <summary>
        /// Returns null when the id is not found.
        /// </summary>
        public CommunicationTemplateInfo GetTemplate(
            int idCommunicationTemplate,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                conn.Open();

                // Unlike GetTemplates, this query does not wrap EventTitle in ISNULL. A template
                // without a matching event therefore hands a NULL column to
                // SqlDataReaderHelper.GetString.
                string strSql = @"
                SELECT
                    T.IdCommunicationTemplate,
                    T.IdCommunicationEvent,
                    T.TemplateKey,
                    T.TemplateTitle,
                    T.SubjectTemplate,
                    T.BodyTemplate,
                    T.Description,
                    T.ChannelKey,
                    T.IsSystem,
                    T.IsActive,
                    T.CreateDate,
                    T.CreateUser,
                    T.EditDate,
                    T.EditUser,
                    E.EventTitle
                FROM dbo.Com_CommunicationTemplate AS T
                LEFT JOIN dbo.Com_CommunicationEvent AS E
                    ON E.IdCommunicationEvent = T.IdCommunicationEvent
                WHERE
                    T.IdCommunicationTemplate = @IdCommunicationTemplate";

                using (SqlCommand cmd =
                       new SqlCommand(strSql, conn))
                {
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationTemplate",
                        idCommunicationTemplate);

                    using (SqlDataReader dr =
                           cmd.ExecuteReader())
                    {
                        // No row means the id does not exist. Only the first row is read, and the
                        // enclosing usings dispose the reader, command and connection on either
                        // return.
                        if (!dr.Read())
                            return null;

                        // A NULL CreateDate from GetDate becomes DateTime.MinValue, while EditDate
                        // keeps the null as it is.
                        return new CommunicationTemplateInfo
                        {
                            IdCommunicationTemplate =
                                SqlDataReaderHelper.GetInt(dr, "IdCommunicationTemplate"),

                            IdCommunicationEvent =
                                SqlDataReaderHelper.GetInt(dr, "IdCommunicationEvent"),

                            TemplateKey =
                                SqlDataReaderHelper.GetString(dr, "TemplateKey"),

                            TemplateTitle =
                                SqlDataReaderHelper.GetString(dr, "TemplateTitle"),

                            SubjectTemplate =
                                SqlDataReaderHelper.GetString(dr, "SubjectTemplate"),

                            BodyTemplate =
                                SqlDataReaderHelper.GetString(dr, "BodyTemplate"),

                            Description =
                                SqlDataReaderHelper.GetString(dr, "Description"),

                            ChannelKey =
                                SqlDataReaderHelper.GetString(dr, "ChannelKey"),

                            EventTitle =
                                SqlDataReaderHelper.GetString(dr, "EventTitle"),

                            IsSystem =
                                SqlDataReaderHelper.GetBool(dr, "IsSystem"),

                            IsActive =
                                SqlDataReaderHelper.GetBool(dr, "IsActive"),

                            CreateDate =
                                SqlDataReaderHelper.GetDate(dr, "CreateDate") ?? DateTime.MinValue,

                            CreateUser =
                                SqlDataReaderHelper.GetString(dr, "CreateUser"),

                            EditDate =
                                SqlDataReaderHelper.GetDate(dr, "EditDate"),

                            EditUser =
                                SqlDataReaderHelper.GetString(dr, "EditUser")
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Returns the new template's id. No check for an existing TemplateKey is made here.
        /// </summary>
        public int InsertTemplate(
            CommunicationTemplateInfo info,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                conn.Open();

                // The batch runs the INSERT and then a SELECT. An INSERT yields no result set, so
                // ExecuteScalar returns the first column of the first row of the SELECT.
                // SCOPE_IDENTITY gives the identity made in this scope, so an identity created by
                // a trigger on another table is not returned. CreateDate and the edit columns are
                // not listed, so their stored values come from the table definition.
                string strSql = @"
                INSERT INTO Com_CommunicationTemplate
                (
                    IdCommunicationEvent,
                    TemplateKey,
                    TemplateTitle,
                    SubjectTemplate,
                    BodyTemplate,
                    Description,
                    ChannelKey,
                    IsSystem,
                    IsActive,
                    CreateUser
                )
                VALUES
                (
                    @IdCommunicationEvent,
                    @TemplateKey,
                    @TemplateTitle,
                    @SubjectTemplate,
                    @BodyTemplate,
                    @Description,
                    @ChannelKey,
                    @IsSystem,
                    @IsActive,
                    @CreateUser
                );
                SELECT CAST(SCOPE_IDENTITY() AS INT);";

                using (SqlCommand cmd =
                       new SqlCommand(strSql, conn))
                {
                    // SQL Server matches parameters by name, so adding the shared nine first and
                    // @CreateUser after is only a matter of order in the collection. Every
                    // placeholder in the SQL must still get a parameter, or the command fails with
                    // an undeclared-variable error.
                    AddTemplateParameters(cmd, info);

                    cmd.Parameters.AddWithValue(
                        "@CreateUser",
                        SqlParameterHelper.GetValue(info.CreateUser));

                    return Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
        }

        /// <summary>
        /// Rewrites every editable column; EditDate uses the database clock.
        /// </summary>
        public void UpdateTemplate(
            CommunicationTemplateInfo info,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                conn.Open();

                // The SET list leaves out CreateDate and CreateUser, so an update keeps them.
                // EditDate takes GETDATE(), the database server's clock rather than the caller's.
                // The WHERE uses info.IdCommunicationTemplate, so info must carry the id of the
                // row to change.
                string strSql = @"
                UPDATE Com_CommunicationTemplate
                SET
                    IdCommunicationEvent = @IdCommunicationEvent,
                    TemplateKey = @TemplateKey,
                    TemplateTitle = @TemplateTitle,
                    SubjectTemplate = @SubjectTemplate,
                    BodyTemplate = @BodyTemplate,
                    Description = @Description,
                    ChannelKey = @ChannelKey,
                    IsSystem = @IsSystem,
                    IsActive = @IsActive,
                    EditDate = GETDATE(),
                    EditUser = @EditUser
                WHERE
                    IdCommunicationTemplate = @IdCommunicationTemplate";

                using (SqlCommand cmd =
                       new SqlCommand(strSql, conn))
                {
                    AddTemplateParameters(cmd, info);

                    cmd.Parameters.AddWithValue(
                        "@EditUser",
                        SqlParameterHelper.GetValue(info.EditUser));

                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationTemplate",
                        info.IdCommunicationTemplate);

                    // The affected-row count is dropped. An id with no row updates nothing and
                    // raises no error.
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public void Delete(
            int idCommunicationTemplate,
            string connectionString)
        {
            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                conn.Open();

                string strSql = @"
                DELETE FROM Com_CommunicationTemplate
                WHERE IdCommunicationTemplate = @IdCommunicationTemplate";

                using (SqlCommand cmd =
                       new SqlCommand(strSql, conn))
                {
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationTemplate",
                        idCommunicationTemplate);

                    // As in UpdateTemplate, a missing id deletes nothing, raises no error and
                    // gives the caller no sign of it.
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns 0 when the key is not found, so 0 must never be used as a real template id.
        /// </summary>
        public int GetTemplateIdByKey(
            string templateKey,
            string connectionString)
        {
            // TOP 1 has no ORDER BY. When several rows share a TemplateKey, which InsertTemplate
            // does not prevent, the id returned is whichever row SQL Server reads first and is not
            // fixed.
            string strSql = @"
        SELECT TOP 1
            IdCommunicationTemplate
        FROM dbo.Com_CommunicationTemplate
        WHERE TemplateKey = @TemplateKey";

            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(strSql, conn))
            {
                cmd.Parameters.AddWithValue(
                    "@TemplateKey",
                    SqlParameterHelper.GetValue(templateKey));

                // The command and its parameter are built before the connection opens, which is
                // fine as long as Open comes before ExecuteScalar.
                conn.Open();

                var result = cmd.ExecuteScalar();

                // ExecuteScalar gives null when no row matches and DBNull.Value when the selected
                // value is NULL. Both map to 0, which callers read as not found.
                if (result == null || result == DBNull.Value)
                {
                    return 0;
                }

                return Convert.ToInt32(result);
            }
        }

        /// <summary>
        /// Adds the nine parameters that both InsertTemplate and UpdateTemplate write. AddWithValue
        /// infers the SQL type from the .NET value, so the event id goes as int and the two bools
        /// as bit. Each string value passes through SqlParameterHelper.GetValue first.
        /// </summary>
        private static void AddTemplateParameters(
            SqlCommand cmd,
            CommunicationTemplateInfo info)
        {
            cmd.Parameters.AddWithValue(
                "@IdCommunicationEvent",
                info.IdCommunicationEvent);

            cmd.Parameters.AddWithValue(
                "@TemplateKey",
                SqlParameterHelper.GetValue(info.TemplateKey));

            cmd.Parameters.AddWithValue(
                "@TemplateTitle",
                SqlParameterHelper.GetValue(info.TemplateTitle));

            cmd.Parameters.AddWithValue(
                "@SubjectTemplate",
                SqlParameterHelper.GetValue(info.SubjectTemplate));

            cmd.Parameters.AddWithValue(
                "@BodyTemplate",
                SqlParameterHelper.GetValue(info.BodyTemplate));

            cmd.Parameters.AddWithValue(
                "@Description",
                SqlParameterHelper.GetValue(info.Description));

            cmd.Parameters.AddWithValue(
                "@ChannelKey",
                SqlParameterHelper.GetValue(info.ChannelKey));

            cmd.Parameters.AddWithValue(
                "@IsSystem",
                info.IsSystem);

            cmd.Parameters.AddWithValue(
                "@IsActive",
                info.IsActive);
        }
    }
}
