/*
 * Stores per-user column layouts for data grids in App_GridColumnSetting. GetByGrid loads one
 * user's settings for one grid in DisplayIndex order. Insert adds a column row, and Update and
 * UpdateLayout rewrite the display properties of rows found by UserId, GridKey and ColumnName.
 * DeleteByGrid removes a user's whole layout for a grid. Every method reads the connection string
 * from DbConfig and opens a fresh connection per statement, with no transaction spanning several
 * calls.
 */
namespace Peltavex.DataLayer.GridLayout
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using Peltavex.DataLayer.Common;
    using Peltavex.ViewModels.GridLayout;

    public class GridColumnSettingDAL
    {
        /// <summary>
        /// Returns an empty list when the user has no saved layout for that grid.
        /// </summary>
        public List<GridColumnSettingVM>
            GetByGrid(
            int userId,
            string gridKey)
        {
            var list =
                new List<GridColumnSettingVM>();
            // Only this method checks the connection string up front. When it is null or empty, it
            // throws a plain Exception with a fixed message.
            if (string.IsNullOrEmpty(DbConfig.ConnectionString))
            {
                throw new Exception("ConnectionString is NULL");
            }

            using (
                var conn =
                    new SqlConnection(
                        DbConfig.ConnectionString))
            {

                // SELECT * is read by column name below. Extra columns are ignored, but renaming
                // any of the ten mapped columns breaks the mapping.
                var sql = @"
                SELECT *
                FROM App_GridColumnSetting
                WHERE UserId=@UserId
                AND GridKey=@GridKey
                ORDER BY DisplayIndex";

                using (var cmd = new SqlCommand(sql, conn))
                {
                    // AddWithValue infers the SQL type from the .NET value, so userId goes as INT
                    // and gridKey as NVARCHAR.
                    cmd.Parameters.AddWithValue("@UserId", userId);
                    cmd.Parameters.AddWithValue("@GridKey", gridKey);

                    conn.Open();

                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Visible, IsLocked and IsSystemColumn go through Convert.ToBoolean,
                            // and the three integer columns through Convert.ToInt32. A NULL in any
                            // of these columns therefore throws.
                            list.Add(new GridColumnSettingVM
                            {
                                Id = Convert.ToInt32(dr["Id"]),
                                UserId = Convert.ToInt32(dr["UserId"]),
                                GridKey = dr["GridKey"].ToString(),
                                ColumnName = dr["ColumnName"].ToString(),
                                HeaderText = dr["HeaderText"].ToString(),
                                Visible = Convert.ToBoolean(dr["Visible"]),
                                DisplayIndex = Convert.ToInt32(dr["DisplayIndex"]),
                                Width = Convert.ToInt32(dr["Width"]),
                                IsLocked = Convert.ToBoolean(dr["IsLocked"]),
                                IsSystemColumn = Convert.ToBoolean(dr["IsSystemColumn"])
                            });
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Adds one column setting. Id is not read back.
        /// </summary>
        public void Insert(
            GridColumnSettingVM item)
        {
            using (
                var conn =
                    new SqlConnection(
                        DbConfig.ConnectionString))
            {
                // Id is not supplied, so its value comes from the table. IsSystemColumn is set
                // only here, because Update never writes it.
                var sql =
@"
            INSERT INTO App_GridColumnSetting
            (
             UserId,
             GridKey,
             ColumnName,
             HeaderText,
             Visible,
             DisplayIndex,
             Width,
            IsLocked,
             IsSystemColumn
            )
            VALUES
            (
             @UserId,
             @GridKey,
             @ColumnName,
             @HeaderText,
             @Visible,
             @DisplayIndex,
             @Width,
             @IsLocked,
             @IsSystemColumn
            )";

                // Nothing checks for an existing row with the same UserId, GridKey and ColumnName.
                // If duplicates exist, a later Update changes all of them.
                using (
                    var cmd =
                        new SqlCommand(
                            sql,
                            conn))
                {
                    cmd.Parameters.AddWithValue(
                        "@UserId",
                        item.UserId);

                    cmd.Parameters.AddWithValue(
                        "@GridKey",
                        item.GridKey);

                    cmd.Parameters.AddWithValue(
                        "@ColumnName",
                        item.ColumnName);

                    cmd.Parameters.AddWithValue(
                        "@HeaderText",
                        item.HeaderText);

                    cmd.Parameters.AddWithValue(
                        "@Visible",
                        item.Visible);

                    cmd.Parameters.AddWithValue(
                        "@DisplayIndex",
                        item.DisplayIndex);

                    cmd.Parameters.AddWithValue(
                        "@Width",
                        item.Width);

                    cmd.Parameters.AddWithValue(
                        "@IsLocked",
                        item.IsLocked);

                    cmd.Parameters.AddWithValue(
                        "@IsSystemColumn",
                        item.IsSystemColumn);

                    conn.Open();

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Rewrites the display fields of the row matching user, grid and column name; the key
        /// columns and IsSystemColumn stay as they are. When no row matches, zero rows change and
        /// no error is raised, because the affected-row count is ignored.
        /// </summary>
        public void Update(
            GridColumnSettingVM item)
        {
            using (
                var conn =
                    new SqlConnection(
                        DbConfig.ConnectionString))
            {
                var sql =
@"
                UPDATE App_GridColumnSetting
                SET
                 HeaderText=@HeaderText,
                 Visible=@Visible,
                 DisplayIndex=@DisplayIndex,
                 Width=@Width,
                 IsLocked=@IsLocked
                WHERE
                 UserId=@UserId
                AND GridKey=@GridKey
                AND ColumnName=@ColumnName";

                using (
                    var cmd =
                        new SqlCommand(
                            sql,
                            conn))
                {
                    cmd.Parameters.AddWithValue(
                        "@UserId",
                        item.UserId);

                    cmd.Parameters.AddWithValue(
                        "@GridKey",
                        item.GridKey);

                    cmd.Parameters.AddWithValue(
                        "@ColumnName",
                        item.ColumnName);

                    cmd.Parameters.AddWithValue(
                        "@HeaderText",
                        item.HeaderText);

                    cmd.Parameters.AddWithValue(
                        "@Visible",
                        item.Visible);

                    cmd.Parameters.AddWithValue(
                        "@DisplayIndex",
                        item.DisplayIndex);

                    cmd.Parameters.AddWithValue(
                        "@Width",
                        item.Width);

                    cmd.Parameters.AddWithValue(
                        "@IsLocked",
                        item.IsLocked);

                    conn.Open();

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Calls Update for each item in turn, each on its own connection. If one call throws,
        /// earlier items stay updated and later ones are not applied. Items with no stored row are
        /// skipped without error, so a new column needs Insert first. A null list throws at the
        /// foreach.
        /// </summary>
        public void UpdateLayout(
            List<GridColumnSettingVM> items)
        {
            foreach (var item in items)
            {
                Update(item);
            }
        }

        /// <summary>
        /// Removes every column row of this grid for the user, after which GetByGrid returns an
        /// empty list.
        /// </summary>
        public void DeleteByGrid(
            int userId,
            string gridKey)
        {
            using (
                var conn =
                    new SqlConnection(
                        DbConfig.ConnectionString))
            {
                var sql =
@"
                DELETE
                FROM App_GridColumnSetting
                WHERE UserId=@UserId
                AND GridKey=@GridKey";

                using (
                    var cmd =
                        new SqlCommand(
                            sql,
                            conn))
                {
                    cmd.Parameters.AddWithValue(
                        "@UserId",
                        userId);

                    cmd.Parameters.AddWithValue(
                        "@GridKey",
                        gridKey);

                    conn.Open();

                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
