/*
 * Reads a class's sessions as a DataTable and marks a session as held. Both go through one
 * ClassSessionDAL created in the constructor.
 */
using System;
using Peltavex.DataLayer.Academy;

namespace Peltavex.Business.Academy
{
    public class ClassSessionBLL
    {
        private readonly ClassSessionDAL dal;

        public ClassSessionBLL()
        {
            dal = new ClassSessionDAL();
        }

        public System.Data.DataTable GetClassSessions( int idClass, string connectionString )
        {
            return dal.GetClassSessions( idClass , connectionString );
        }

        public void MarkSessionAsHeld( int idSession, string userName, string connectionString )
        {
            // Only the session id is checked: a zero or negative id throws before the DAL is
            // called, while userName is passed through unchecked.
            if ( idSession <= 0 )
            {
                throw new Exception( "جلسه انتخاب‌شده معتبر نیست." );
            }

            dal.MarkSessionAsHeld( idSession , userName , connectionString );
        }
    }
}
