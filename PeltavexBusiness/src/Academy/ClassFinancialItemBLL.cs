/*
 * Manages the links between classes and financial items through ClassFinancialItemDAL. Save
 * rejects a negative CalculationValue, runs Validate, then inserts or updates according to isNew.
 * Validate requires a class and a financial item, repeats the value check, and finally asks the
 * DAL about a duplicate pairing, passing the link's own id as well. Delete first confirms that the
 * row exists, and the getters go straight to the DAL.
 */
using System;
using System.Data;
using Peltavex.DataLayer.Academy;
using Peltavex.ViewModels.Academy;

namespace Peltavex.Business.Academy
{
    public class ClassFinancialItemBLL
    {
        private readonly ClassFinancialItemDAL dal;

        public ClassFinancialItemBLL()
        {
            dal = new ClassFinancialItemDAL();
        }

        public void Save( ClassFinancialItemInfo info, bool isNew, string connectionString )
        {
            // Zero passes; only values below zero, such as -1, are refused.
            if ( info.CalculationValue < 0 )
            {
                throw new Exception( "مقدار آیتم مالی نمی تواند منفی باشد." );
            }

            Validate( info , isNew , connectionString );

            if ( isNew )
            {
                dal.InsertClassFinancialItem( info , connectionString );
            }
            else
            {
                dal.UpdateClassFinancialItem( info , connectionString );
            }
        }

        public void Delete( long idClassFinancialItem, string connectionString )
        {
            // A missing id ends Delete silently, with no exception.
            var item = dal.GetClassFinancialItem( idClassFinancialItem , connectionString );

            if ( item == null )
            {
                return;
            }

            dal.DeleteClassFinancialItem( idClassFinancialItem , connectionString );
        }

        public ClassFinancialItemInfo GetClassFinancialItem( long idClassFinancialItem, string connectionString )
        {
            return dal.GetClassFinancialItem( idClassFinancialItem , connectionString );
        }

        public DataTable GetClassFinancialItems( int idClass, string connectionString )
        {
            return dal.GetClassFinancialItems( idClass , connectionString );
        }

        /// <summary>
        /// The pair of IdClass and IdFinancialItem identifies the pairing, and idClassFinancialItem
        /// is passed along with it.
        /// </summary>
        public bool CheckDuplicateFinancialItem( long idClassFinancialItem, int idClass, int idFinancialItem, string connectionString )
        {
            return dal.CheckDuplicateFinancialItem( idClassFinancialItem , idClass , idFinancialItem , connectionString );
        }

        private void Validate( ClassFinancialItemInfo info, bool isNew, string connectionString )
        {
            if ( info == null )
            {
                throw new Exception( "اطلاعات آیتم مالی کلاس معتبر نیست." );
            }

            if ( info.IdClass <= 0 )
            {
                throw new Exception( "کلاس انتخاب نشده است." );
            }

            if ( info.IdFinancialItem <= 0 )
            {
                throw new Exception( "آیتم مالی انتخاب نشده است." );
            }

            if ( info.CalculationValue < 0 )
            {
                throw new Exception( "مقدار آیتم مالی نمی تواند منفی باشد." );
            }

            // The duplicate query runs last, after the class id, item id and value have passed, so
            // input that fails those checks never reaches the database.
            if ( CheckDuplicateFinancialItem( info.IdClassFinancialItem , info.IdClass , info.IdFinancialItem , connectionString ) )
            {
                throw new Exception( "این آیتم مالی قبلاً برای این کلاس ثبت شده است." );
            }
        }
    }
}
