/*
 * Stores, changes, removes and reads the rows that link a financial item to a class in
 * Edu_ClassFinancialItem. Each method opens its own SqlConnection from the passed connection
 * string and closes it through using. Reads join Com_FinancialItem, so each row also carries the
 * item's name, effect type, calculation type and calculation order. CheckDuplicateFinancialItem
 * lets a caller test whether a class already has a given item before calling
 * InsertClassFinancialItem or UpdateClassFinancialItem, since neither write checks that itself.
 * DateNew and DateEdit come from the server clock, not from the passed object.
 */
using Peltavex.ViewModels.Academy;
using System;
using System.Data;
using System.Data.SqlClient;


namespace Peltavex.DataLayer.Academy
{
    public class ClassFinancialItemDAL
    {
        // Insert ClassFinancialItem

        public void InsertClassFinancialItem(ClassFinancialItemInfo info, string connectionString)
        {
            using (SqlConnection conn =
        new SqlConnection(connectionString))
            {
                // DateNew comes from GETDATE() on the server, so any DateNew set on info is
                // ignored. IdClassFinancialItem is not listed and is left for the table to assign.
                string sql = @"INSERT INTO Edu_ClassFinancialItem
                (
                    IdClass,
                    IdFinancialItem,
                    CalculationValue,
                    Description,
                    IsActive,
                    UserNew,
                    DateNew
                )
                VALUES
                (
                    @IdClass,
                    @IdFinancialItem,
                    @CalculationValue,
                    @Description,
                    @IsActive,
                    @UserNew,
                    GETDATE()
                )";
                SqlCommand cmd =
                    new SqlCommand(sql, conn);

                cmd.Parameters.AddWithValue("@IdClass", info.IdClass);
                cmd.Parameters.AddWithValue("@IdFinancialItem", info.IdFinancialItem);
                cmd.Parameters.AddWithValue("@CalculationValue", info.CalculationValue);
                // A null Description is swapped for DBNull.Value because AddWithValue with a plain
                // null leaves the parameter without a value, and the command then fails for a
                // missing parameter.
                cmd.Parameters.AddWithValue(
                    "@Description",
                    (object)info.Description ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@IsActive", info.IsActive);
                cmd.Parameters.AddWithValue("@UserNew", info.UserNew);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        // Update ClassFinancialItem

        public void UpdateClassFinancialItem(ClassFinancialItemInfo info, string connectionString)
        {
            using (SqlConnection conn =
        new SqlConnection(connectionString))
            {
                // Only the amount, description, active flag and edit audit fields change. IdClass,
                // IdFinancialItem, UserNew and DateNew keep their stored values, so moving a row
                // to another class or item takes a delete and a new insert. An id that matches no
                // row updates nothing and raises no error.
                string sql = @"UPDATE Edu_ClassFinancialItem
                SET

                    CalculationValue=@CalculationValue,

                    Description=@Description,

                    IsActive=@IsActive,

                    UserEdit=@UserEdit,

                    DateEdit=GETDATE()

                WHERE
                IdClassFinancialItem=@IdClassFinancialItem";
                SqlCommand cmd =
                    new SqlCommand(sql, conn);

                cmd.Parameters.AddWithValue("@CalculationValue", info.CalculationValue);
                cmd.Parameters.AddWithValue(
                    "@Description",
                    (object)info.Description ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@IsActive", info.IsActive);
                cmd.Parameters.AddWithValue("@UserEdit", info.UserEdit);
                cmd.Parameters.AddWithValue("@IdClassFinancialItem", info.IdClassFinancialItem);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        // Delete ClassFinancialItem

        public void DeleteClassFinancialItem(long idClassFinancialItem, string connectionString)
        {
            using (SqlConnection conn =
        new SqlConnection(connectionString))
            {
                // Deletes one row by its key; an id that matches no row simply affects nothing.
                string sql = @"DELETE FROM Edu_ClassFinancialItem
                  WHERE IdClassFinancialItem=@IdClassFinancialItem";
                SqlCommand cmd =
                    new SqlCommand(sql, conn);

                cmd.Parameters.AddWithValue("@IdClassFinancialItem", idClassFinancialItem);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        // GetByID ClassFinancialItem

        public ClassFinancialItemInfo GetClassFinancialItem(long idClassFinancialItem, string connectionString)
        {
            using (SqlConnection conn =
        new SqlConnection(connectionString))
            {
                // The INNER JOIN drops a row whose IdFinancialItem has no match in
                // Com_FinancialItem, and the method then returns null, just as it does for an
                // unknown id.
                string sql = @"SELECT

                CFI.*,

                FI.Name AS FinancialItemName,

                FI.EffectType,

                FI.CalculationType,

                FI.CalculationOrder

                FROM Edu_ClassFinancialItem CFI

                INNER JOIN Com_FinancialItem FI

                ON CFI.IdFinancialItem =
                   FI.IdFinancialItem

                WHERE

                CFI.IdClassFinancialItem =
                @IdClassFinancialItem";
                SqlCommand cmd =
                    new SqlCommand(sql, conn);

                cmd.Parameters.AddWithValue("@IdClassFinancialItem", idClassFinancialItem);
                conn.Open();

                SqlDataReader reader =
                    cmd.ExecuteReader();

                // No matching row yields null, so callers must check the result before using it.
                if (!reader.Read())
                    return null;

                ClassFinancialItemInfo info =
                    new ClassFinancialItemInfo();

                info.IdClassFinancialItem =
                    Convert.ToInt64(
                        reader["IdClassFinancialItem"]);

                info.IdClass =
                    Convert.ToInt32(
                        reader["IdClass"]);

                info.IdFinancialItem =
                    Convert.ToInt32(
                        reader["IdFinancialItem"]);

                info.CalculationValue =
                    Convert.ToDecimal(
                        reader["CalculationValue"]);

                // Description, UserNew and UserEdit are read with ToString, so a NULL in those
                // columns comes back as a non-null string rather than null.
                info.Description =
                    reader["Description"].ToString();

                info.IsActive =
                    Convert.ToBoolean(
                        reader["IsActive"]);

                info.UserNew =
                    reader["UserNew"].ToString();

                info.UserEdit =
                    reader["UserEdit"].ToString();

                info.FinancialItemName =
                    reader["FinancialItemName"].ToString();

                // EffectType and CalculationType must fit in a byte and CalculationOrder in a
                // short. Convert throws OverflowException for a stored value outside those ranges,
                // for example 300 in EffectType.
                info.EffectType =
                    Convert.ToByte(
                        reader["EffectType"]);

                info.CalculationType =
                    Convert.ToByte(
                        reader["CalculationType"]);

                info.CalculationOrder =
                    Convert.ToInt16(
                        reader["CalculationOrder"]);

                // Only the two dates are guarded against DBNull. When either is NULL, the property
                // keeps the default of the new ClassFinancialItemInfo.
                if (reader["DateNew"] != DBNull.Value)
                    info.DateNew =
                        Convert.ToDateTime(
                            reader["DateNew"]);

                if (reader["DateEdit"] != DBNull.Value)
                    info.DateEdit =
                        Convert.ToDateTime(
                            reader["DateEdit"]);

                return info;
            }
        }

        // List ClassFinancialItems

        public DataTable GetClassFinancialItems(int idClass, string connectionString)
        {
            using (SqlConnection conn =
        new SqlConnection(connectionString))
            {
                // Returns all of the class's items, active or not, ordered by CalculationOrder and
                // then by name, so items with the same order appear alphabetically. The two CASE
                // columns add fixed labels for values 1 and 2. They give NULL for any other value,
                // since neither has an ELSE.
                string sql = @"SELECT
                CFI.IdClassFinancialItem,
                CFI.IdClass,
                CFI.IdFinancialItem,
                FI.Name AS FinancialItemName,
                FI.EffectType,
                CASE FI.EffectType
                    WHEN 1 THEN N'افزایش مبلغ'
                    WHEN 2 THEN N'کاهش مبلغ'
                END AS EffectTypeName,
                FI.CalculationType,
                CASE FI.CalculationType
                    WHEN 1 THEN N'مبلغ ثابت'
                    WHEN 2 THEN N'درصد'
                END AS CalculationTypeName,
                FI.CalculationOrder,
                CFI.CalculationValue,
                CFI.Description,
                CFI.IsActive,
                FI.IsMandatory
                FROM Edu_ClassFinancialItem CFI
                INNER JOIN Com_FinancialItem FI
                ON CFI.IdFinancialItem = FI.IdFinancialItem
                WHERE
                    CFI.IdClass = @IdClass
                ORDER BY FI.CalculationOrder, FI.Name";

                SqlDataAdapter da =
                    new SqlDataAdapter(sql, conn);

                da.SelectCommand.Parameters.AddWithValue(
                    "@IdClass",
                    idClass);

                DataTable dt =
                    new DataTable();

                // Fill opens the closed connection itself and closes it again when done, so no
                // explicit Open is needed here.
                da.Fill(dt);

                return dt;
            }
        }

        // Check Duplicate

        public bool CheckDuplicateFinancialItem(long idClassFinancialItem, int idClass,
            int idFinancialItem, string connectionString)
        {
            using (SqlConnection conn =
        new SqlConnection(connectionString))
            {
                // Counts rows with the same class and item other than the one being checked, so an
                // edited row does not count against itself. Example: if row 12 links class 5 to
                // item 7, checking (12, 5, 7) returns false while (13, 5, 7) returns true. For a
                // new row the caller passes an id that matches no row, so every existing link
                // counts.
                string sql = @"SELECT COUNT(*)

                  FROM Edu_ClassFinancialItem

                  WHERE

                    IdClass=@IdClass

                    AND

                    IdFinancialItem=@IdFinancialItem

                    AND

                    IdClassFinancialItem<>@IdClassFinancialItem";
                SqlCommand cmd =
                    new SqlCommand(sql, conn);

                cmd.Parameters.AddWithValue("@IdClass", idClass);
                cmd.Parameters.AddWithValue("@IdFinancialItem", idFinancialItem);
                cmd.Parameters.AddWithValue("@IdClassFinancialItem", idClassFinancialItem);
                conn.Open();
                int count =
                    Convert.ToInt32(
                        cmd.ExecuteScalar());

                return count > 0;
            }
        }
    }
}
