/*
 * Builds a timetable of sessions for a class without saving it. The method loads the class, its
 * weekly schedule and the calendar days starting from the class StartDate. It walks those days in
 * the order returned and keeps each non-holiday day whose name matches a scheduled weekday.
 * Sessions are numbered from 1 until TotalSessions is reached or the date passes EndDate. The
 * result is a DataTable with an int SessionNo and string columns for the other fields.
 */
using Peltavex.DataLayer.Academy;
using Peltavex.Utility.Common;
using Peltavex.ViewModels.Academy;
using System;
using System.Data;
using System.Linq;

namespace Peltavex.Business.Academy
{
    public class SessionGeneratorBLL
    {
        public DataTable GenerateSessions(
            int idClass,
            string connectionString)
        {
            var classDal = new ClassDAL();
            var scheduleDal = new ClassScheduleDAL();
            var calendarDal = new CalendarDAL();

            ClassInfo classInfo =
                classDal.GetClassInfo(idClass, connectionString);

            var schedules =
                scheduleDal.GetSchedules(idClass, connectionString);

            var calendar =
                calendarDal.GetCalendarDays(
                    classInfo.StartDate,
                    connectionString);

            DataTable result = new DataTable();

            result.Columns.Add("SessionNo", typeof(int));
            result.Columns.Add("SessionDate");
            result.Columns.Add("DayOfWeek");
            result.Columns.Add("StartTime");
            result.Columns.Add("EndTime");


            int sessionNo = 1;

            foreach (DataRow day in calendar.Rows)
            {
                // Example: with TotalSessions 3 and two scheduled weekdays, the first three
                // matching non-holiday days become sessions 1 to 3, and the loop stops on the next
                // day it reads.
                if (sessionNo > classInfo.TotalSessions)
                    break;

                string currentDate =
                    day["rozTaghvimShamsi"].ToString();

                // رسیدن به پایان دوره
                if (string.Compare(
                    currentDate,
                    classInfo.EndDate,
                    StringComparison.Ordinal) > 0)
                {
                    break;
                }

                // تعطیل نباشد
                if (System.Convert.ToBoolean(day["isHoliday"]))
                    continue;

                // نام روز
                string dayName = PersianText.Clean(day["nameRoz"].ToString());

                // پیدا کردن روز برنامه کلاس
                var schedule =
                    schedules.FirstOrDefault(
                    x => PersianText.Clean(x.DayOfWeek).Trim()
                         ==
                         PersianText.Clean(dayName).Trim());
                if (schedule != null)
                {
                    DataRow row = result.NewRow();

                    row["SessionNo"] = sessionNo;
                    row["SessionDate"] = currentDate;
                    row["DayOfWeek"] = dayName;
                    row["StartTime"] = schedule.StartTime;
                    row["EndTime"] = schedule.EndTime;

                    result.Rows.Add(row);

                    sessionNo++;
                }
            }

            return result;
        }
    }
}
