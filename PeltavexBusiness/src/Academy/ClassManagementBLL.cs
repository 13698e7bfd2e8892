/*
 * Passes class-management list queries to a ClassManagementDAL created fresh on each call. One
 * query returns the classes filtered by term id, and the other returns the students of one class
 * by its long id.
 */
using System.Collections.Generic;
using Peltavex.DataLayer.Academy;
using Peltavex.ViewModels.Academy;

namespace Peltavex.Business.Academy
{
    public class ClassManagementBLL
    {
        public List<ClassManagementListVM> GetClasses( int termId , string connectionString )
        {
            return new ClassManagementDAL().GetClasses( termId , connectionString );
        }

        public List<ClassStudentListVM> GetStudents( long classId, string connectionString )
        {
            return new ClassManagementDAL().GetStudents(classId , connectionString);
        }
    }
}
