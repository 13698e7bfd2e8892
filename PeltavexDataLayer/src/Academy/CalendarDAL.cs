/*
 * Returns the ComTaghvimKari rows from the day whose rozTaghvimShamsi equals the given value
 * onward, ordered by rozTaghvimMiladi.
 */
using Peltavex.Utility;
using System.Data;
using System.Data.SqlClient;

namespace Peltavex.DataLayer.Academy
{
    public class CalendarDAL
    {
        public DataTable GetCalendarDays(string startDate, string connectionString)
        {
            DataTable dt = new();

            using (SqlConnection con = new(connectionString))
            {
                // If no row matches @StartDate, the subquery is NULL, the comparison fails and the
                // table comes back empty. If several rows match, SQL Server raises an error.
                string query = @"SELECT
                        rozTaghvimShamsi,
                        nameRoz,
                        isFriday,
                        isHoliday
                      FROM ComTaghvimKari
                      WHERE rozTaghvimMiladi >=
                      (
                          SELECT rozTaghvimMiladi
                          FROM ComTaghvimKari
                          WHERE rozTaghvimShamsi = @StartDate
                      )
                      ORDER BY rozTaghvimMiladi";

                SqlDataAdapter da = new(query, con);

                da.SelectCommand.Parameters.AddWithValue("@StartDate", startDate);

                // Fill opens and closes the connection itself, so there is no Open call.
                da.Fill(dt);
            }

            return dt;
        }
    }
}
