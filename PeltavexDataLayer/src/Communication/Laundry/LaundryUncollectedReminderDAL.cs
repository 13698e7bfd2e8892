/*
 * Selects rows of dbo.Laundry_Factor whose FlagDel is 0 or NULL, FlagAmadeh is 1, chkTahvil is 0
 * or NULL, DateTimeAmadeh is set and at least intervalDays days old, and CustomerMobile is not
 * empty, and turns each into a LaundryUncollectedReminderInfo. The connection is opened per call
 * and closed before the list is returned.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Peltavex.ViewModels.Communication.Laundry;

namespace Peltavex.DataLayer.Communication.Laundry
{
    /// <summary>
    /// دریافت داده‌های اولیه پیامک
    /// یادآوری مشتریان دارای لباس تحویل
    /// داده شده اما تحویل مشتری نشده است
    /// </summary>
    public class LaundryUncollectedReminderDAL
    {
        /// <summary>
        /// The cutoff is the server's current time minus intervalDays days, to the second: a run at
        /// 10:00 with intervalDays 3 includes a row whose DateTimeAmadeh is 09:00 three days
        /// earlier but not one at 11:00 three days earlier. Zero takes every such row up to now.
        /// </summary>
        public List<LaundryUncollectedReminderInfo> GetCandidates(
            int intervalDays,
            string connectionString)
        {
            List<LaundryUncollectedReminderInfo> items =
                new List<LaundryUncollectedReminderInfo>();

            using (SqlConnection connection =
                new SqlConnection(connectionString))
            using (SqlCommand command =
                new SqlCommand(@"SELECT
                      FactorID,
                      FactorNumber,
                      CustomerName,
                      CustomerMobile,
                      DateTimeAmadeh
                  FROM dbo.Laundry_Factor
                    WHERE ISNULL(FlagDel, 0) = 0
                      AND ISNULL(FlagAmadeh, 0) = 1
                      AND ISNULL(chkTahvil, 0) = 0
                      AND DateTimeAmadeh IS NOT NULL
                      AND ISNULL(CustomerMobile, '') <> ''
                      AND DateTimeAmadeh <= DATEADD(
                          DAY,
                          -@IntervalDays,
                          GETDATE())",
                    connection))
            {
                command.Parameters.AddWithValue(
                    "@IntervalDays",
                    intervalDays);

                connection.Open();

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        LaundryUncollectedReminderInfo info =
                            new LaundryUncollectedReminderInfo();

                        info.InvoiceId =
                            Convert.ToInt32(
                                reader["FactorID"]);

                        info.InvoiceNumber =
                            reader["FactorNumber"] == DBNull.Value
                                ? string.Empty
                                : reader["FactorNumber"].ToString();

                        info.PersonName =
                            reader["CustomerName"] == DBNull.Value
                                ? string.Empty
                                : reader["CustomerName"].ToString();

                        info.Mobile =
                            reader["CustomerMobile"] == DBNull.Value
                                ? string.Empty
                                : reader["CustomerMobile"].ToString();

                        // The WHERE clause excludes NULL DateTimeAmadeh, so this conversion never
                        // sees DBNull.
                        info.ReadyDateTime =
                            Convert.ToDateTime(
                                reader["DateTimeAmadeh"]);

                        items.Add(info);
                    }
                }
            }

            // An empty list, not null, comes back when no row matches.
            return items;
        }
    }
}
