/*
 * Validates and saves class records through ClassDAL. Save runs Validate first, then inserts or
 * updates according to the caller's isNew flag. Validate checks the required fields before it runs
 * the duplicate-title query, and each failure is a plain Exception carrying a user-facing message.
 */
using System;
using System.Data;
using Peltavex.DataLayer.Academy;
using Peltavex.ViewModels.Academy;

namespace Peltavex.Business.Academy
{
    public class ClassBLL
    {
        private readonly ClassDAL dal;

        public ClassBLL()
        {
            dal = new ClassDAL();
        }

        public void Save( ClassInfo info, bool isNew, string connectionString )
        {
            Validate( info , isNew , connectionString );

            // Only isNew picks the path; IdClass is not consulted here.
            if ( isNew )
            {
                dal.InsertClass( info , connectionString );
            }
            else
            {
                dal.UpdateClass( info , connectionString );
            }
        }

        public void Delete( int idClass, string connectionString )
        {
            // Delete loads the class first and returns quietly when none exists, so deleting a
            // missing id does nothing instead of raising an error.
            var item = dal.GetClass( idClass , connectionString );

            if ( item == null )
            {
                return;
            }

            dal.DeleteClass( idClass , connectionString );
        }

        private void Validate( ClassInfo info, bool isNew, string connectionString )
        {
            if ( info == null )
            {
                throw new Exception( "اطلاعات کلاس معتبر نیست." );
            }

            if ( string.IsNullOrWhiteSpace( info.ClassName ) )
            {
                throw new Exception( "عنوان کلاس را وارد نمایید." );
            }

            if ( info.IdTerm <= 0 )
            {
                throw new Exception( "ترم انتخاب نشده است." );
            }

            if ( info.IdTeacher <= 0 )
            {
                throw new Exception( "مدرس انتخاب نشده است." );
            }

            // The class's own IdClass goes to the query along with the term and the title, and the
            // title is passed untrimmed.
            if ( CheckDuplicate( info.IdTerm , info.ClassName , info.IdClass , connectionString ) )
            {
                throw new Exception( "عنوان کلاس در این ترم تکراری است." );
            }
        }

        public ClassInfo GetClass( int idClass, string connectionString )
        {
            return dal.GetClass( idClass , connectionString );
        }

        public DataTable GetClasses( string connectionString )
        {
            return dal.GetClasses( connectionString );
        }

        public bool CheckDuplicate( int idTerm, string className, int idClass, string connectionString )
        {
            return dal.CheckDuplicateClass( idTerm , className , idClass , connectionString );
        }


    }
}
