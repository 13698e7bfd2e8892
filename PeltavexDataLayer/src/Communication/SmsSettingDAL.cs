/*
 * Reads and updates the SMS settings row in dbo.ResSmsSet. GetSmsSetting takes the row with the
 * lowest IdSmsSet and maps each column through a typed helper that turns NULL into a C# null;
 * SaveSmsSetting writes every field back to the row named by info.IdSmsSet. There is no insert
 * path, so with an empty table GetSmsSetting returns null and SaveSmsSetting changes nothing.
 * Saving the object that GetSmsSetting returned keeps the id pointing at the row it came from.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Peltavex.ViewModels.Communication;

namespace Peltavex.DataLayer.Communication
{
    /// <summary>
    /// تنظیمات پنل پیام کوتاه
    /// 
    /// - SqlParameter صریح
    /// - استفاده صحیح از DBNull.Value
    /// </summary>
    public class SmsSettingDAL
    {
        /// <summary>
        /// ORDER BY IdSmsSet with TOP 1 picks the smallest id: with rows 5 and 2, row 2 is
        /// returned.
        /// </summary>
        public SmsSettingInfo GetSmsSetting(string connectionString)
        {
            using (SqlConnection connection =
                new SqlConnection(connectionString))
            using (SqlCommand command = new SqlCommand(@"
                SELECT TOP 1
                       IdSmsSet,
                       chkSmsOn,
                       chkSmsFactor,
                       chkSmsEshterak,
                       chkItemFactor,
                       chkCurFactor,
                       chkNameRes,
                       txtTimeAs,
                       txtTimeTa,
                       chkSmsPeyk,
                       txtDescPeyk,
                       chkSmsTavalod,
                       txtDescTavalod,
                       chkThanks,
                       txtDescThanks,
                       chkDelFactor,
                       chkEdit,
                       chkSumForosh,
                       chkYadavari,
                       txtDayYadavari,
                       txtDescYadavari,
                       cmbShivehErsal,
                       txtDescEshterak,
                       cmbRavesh
                FROM dbo.ResSmsSet
                ORDER BY IdSmsSet;", connection))
            {
                // Disposing reader, command and connection at the end of the using blocks closes
                // them on every exit, the early null return included.
                connection.Open();

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        return null;

                    // Properties drop the txt and cmb column prefixes (txtTimeAs feeds TimeAs,
                    // cmbRavesh feeds Ravesh) while chk columns become Chk properties; every
                    // column except IdSmsSet may be NULL and then arrives as null.
                    return new SmsSettingInfo
                    {
                        IdSmsSet = GetInt32(reader, "IdSmsSet"),

                        ChkSmsOn =
                            GetNullableBool(reader, "chkSmsOn"),

                        ChkSmsFactor =
                            GetNullableBool(reader, "chkSmsFactor"),

                        ChkSmsEshterak =
                            GetNullableBool(reader, "chkSmsEshterak"),

                        ChkItemFactor =
                            GetNullableBool(reader, "chkItemFactor"),

                        ChkCurFactor =
                            GetNullableBool(reader, "chkCurFactor"),

                        ChkNameRes =
                            GetNullableBool(reader, "chkNameRes"),

                        TimeAs =
                            GetNullableString(reader, "txtTimeAs"),

                        TimeTa =
                            GetNullableString(reader, "txtTimeTa"),

                        ChkSmsPeyk =
                            GetNullableBool(reader, "chkSmsPeyk"),

                        DescPeyk =
                            GetNullableString(reader, "txtDescPeyk"),

                        ChkSmsTavalod =
                            GetNullableBool(reader, "chkSmsTavalod"),

                        DescTavalod =
                            GetNullableString(
                                reader,
                                "txtDescTavalod"),

                        ChkThanks =
                            GetNullableBool(reader, "chkThanks"),

                        DescThanks =
                            GetNullableString(
                                reader,
                                "txtDescThanks"),

                        ChkDelFactor =
                            GetNullableBool(reader, "chkDelFactor"),

                        ChkEdit =
                            GetNullableBool(reader, "chkEdit"),

                        ChkSumForosh =
                            GetNullableBool(reader, "chkSumForosh"),

                        ChkYadavari =
                            GetNullableBool(reader, "chkYadavari"),

                        DayYadavari =
                            GetNullableInt32(
                                reader,
                                "txtDayYadavari"),

                        DescYadavari =
                            GetNullableString(
                                reader,
                                "txtDescYadavari"),

                        ShivehErsal =
                            GetNullableString(
                                reader,
                                "cmbShivehErsal"),

                        DescEshterak =
                            GetNullableString(
                                reader,
                                "txtDescEshterak"),

                        Ravesh =
                            GetNullableString(
                                reader,
                                "cmbRavesh")
                    };
                }
            }
        }

        /// <summary>
        /// Updates the row whose IdSmsSet equals info.IdSmsSet, overwriting all 23 setting columns
        /// with the object's values, so a property left null clears its column. If no row has that
        /// id, nothing is written and no error is raised, because the affected-row count is
        /// ignored. A null info throws before any connection is opened.
        /// </summary>
        public void SaveSmsSetting(
            SmsSettingInfo info,
            string connectionString)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));

            using (SqlConnection connection =
                new SqlConnection(connectionString))
            using (SqlCommand command = new SqlCommand(@"
                UPDATE dbo.ResSmsSet
                SET
                    chkSmsOn = @chkSmsOn,
                    chkSmsFactor = @chkSmsFactor,
                    chkSmsEshterak = @chkSmsEshterak,
                    chkItemFactor = @chkItemFactor,
                    chkCurFactor = @chkCurFactor,
                    chkNameRes = @chkNameRes,
                    txtTimeAs = @txtTimeAs,
                    txtTimeTa = @txtTimeTa,
                    chkSmsPeyk = @chkSmsPeyk,
                    txtDescPeyk = @txtDescPeyk,
                    chkSmsTavalod = @chkSmsTavalod,
                    txtDescTavalod = @txtDescTavalod,
                    chkThanks = @chkThanks,
                    txtDescThanks = @txtDescThanks,
                    chkDelFactor = @chkDelFactor,
                    chkEdit = @chkEdit,
                    chkSumForosh = @chkSumForosh,
                    chkYadavari = @chkYadavari,
                    txtDayYadavari = @txtDayYadavari,
                    txtDescYadavari = @txtDescYadavari,
                    cmbShivehErsal = @cmbShivehErsal,
                    txtDescEshterak = @txtDescEshterak,
                    cmbRavesh = @cmbRavesh
                WHERE IdSmsSet = @IdSmsSet;", connection))
            {
                // AddWithValue infers the type from the int IdSmsSet; the id is used only in the
                // WHERE clause and is never itself updated.
                command.Parameters.AddWithValue(
                    "@IdSmsSet",
                    info.IdSmsSet);

                // A null bool? boxes to a null reference, so AddNullableParameter sends NULL for
                // an unset flag, while true and false go as bit 1 and 0.
                AddNullableParameter(
                    command,
                    "@chkSmsOn",
                    SqlDbType.Bit,
                    info.ChkSmsOn);

                AddNullableParameter(
                    command,
                    "@chkSmsFactor",
                    SqlDbType.Bit,
                    info.ChkSmsFactor);

                AddNullableParameter(
                    command,
                    "@chkSmsEshterak",
                    SqlDbType.Bit,
                    info.ChkSmsEshterak);

                AddNullableParameter(
                    command,
                    "@chkItemFactor",
                    SqlDbType.Bit,
                    info.ChkItemFactor);

                AddNullableParameter(
                    command,
                    "@chkCurFactor",
                    SqlDbType.Bit,
                    info.ChkCurFactor);

                AddNullableParameter(
                    command,
                    "@chkNameRes",
                    SqlDbType.Bit,
                    info.ChkNameRes);

                // TimeAs and TimeTa are passed as text exactly as held, with no parsing or format
                // check here.
                AddNullableParameter(
                    command,
                    "@txtTimeAs",
                    SqlDbType.NVarChar,
                    info.TimeAs);

                AddNullableParameter(
                    command,
                    "@txtTimeTa",
                    SqlDbType.NVarChar,
                    info.TimeTa);

                AddNullableParameter(
                    command,
                    "@chkSmsPeyk",
                    SqlDbType.Bit,
                    info.ChkSmsPeyk);

                AddNullableParameter(
                    command,
                    "@txtDescPeyk",
                    SqlDbType.NVarChar,
                    info.DescPeyk);

                AddNullableParameter(
                    command,
                    "@chkSmsTavalod",
                    SqlDbType.Bit,
                    info.ChkSmsTavalod);

                AddNullableParameter(
                    command,
                    "@txtDescTavalod",
                    SqlDbType.NVarChar,
                    info.DescTavalod);

                AddNullableParameter(
                    command,
                    "@chkThanks",
                    SqlDbType.Bit,
                    info.ChkThanks);

                AddNullableParameter(
                    command,
                    "@txtDescThanks",
                    SqlDbType.NVarChar,
                    info.DescThanks);

                AddNullableParameter(
                    command,
                    "@chkDelFactor",
                    SqlDbType.Bit,
                    info.ChkDelFactor);

                AddNullableParameter(
                    command,
                    "@chkEdit",
                    SqlDbType.Bit,
                    info.ChkEdit);

                AddNullableParameter(
                    command,
                    "@chkSumForosh",
                    SqlDbType.Bit,
                    info.ChkSumForosh);

                AddNullableParameter(
                    command,
                    "@chkYadavari",
                    SqlDbType.Bit,
                    info.ChkYadavari);

                // DayYadavari is sent as Int, and GetSmsSetting reads the same column back through
                // GetNullableInt32.
                AddNullableParameter(
                    command,
                    "@txtDayYadavari",
                    SqlDbType.Int,
                    info.DayYadavari);

                AddNullableParameter(
                    command,
                    "@txtDescYadavari",
                    SqlDbType.NVarChar,
                    info.DescYadavari);

                AddNullableParameter(
                    command,
                    "@cmbShivehErsal",
                    SqlDbType.NVarChar,
                    info.ShivehErsal);

                AddNullableParameter(
                    command,
                    "@txtDescEshterak",
                    SqlDbType.NVarChar,
                    info.DescEshterak);

                AddNullableParameter(
                    command,
                    "@cmbRavesh",
                    SqlDbType.NVarChar,
                    info.Ravesh);

                // The connection opens only after all 24 parameters are attached, just before the
                // single UPDATE runs.
                connection.Open();

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns null for NULL, otherwise Convert.ToBoolean: a bit gives its bool, a number gives
        /// true when nonzero, and a string must read True or False or a FormatException is thrown.
        /// </summary>
        private static bool? GetNullableBool(
            SqlDataReader reader,
            string columnName)
        {
            int ordinal = reader.GetOrdinal(columnName);

            if (reader.IsDBNull(ordinal))
                return null;

            return Convert.ToBoolean(
                reader.GetValue(ordinal));
        }

        /// <summary>
        /// No NULL check: Convert.ToInt32 on DBNull throws InvalidCastException, and this helper is
        /// used only for IdSmsSet.
        /// </summary>
        private static int GetInt32(
            SqlDataReader reader,
            string columnName)
        {
            int ordinal = reader.GetOrdinal(columnName);

            return Convert.ToInt32(
                reader.GetValue(ordinal));
        }

        /// <summary>
        /// Returns null for NULL, otherwise Convert.ToInt32, which turns a text value such as "7"
        /// into 7, throws FormatException on non-numeric text and OverflowException outside the int
        /// range.
        /// </summary>
        private static int? GetNullableInt32(
            SqlDataReader reader,
            string columnName)
        {
            int ordinal = reader.GetOrdinal(columnName);

            if (reader.IsDBNull(ordinal))
                return null;

            return Convert.ToInt32(
                reader.GetValue(ordinal));
        }

        /// <summary>
        /// Returns null for NULL and the value's string form otherwise, so an empty string in the
        /// column stays empty rather than becoming null.
        /// </summary>
        private static string GetNullableString(
            SqlDataReader reader,
            string columnName)
        {
            int ordinal = reader.GetOrdinal(columnName);

            if (reader.IsDBNull(ordinal))
                return null;

            return Convert.ToString(
                reader.GetValue(ordinal));
        }

        /// <summary>
        /// Gives each parameter an explicit type and no size, and sets DBNull.Value when value is
        /// null so the column is written as NULL instead of the command failing for a missing
        /// value.
        /// </summary>
        private static void AddNullableParameter(
            SqlCommand command,
            string parameterName,
            SqlDbType dbType,
            object value)
        {
            SqlParameter parameter =
                command.Parameters.Add(
                    parameterName,
                    dbType);

            parameter.Value =
                value ?? DBNull.Value;
        }
    }
}
