/*
 * Maintains the financial item catalogue through FinancialItemDAL. Save validates and then inserts
 * or updates according to the isNew flag. Validate trims the name before the duplicate query, and
 * Delete refuses items flagged as system items. The list and lookup reads go straight to the DAL.
 */
using System;
using System.Data;
using Peltavex.DataLayer.Common;
using Peltavex.ViewModels.Common;

namespace Peltavex.Business.Common
{
    public class FinancialItemBLL
    {
        private readonly FinancialItemDAL dal;

        public FinancialItemBLL()
        {
            dal = new FinancialItemDAL();
        }

        public void Save( FinancialItemInfo info, bool isNew, string connectionString )
        {
            Validate( info , isNew , connectionString );
            if ( isNew )
            {
                dal.InsertFinancialItem( info , connectionString );
            }
            else
            {
                dal.UpdateFinancialItem( info , connectionString );
            }
        }

        public FinancialItemInfo GetFinancialItem( int id, string connectionString )
        {
            return dal.GetFinancialItem( id , connectionString );
        }


        public DataTable GetFinancialItems( string connectionString )
        {
            return dal.GetFinancialItems( connectionString );
        }

        public bool CheckDuplicateName( int id, string name, string connectionString )
        {
            return dal.CheckDuplicateName( id , name , connectionString );
        }

        public void Delete( int id, string connectionString )
        {
            // A missing item returns quietly, and an existing item flagged IsSystem throws; only
            // other items are deleted.
            var item = dal.GetFinancialItem( id , connectionString );

            if ( item == null )
            {
                return;
            }

            if ( item.IsSystem )
            {
                throw new Exception( "امکان حذف آیتم های سیستمی وجود ندارد." );
            }

            dal.DeleteFinancialItem( id , connectionString );
        }
        private void Validate( FinancialItemInfo info, bool isNew, string connectionString )
        {
            if ( info == null )
            {
                throw new Exception( "اطلاعات آیتم مالی معتبر نیست." );
            }

            if ( string.IsNullOrWhiteSpace( info.Name ) )
            {
                throw new Exception( "عنوان آیتم مالی را وارد نمایید." );
            }

            // Trimming changes the caller's object, so both the duplicate query and the save see
            // the trimmed name: "  Tuition " is checked and stored as "Tuition".
            info.Name = info.Name.Trim();

            if ( CheckDuplicateName( info.IdFinancialItem , info.Name , connectionString ) )
            {
                throw new Exception( "عنوان آیتم مالی تکراری است." );
            }

            // This check runs after the duplicate query, so a negative order such as -1 is
            // reported only when the name is not a duplicate.
            if ( info.CalculationOrder < 0 )
            {
                throw new Exception( "ترتیب محاسبه نامعتبر است." );
            }
        }

        public DataTable GetFinancialItemsForLookup( string connectionString )
        {
            return dal.GetFinancialItemsForLookup( connectionString );
        }
    }
}
