/*
 * Reads a class's weekly meeting times from tbl_ClassSchedule and tells whether any schedule rows
 * exist for a class. Both methods open their own connection on each call.
 */
using Peltavex.ViewModels.Academy;
using Peltavex.Utility.Common;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Peltavex.DataLayer.Academy
{
    public class ClassScheduleDAL
    {
        //برنامه جلسات کلاس  بر اساس آیدی کلاس

        public List<ScheduleInfo> GetSchedules(int idClass, string connectionString)
        {
            List<ScheduleInfo> list =
                new List<ScheduleInfo>();

            using (SqlConnection conn =
                new SqlConnection(connectionString))
            {
                // Reads only active rows, and since there is no ORDER BY, the database decides the
                // order of the returned entries. The times stay as text and are not converted to
                // time values.
                string sql = @"SELECT
                        DayOfWeek,
                        StartTime,
                        EndTime
                      FROM tbl_ClassSchedule
                      WHERE IdClass = @IdClass
                      AND IsActive = 1";

                SqlCommand cmd =
                    new SqlCommand(sql, conn);

                cmd.Parameters.AddWithValue("@IdClass", idClass);

                conn.Open();

                SqlDataReader reader =
                    cmd.ExecuteReader();

                while (reader.Read())
                {
                    ScheduleInfo info =
                        new ScheduleInfo();

                    // Only DayOfWeek passes through PersianText.Clean; StartTime and EndTime are
                    // copied as read.
                    info.DayOfWeek =
    PersianText.Clean(reader["DayOfWeek"].ToString());

                    info.StartTime =
                        reader["StartTime"].ToString();

                    info.EndTime =
                        reader["EndTime"].ToString();

                    list.Add(info);
                }
            }

            return list;
        }

        //بررسی تقویم  بر اساس آیدی کلاس

        public bool CheckClassSchedule(
    int idClass,
    string connectionString)
        {
            // Unlike GetSchedules, this count ignores IsActive. A class whose schedule rows are
            // all inactive therefore still returns true while GetSchedules returns an empty list.
            string sql = @"SELECT COUNT(*)
          FROM tbl_ClassSchedule
          WHERE IdClass = @IdClass";

            using (SqlConnection conn =
                new SqlConnection(connectionString))
            {
                SqlCommand cmd =
                    new SqlCommand(sql, conn);

                cmd.Parameters.AddWithValue(
                    "@IdClass",
                    idClass);

                conn.Open();

                int count =
                    Convert.ToInt32(
                        cmd.ExecuteScalar());

                return count > 0;
            }
        }



    }
}
