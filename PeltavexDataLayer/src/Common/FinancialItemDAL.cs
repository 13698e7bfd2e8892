/*
 * Stores, reads, checks and deletes rows of Com_FinancialItem. Every method takes the connection
 * string as an argument, opens its own SqlConnection inside a using block and closes it on return
 * or exception, so the class keeps no state and calls can come in any order. Insert and update
 * take the audit user from info.UserName and the time from the database server's GETDATE(). The
 * two list methods return DataTables that add text labels for the EffectType and CalculationType
 * codes 1 and 2 beside the raw codes, while GetFinancialItem returns one typed FinancialItemInfo.
 */
using System.Data;
using System.Data.SqlClient;
using Peltavex.ViewModels.Common;

namespace Peltavex.DataLayer.Common
{
    public class FinancialItemDAL
    {
        /// <summary>
        /// Inserts one row from info and returns nothing, so the new row's IdFinancialItem is not
        /// handed back to the caller, and info.IdFinancialItem is ignored here.
        /// </summary>
        public void InsertFinancialItem(FinancialItemInfo info, string connectionString)
        {
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                string query =
@"INSERT INTO Com_FinancialItem
        (
            Name,
            EffectType,
            CalculationType,
            CalculationOrder,
            ApplyToBaseAmountOnly,
            IncludeInDiscount,
            IncludeInTax,
            IsMandatory,
            IsSystem,
            Description,
            IsActive,
            UserNew,
            DateNew
        )
        VALUES
        (
            @Name,
            @EffectType,
            @CalculationType,
            @CalculationOrder,
            @ApplyToBaseAmountOnly,
            @IncludeInDiscount,
            @IncludeInTax,
            @IsMandatory,
            @IsSystem,
            @Description,
            @IsActive,
            @UserNew,
            GETDATE()
        )";

                SqlCommand cmd =
                    new SqlCommand(query, con);

                cmd.Parameters.AddWithValue("@Name", info.Name);
                cmd.Parameters.AddWithValue("@EffectType", info.EffectType);
                cmd.Parameters.AddWithValue("@CalculationType", info.CalculationType);
                cmd.Parameters.AddWithValue("@CalculationOrder", info.CalculationOrder);
                cmd.Parameters.AddWithValue("@ApplyToBaseAmountOnly", info.ApplyToBaseAmountOnly);
                cmd.Parameters.AddWithValue("@IncludeInDiscount", info.IncludeInDiscount);
                cmd.Parameters.AddWithValue("@IncludeInTax", info.IncludeInTax);
                cmd.Parameters.AddWithValue("@IsMandatory", info.IsMandatory);
                cmd.Parameters.AddWithValue("@IsSystem", info.IsSystem);
                // A C# null given to AddWithValue would leave the parameter with no value and SQL
                // Server would reject the command for a missing @Description, so null is turned
                // into DBNull to store NULL.
                cmd.Parameters.AddWithValue("@Description", (object)info.Description ?? System.DBNull.Value);
                cmd.Parameters.AddWithValue("@IsActive", info.IsActive);
                cmd.Parameters.AddWithValue("@UserNew", info.UserName);

                con.Open();

                // The affected-row count is discarded; a failing insert, such as a constraint
                // violation, surfaces as a SqlException.
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Overwrites every editable column of the row whose IdFinancialItem matches
        /// info.IdFinancialItem and stamps UserEdit and DateEdit, leaving DateNew and UserNew as
        /// they were. If no row has that id, nothing changes and no error is raised, because the
        /// affected-row count is ignored.
        /// </summary>
        public void UpdateFinancialItem(FinancialItemInfo info,
         string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                string query =
@"UPDATE Com_FinancialItem
          SET
              Name                  = @Name,
              EffectType            = @EffectType,
              CalculationType       = @CalculationType,
              CalculationOrder      = @CalculationOrder,
              ApplyToBaseAmountOnly = @ApplyToBaseAmountOnly,
              IncludeInDiscount     = @IncludeInDiscount,
              IncludeInTax          = @IncludeInTax,
              IsMandatory           = @IsMandatory,
              IsSystem              = @IsSystem,
              Description           = @Description,
              IsActive              = @IsActive,
              UserEdit              = @UserEdit,
              DateEdit              = GETDATE()
          WHERE
              IdFinancialItem = @IdFinancialItem";

                SqlCommand cmd =
                    new SqlCommand(query, con);

                cmd.Parameters.AddWithValue("@IdFinancialItem", info.IdFinancialItem);
                cmd.Parameters.AddWithValue("@Name", info.Name);
                cmd.Parameters.AddWithValue("@EffectType", info.EffectType);
                cmd.Parameters.AddWithValue("@CalculationType", info.CalculationType);
                cmd.Parameters.AddWithValue("@CalculationOrder", info.CalculationOrder);
                cmd.Parameters.AddWithValue("@ApplyToBaseAmountOnly", info.ApplyToBaseAmountOnly);
                cmd.Parameters.AddWithValue("@IncludeInDiscount", info.IncludeInDiscount);
                cmd.Parameters.AddWithValue("@IncludeInTax", info.IncludeInTax);
                cmd.Parameters.AddWithValue("@IsMandatory", info.IsMandatory);
                cmd.Parameters.AddWithValue("@IsSystem", info.IsSystem);
                cmd.Parameters.AddWithValue("@Description", (object)info.Description ?? System.DBNull.Value);
                cmd.Parameters.AddWithValue("@IsActive", info.IsActive);
                cmd.Parameters.AddWithValue("@UserEdit", info.UserName);

                con.Open();

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns every row, active or not, sorted by CalculationOrder and then by Name, with both
        /// the raw codes and their label columns.
        /// </summary>
        public DataTable GetFinancialItems(
            string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                // Neither CASE has an ELSE, so a code other than 1 or 2 gives NULL in the label
                // column rather than an error.
                string query =
@"SELECT
                IdFinancialItem,
                Name,
                CASE EffectType
                    WHEN 1 THEN N'افزایشی'
                    WHEN 2 THEN N'کاهشی'
                END AS EffectTypeName,

                CASE CalculationType
                    WHEN 1 THEN N'مبلغ'
                    WHEN 2 THEN N'درصد'
                END AS CalculationTypeName,

                CalculationOrder,
                ApplyToBaseAmountOnly,
                IncludeInDiscount,
                IncludeInTax,
                IsMandatory,
                IsSystem,
                IsActive,
                EffectType,
                CalculationType,
                Description

                FROM Com_FinancialItem

                ORDER BY
                CalculationOrder,
                Name";

                SqlDataAdapter da =
                    new SqlDataAdapter(query, con);

                DataTable dt =
                    new DataTable();

                // Fill opens the closed connection itself and closes it when done, which is why
                // there is no Open call here; an empty table gives a DataTable with columns but no
                // rows.
                da.Fill(dt);

                return dt;
            }
        }

        /// <summary>
        /// Loads one row by id and returns null when none matches. Columns are read by name from
        /// SELECT *, so a renamed column fails here at run time with an IndexOutOfRangeException.
        /// UserName is not filled.
        /// </summary>
        public FinancialItemInfo GetFinancialItem(
        int id,
        string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                string query =
@"SELECT *
                  FROM Com_FinancialItem
                  WHERE IdFinancialItem=@IdFinancialItem";

                SqlCommand cmd =
                    new SqlCommand(query, con);

                cmd.Parameters.AddWithValue("@IdFinancialItem", id);

                con.Open();

                SqlDataReader dr =
                    cmd.ExecuteReader();

                if (!dr.Read())
                    return null;

                FinancialItemInfo info =
                    new FinancialItemInfo();

                info.IdFinancialItem =
                    System.Convert.ToInt32(dr["IdFinancialItem"]);

                // DBNull.ToString() returns an empty string, so a NULL Name arrives as "" rather
                // than null.
                info.Name = dr["Name"].ToString();

                // Convert throws InvalidCastException on DBNull, so a NULL in any of the code,
                // order or flag columns makes this method throw; a value outside the target range,
                // such as 300 for a byte field, throws OverflowException.
                info.EffectType =
                    System.Convert.ToByte(dr["EffectType"]);

                info.CalculationType =
                    System.Convert.ToByte(dr["CalculationType"]);

                info.CalculationOrder =
                    System.Convert.ToInt16(dr["CalculationOrder"]);

                info.ApplyToBaseAmountOnly =
                    System.Convert.ToBoolean(dr["ApplyToBaseAmountOnly"]);

                info.IncludeInDiscount =
                    System.Convert.ToBoolean(dr["IncludeInDiscount"]);

                info.IncludeInTax =
                    System.Convert.ToBoolean(dr["IncludeInTax"]);

                info.IsMandatory =
                    System.Convert.ToBoolean(dr["IsMandatory"]);

                info.IsSystem =
                    System.Convert.ToBoolean(dr["IsSystem"]);

                info.IsActive =
                    System.Convert.ToBoolean(dr["IsActive"]);

                // A NULL Description is read as an empty string, so loading an item and passing it
                // to UpdateFinancialItem stores '' where NULL was, since the update maps only null
                // to NULL.
                info.Description =
                    dr["Description"].ToString();

                return info;
            }
        }
        /// <summary>
        /// Returns true when another row already has this name. The row with the given id is left
        /// out, so saving item 7 without renaming it is not reported as a duplicate; for a new
        /// item, an id no row has makes every row count. Whether 'Tax' matches 'tax' depends on the
        /// column's collation.
        /// </summary>
        public bool CheckDuplicateName(
        int id,
        string name,
        string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                string query =
@"SELECT COUNT(*)
                  FROM Com_FinancialItem
                  WHERE Name=@Name
                  AND IdFinancialItem<>@IdFinancialItem";

                SqlCommand cmd =
                    new SqlCommand(query, con);

                cmd.Parameters.AddWithValue("@Name", name);
                cmd.Parameters.AddWithValue("@IdFinancialItem", id);

                con.Open();

                // COUNT(*) always yields one integer, so any count above zero means a duplicate.
                return System.Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
        }
        /// <summary>
        /// Removes the row with this id; a missing id deletes nothing and raises no error, while a
        /// database-level refusal surfaces as a SqlException.
        /// </summary>
        public void DeleteFinancialItem(
        int id,
        string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                string query =
@"DELETE
                  FROM Com_FinancialItem
                  WHERE IdFinancialItem=@IdFinancialItem";

                SqlCommand cmd =
                    new SqlCommand(query, con);

                cmd.Parameters.AddWithValue("@IdFinancialItem", id);

                con.Open();

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns only rows with IsActive = 1, sorted by Name alone, with the codes, their labels
        /// and IsMandatory. The label text for each code is worded differently from the labels in
        /// GetFinancialItems, so the two tables' label columns do not hold the same strings.
        /// </summary>
        public DataTable GetFinancialItemsForLookup(
        string connectionString)
        {
            using (SqlConnection con =
                new SqlConnection(connectionString))
            {
                string query =
@"SELECT

                IdFinancialItem,

                Name,

                EffectType,

                CASE EffectType
                    WHEN 1 THEN N'افزایش مبلغ'
                    WHEN 2 THEN N'کاهش مبلغ'
                END AS EffectTypeName,

                CalculationType,

                CASE CalculationType
                    WHEN 1 THEN N'مبلغ ثابت'
                    WHEN 2 THEN N'درصد'
                END AS CalculationTypeName,

                IsMandatory

                FROM Com_FinancialItem

                WHERE
                    IsActive = 1

                ORDER BY
                Name";

                SqlDataAdapter da =
                    new SqlDataAdapter(query, con);

                DataTable dt =
                    new DataTable();

                da.Fill(dt);

                return dt;
            }
        }

    }
}
