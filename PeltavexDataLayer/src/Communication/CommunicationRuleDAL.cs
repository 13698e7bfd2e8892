/*
 * Stores and reads rows of Com_CommunicationRule in SQL Server, each rule tying a communication
 * event to a template, a channel key, a provider key, a priority and an active flag. Every method
 * opens its own SqlConnection from the connection string it is given and disposes it before
 * returning, so the class holds no state and calls need no order between them. Writes run as
 * single parameterized statements, and reads return either a CommunicationRuleInfo for one id or a
 * DataTable. IsDuplicateRule is a separate query that callers can run before an insert or update,
 * because the write methods do not call it themselves.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Peltavex.Utility.Helpers;
using Peltavex.ViewModels.Communication;

namespace Peltavex.DataLayer.Communication
{
    /// <summary>
    /// The class has no fields, so one instance can serve any number of calls, and each call
    /// depends only on its arguments and the database.
    /// </summary>
    public class CommunicationRuleDAL
    {
        // ==================================================
        // Insert
        // ==================================================

        public void InsertCommunicationRule(
            CommunicationRuleInfo info,
            string connectionString)
        {
            // Each call gets a fresh connection, and the using block closes it even when the
            // insert throws.
            using (SqlConnection conn =
                new SqlConnection(connectionString))
            {
                conn.Open();

                // IdCommunicationRule, CreateDate and the Edit columns are not in the column list,
                // so the row gets whatever the table supplies for them. The new id is not read
                // back, so a caller that needs it must query again.
                string sql = @"
                INSERT INTO Com_CommunicationRule
                (
                    IdCommunicationEvent,
                    RuleTitle,
                    ChannelKey,
                    IdCommunicationTemplate,
                    ProviderKey,
                    Priority,
                    IsActive,
                    Description,
                    CreateUser
                )
                VALUES
                (
                    @IdCommunicationEvent,
                    @RuleTitle,
                    @ChannelKey,
                    @IdCommunicationTemplate,
                    @ProviderKey,
                    @Priority,
                    @IsActive,
                    @Description,
                    @CreateUser
                )";

                using (SqlCommand cmd =
                    new SqlCommand(sql, conn))
                {
                    // Ids, Priority and IsActive are passed as they are, while every text field
                    // goes through SqlParameterHelper.GetValue. AddWithValue infers each SQL type
                    // from the .NET value.
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationEvent",
                        info.IdCommunicationEvent);

                    cmd.Parameters.AddWithValue(
                        "@RuleTitle",
                        SqlParameterHelper.GetValue(info.RuleTitle));

                    cmd.Parameters.AddWithValue(
                        "@ChannelKey",
                        SqlParameterHelper.GetValue(info.ChannelKey));

                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationTemplate",
                        info.IdCommunicationTemplate);

                    cmd.Parameters.AddWithValue(
                        "@ProviderKey",
                        SqlParameterHelper.GetValue(info.ProviderKey));

                    cmd.Parameters.AddWithValue(
                        "@Priority",
                        info.Priority);

                    cmd.Parameters.AddWithValue(
                        "@IsActive",
                        info.IsActive);

                    cmd.Parameters.AddWithValue(
                        "@Description",
                        SqlParameterHelper.GetValue(info.Description));

                    cmd.Parameters.AddWithValue(
                        "@CreateUser",
                        SqlParameterHelper.GetValue(info.CreateUser));

                    // The affected-row count is discarded, and a key or constraint violation
                    // surfaces as a SqlException.
                    cmd.ExecuteNonQuery();
                }
            }
        }

        // ==================================================
        // Update
        // ==================================================

        public void UpdateCommunicationRule(
            CommunicationRuleInfo info,
            string connectionString)
        {
            using (SqlConnection conn =
                new SqlConnection(connectionString))
            {
                conn.Open();

                // Every editable column is overwritten from info, so a caller must load the full
                // rule first, or fields left at their defaults replace the stored values.
                // CreateDate and CreateUser are never touched, and EditDate comes from the
                // database clock through GETDATE() rather than from the caller.
                string sql = @"
                UPDATE Com_CommunicationRule
                SET
                    IdCommunicationEvent = @IdCommunicationEvent,
                    RuleTitle = @RuleTitle,
                    ChannelKey = @ChannelKey,
                    IdCommunicationTemplate = @IdCommunicationTemplate,
                    ProviderKey = @ProviderKey,
                    Priority = @Priority,
                    IsActive = @IsActive,
                    Description = @Description,
                    EditDate = GETDATE(),
                    EditUser = @EditUser
                WHERE
                    IdCommunicationRule = @IdCommunicationRule";

                using (SqlCommand cmd =
                    new SqlCommand(sql, conn))
                {
                    // This is the WHERE key. An id that matches no row makes the statement change
                    // nothing, and no error is raised.
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationRule",
                        info.IdCommunicationRule);

                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationEvent",
                        info.IdCommunicationEvent);

                    cmd.Parameters.AddWithValue(
                        "@RuleTitle",
                        SqlParameterHelper.GetValue(info.RuleTitle));

                    cmd.Parameters.AddWithValue(
                        "@ChannelKey",
                        SqlParameterHelper.GetValue(info.ChannelKey));

                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationTemplate",
                        info.IdCommunicationTemplate);

                    cmd.Parameters.AddWithValue(
                        "@ProviderKey",
                        SqlParameterHelper.GetValue(info.ProviderKey));

                    cmd.Parameters.AddWithValue(
                        "@Priority",
                        info.Priority);

                    cmd.Parameters.AddWithValue(
                        "@IsActive",
                        info.IsActive);

                    cmd.Parameters.AddWithValue(
                        "@Description",
                        SqlParameterHelper.GetValue(info.Description));

                    // EditUser is taken from info, while the CreateUser in info is ignored by this
                    // statement.
                    cmd.Parameters.AddWithValue(
                        "@EditUser",
                        SqlParameterHelper.GetValue(info.EditUser));

                    cmd.ExecuteNonQuery();
                }
            }
        }

        // ==================================================
        // Get By Id
        // ==================================================

        public CommunicationRuleInfo GetCommunicationRule(
            int id,
            string connectionString)
        {
            using (SqlConnection conn =
                new SqlConnection(connectionString))
            {
                conn.Open();

                string sql = @"
                SELECT
                    IdCommunicationRule,
                    IdCommunicationEvent,
                    RuleTitle,
                    ChannelKey,
                    IdCommunicationTemplate,
                    ProviderKey,
                    Priority,
                    IsActive,
                    Description,
                    CreateDate,
                    CreateUser,
                    EditDate,
                    EditUser
                FROM
                    Com_CommunicationRule
                WHERE
                    IdCommunicationRule = @IdCommunicationRule";

                using (SqlCommand cmd =
                    new SqlCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationRule",
                        id);

                    using (SqlDataReader dr =
                        cmd.ExecuteReader())
                    {
                        // When no row matches, null is returned rather than an exception being
                        // thrown, so callers must check for it. Only the first row is read.
                        if (!dr.Read())
                            return null;

                        // The column names passed to SqlDataReaderHelper must stay in step with
                        // the SELECT list above. Priority is read as an int and narrowed with
                        // Convert.ToInt16, which throws OverflowException for a value outside
                        // -32768..32767. A null CreateDate becomes DateTime.MinValue, while
                        // EditDate is passed through as returned and can stay null.
                        return new CommunicationRuleInfo
                        {
                            IdCommunicationRule =
                                SqlDataReaderHelper.GetInt(
                                    dr,
                                    "IdCommunicationRule"),

                            IdCommunicationEvent =
                                SqlDataReaderHelper.GetInt(
                                    dr,
                                    "IdCommunicationEvent"),

                            RuleTitle =
                                SqlDataReaderHelper.GetString(
                                    dr,
                                    "RuleTitle"),

                            ChannelKey =
                                SqlDataReaderHelper.GetString(
                                    dr,
                                    "ChannelKey"),

                            IdCommunicationTemplate =
                                SqlDataReaderHelper.GetInt(
                                    dr,
                                    "IdCommunicationTemplate"),

                            ProviderKey =
                                SqlDataReaderHelper.GetString(
                                    dr,
                                    "ProviderKey"),

                            Priority =
                                Convert.ToInt16(
                                    SqlDataReaderHelper.GetInt(
                                        dr,
                                        "Priority")),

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
                        };
                    }
                }
            }
        }

        // ==================================================
        // Get All
        // ==================================================

        public DataTable GetCommunicationRules(
            string connectionString)
        {
            // The table is created outside the using blocks, so it survives the disposal of the
            // adapter and the connection and can be returned.
            DataTable dt = new DataTable();

            // The LEFT JOINs keep a rule whose event or template row is missing, and ISNULL turns
            // those missing titles into empty strings. Unlike the other reads, this one has no
            // IsActive filter, so inactive rules are listed too. The sort uses the raw
            // E.EventTitle, so in SQL Server a rule with no event (a NULL title) comes before the
            // others of the same priority.
            string sql = @"
                SELECT
                    R.IdCommunicationRule,
                    R.IdCommunicationEvent,
                    R.IdCommunicationTemplate,

                    R.RuleTitle,
                    R.ChannelKey,
                    R.ProviderKey,
                    R.Priority,
                    R.IsActive,
                    R.Description,

                    ISNULL(
                        E.EventTitle,
                        N''
                    ) AS EventTitle,

                    ISNULL(
                        T.TemplateTitle,
                        N''
                    ) AS TemplateTitle

                FROM dbo.Com_CommunicationRule AS R

                LEFT JOIN dbo.Com_CommunicationEvent AS E
                    ON E.IdCommunicationEvent =
                       R.IdCommunicationEvent

                LEFT JOIN dbo.Com_CommunicationTemplate AS T
                    ON T.IdCommunicationTemplate =
                       R.IdCommunicationTemplate

                ORDER BY
                    R.Priority,
                    E.EventTitle,
                    R.RuleTitle";

            // There is no conn.Open here because SqlDataAdapter.Fill opens a closed connection
            // itself and closes it again when it is done.
            using (SqlConnection conn =
                new SqlConnection(connectionString))
            using (SqlCommand cmd =
                new SqlCommand(sql, conn))
            using (SqlDataAdapter da =
                new SqlDataAdapter(cmd))
            {
                // Fill adds the columns from the result set, so the DataTable's column names are
                // the SELECT aliases, including EventTitle and TemplateTitle.
                da.Fill(dt);
            }

            return dt;
        }

        // ==================================================
        // Get Active Rules
        // ==================================================

        public DataTable GetActiveRulesByEventId(
            int idCommunicationEvent,
            string connectionString)
        {
            using (SqlConnection conn =
                new SqlConnection(connectionString))
            {
                conn.Open();

                // Only active rules of the given event come back, lowest Priority value first.
                // IdCommunicationRule breaks ties, so rules with equal priority return in the same
                // order on every call. Unlike GetCommunicationRules, no titles are joined in, and
                // the audit columns are included.
                string sql = @"
            SELECT
                IdCommunicationRule,
                IdCommunicationEvent,
                RuleTitle,
                ChannelKey,
                IdCommunicationTemplate,
                ProviderKey,
                Priority,
                IsActive,
                Description,
                CreateDate,
                CreateUser,
                EditDate,
                EditUser
            FROM
                Com_CommunicationRule
            WHERE
                IdCommunicationEvent = @IdCommunicationEvent
                AND IsActive = 1
            ORDER BY
            Priority,
            IdCommunicationRule";

                using (SqlCommand cmd =
                    new SqlCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationEvent",
                        idCommunicationEvent);

                    // The connection is already open, so Fill leaves it open and the outer using
                    // closes it. An event with no active rules yields an empty table with its
                    // columns, not null.
                    using (SqlDataAdapter da =
                        new SqlDataAdapter(cmd))
                    {
                        DataTable dt =
                            new DataTable();

                        da.Fill(dt);

                        return dt;
                    }
                }
            }
        }
        /// <summary>
        /// Removes one rule by id. An id with no row deletes nothing and raises no error. Only the
        /// Com_CommunicationRule row is deleted, and nothing is removed from other tables here.
        /// </summary>
        public void DeleteCommunicationRule(
            int idCommunicationRule,
            string connectionString)
        {
            using (SqlConnection conn =
                new SqlConnection(connectionString))
            {
                conn.Open();

                string sql = @"
        DELETE FROM Com_CommunicationRule
        WHERE IdCommunicationRule =
              @IdCommunicationRule";

                using (SqlCommand cmd =
                    new SqlCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue(
                        "@IdCommunicationRule",
                        idCommunicationRule);

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Reports whether another rule already has the same event, template, channel key and
        /// provider key. Priority, title and IsActive play no part, so an inactive rule still
        /// counts as a duplicate.
        /// </summary>
        public bool IsDuplicateRule(
    CommunicationRuleInfo info,
    string connectionString)
        {
            // Both sides of the key comparisons go through ISNULL(…, N''), so a NULL key and an
            // empty key count as equal. For example, a stored rule with a NULL ChannelKey matches
            // an incoming rule whose ChannelKey is null or "". The <> on IdCommunicationRule
            // excludes the rule itself, so an update does not count its own row, while an id that
            // matches no row excludes nothing.
            string sql = @"
        SELECT COUNT(1)

        FROM dbo.Com_CommunicationRule

        WHERE IdCommunicationEvent =
              @IdCommunicationEvent

          AND IdCommunicationTemplate =
              @IdCommunicationTemplate

          AND ISNULL(ChannelKey, N'') =
              ISNULL(@ChannelKey, N'')

          AND ISNULL(ProviderKey, N'') =
              ISNULL(@ProviderKey, N'')

          AND IdCommunicationRule <>
              @IdCommunicationRule";

            using (SqlConnection conn =
                new SqlConnection(connectionString))
            using (SqlCommand cmd =
                new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddWithValue(
                    "@IdCommunicationEvent",
                    info.IdCommunicationEvent);

                cmd.Parameters.AddWithValue(
                    "@IdCommunicationTemplate",
                    info.IdCommunicationTemplate);

                // The ?? string.Empty is needed because AddWithValue with a null value sends no
                // parameter and the query would fail. An empty string lands in the same ISNULL
                // comparison as NULL.
                cmd.Parameters.AddWithValue(
                    "@ChannelKey",
                    info.ChannelKey ?? string.Empty);

                cmd.Parameters.AddWithValue(
                    "@ProviderKey",
                    info.ProviderKey ?? string.Empty);

                cmd.Parameters.AddWithValue(
                    "@IdCommunicationRule",
                    info.IdCommunicationRule);

                // The connection is opened only after the parameters are built, so it is held just
                // for the single scalar query.
                conn.Open();

                // COUNT(1) always returns one row, so ExecuteScalar has a value to convert here.
                // Any count above zero means a clash.
                int count =
                    Convert.ToInt32(
                        cmd.ExecuteScalar());

                return count > 0;
            }
        }
        /// <summary>
        /// Sets IsActive on every rule of each event whose EventKey equals eventKey, whatever the
        /// template. An unknown key updates no rows and throws nothing.
        /// </summary>
        public void SetRuleActiveByEventKey(
    string eventKey,
    bool isActive,
    string connectionString)
        {
            using (SqlConnection conn =
                new SqlConnection(connectionString))
            using (SqlCommand cmd =
                new SqlCommand(@"
            UPDATE R
            SET R.IsActive = @IsActive
            FROM dbo.Com_CommunicationRule R
            INNER JOIN dbo.Com_CommunicationEvent E
                ON E.IdCommunicationEvent = R.IdCommunicationEvent
            WHERE E.EventKey = @EventKey;",
                    conn))
            {
                // The parameters are typed explicitly here, as bit and nvarchar(150), instead of
                // being inferred by AddWithValue as in the methods above.
                cmd.Parameters
                    .Add("@IsActive", SqlDbType.Bit)
                    .Value = isActive;

                cmd.Parameters
                    .Add("@EventKey", SqlDbType.NVarChar, 150)
                    .Value = eventKey;

                // The connection is opened last, just before the single statement runs, and the
                // using blocks close it even if the update throws.
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Switches the rules of the event with this EventKey whose template has this TemplateKey.
        /// Unknown keys change no rows and throw nothing.
        /// </summary>
        public void SetRuleActiveByEventAndTemplateKey(
    string eventKey,
    string templateKey,
    bool isActive,
    string connectionString)
        {
            // Both joins are INNER, so this method can never switch a rule whose template row is
            // missing, although SetRuleActiveByEventKey would still reach it.
            using (SqlConnection conn =
                new SqlConnection(connectionString))
            using (SqlCommand cmd =
                new SqlCommand(@"
            UPDATE R
            SET R.IsActive = @IsActive
            FROM dbo.Com_CommunicationRule R
            INNER JOIN dbo.Com_CommunicationEvent E
                ON E.IdCommunicationEvent = R.IdCommunicationEvent
            INNER JOIN dbo.Com_CommunicationTemplate T
                ON T.IdCommunicationTemplate = R.IdCommunicationTemplate
            WHERE E.EventKey = @EventKey
              AND T.TemplateKey = @TemplateKey;",
                    conn))
            {
                cmd.Parameters
                    .Add("@IsActive", SqlDbType.Bit)
                    .Value = isActive;

                cmd.Parameters
                    .Add("@EventKey", SqlDbType.NVarChar, 150)
                    .Value = eventKey;

                // TemplateKey narrows the update, so rules of the same event under other templates
                // keep their IsActive value.
                cmd.Parameters
                    .Add("@TemplateKey", SqlDbType.NVarChar, 150)
                    .Value = templateKey;

                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
