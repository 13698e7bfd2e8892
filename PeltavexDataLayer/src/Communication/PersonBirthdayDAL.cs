/*
 * Reads tbl_Moshtarek rows whose DateTavolad has the same month and day as a given Persian date,
 * skipping rows whose IsRaked is set and rows without a mobile. It returns them as PersonInfo
 * objects ordered by CodeMoshtarek.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Peltavex.ViewModels.Person;

namespace Peltavex.DataLayer.Communication
{
    /// <summary>
    /// Finds the persons whose birthday falls on a given Persian day.
    /// </summary>
    public class PersonBirthdayDAL
    {
        /// <summary>
        /// Active persons with a mobile whose DateTavolad (yyyy/MM/dd) has the month and day of
        /// todayPersian (yyyy/MM/dd), in code order.
        /// </summary>
        public List<PersonInfo> GetTodayBirthdays(
            string todayPersian,
            string connectionString)
        {
            List<PersonInfo> list = new List<PersonInfo>();

            // SUBSTRING(x, 6, 5) takes the MM/dd part of a yyyy/MM/dd string, so the year is
            // ignored. For @Today 1405/09/23 it yields 09/23, which matches a DateTavolad of
            // 1370/09/23. Both strings need zero-padded months and days, since 1370/9/23 yields
            // 9/23 and never matches.
            using (SqlConnection con =
                new SqlConnection(connectionString))
            using (SqlCommand cmd =
                new SqlCommand(@"
            SELECT
                IdMoshtarek,
                CodeMoshtarek,
                NameMoshtarek,
                Mobile,
                DateTavolad
            FROM tbl_Moshtarek
            WHERE
                ISNULL(IsRaked, 0) = 0
                AND Mobile IS NOT NULL
                AND LTRIM(RTRIM(Mobile)) <> ''
                AND SUBSTRING(DateTavolad, 6, 5) = SUBSTRING(@Today, 6, 5)
            ORDER BY CodeMoshtarek", con))
            {
                cmd.Parameters.AddWithValue("@Today", todayPersian);

                con.Open();

                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // Convert.ToString turns DBNull into an empty string, so Trim never sees
                        // null.
                        list.Add(new PersonInfo
                        {
                            Id = Convert.ToInt32(dr["IdMoshtarek"]),
                            Code = Convert.ToString(dr["CodeMoshtarek"]),
                            Name = Convert.ToString(dr["NameMoshtarek"]),
                            MainMobile = Convert.ToString(dr["Mobile"]).Trim(),
                            BirthDate = Convert.ToString(dr["DateTavolad"])
                        });
                    }
                }
            }

            return list;
        }
    }
}
