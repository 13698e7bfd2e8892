/*
 * Moves attendance data between session screens and AttendanceDAL. GetStudentsBySession loads the
 * roster for one session, and SetAllPresent can mark every row present in memory. SaveAttendances
 * turns the rows into AttendanceInfo records and writes them all in a single DAL call, so nothing
 * reaches the database until it runs.
 */
using System;
using System.Collections.Generic;
using Peltavex.DataLayer.Academy;
using Peltavex.ViewModels.Academy;
using Peltavex.ViewModels.Academy.Enums;

namespace Peltavex.Business.Academy
{
    public class AttendanceBLL
    {
        private readonly AttendanceDAL dal = new AttendanceDAL();

        public List<AttendanceStudentVM> GetStudentsBySession(int idSession, string connectionString)
        {
            // A zero or negative session id returns an empty list without querying, so callers can
            // bind the result without a null check.
            if ( idSession <= 0 )
            {
                return new List<AttendanceStudentVM>();
            }

            return dal.GetStudentsBySession( idSession , connectionString );
        }

        public void SaveAttendances(List<AttendanceStudentVM> students, string userName, string connectionString)
        {
            if ( students == null || students.Count == 0 )
            {
                throw new Exception( "هیچ دانشجویی برای ثبت حضور و غیاب وجود ندارد." );
            }

            var items = new List<AttendanceInfo>();

            foreach ( var student in students )
            {
                var info = new AttendanceInfo
                {
                    IdAttendance     = student.IdAttendance ,
                    IdSession        = student.IdSession ,
                    IdEnrollment     = student.IdEnrollment ,
                    AttendanceStatus = student.AttendanceStatus ,
                    Description      = student.Description ,
                    IsActive         = true
                };

                // A zero IdAttendance means the row has no stored record yet, so the user is
                // recorded as creator; any other id is treated as an edit. For example, rows with
                // ids 0 and 57 set UserNew and UserEdit respectively.
                if ( student.IdAttendance == 0 )
                {
                    info.UserNew = userName;
                }
                else
                {
                    info.UserEdit = userName;
                }

                items.Add( info );
            }

            dal.SaveAttendances( items , connectionString );
        }

        public void SetAllPresent(List<AttendanceStudentVM> students)
        {
            // A null list is ignored. Only the in-memory rows change; SaveAttendances must be
            // called to persist them.
            if ( students == null )
            {
                return;
            }

            foreach ( var student in students )
            {
                student.AttendanceStatus = AttendanceStatusType.Present;
            }
        }
    }
}
