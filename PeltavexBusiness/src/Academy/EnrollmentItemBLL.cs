/*
 * Thin wrappers here pass item inserts, updates and deletes to EnrollmentItemDAL on a connection
 * and transaction owned by the caller. Save turns each item's state flags into one of those calls,
 * and DeleteByEnrollment removes every item of a header. Neither method opens, commits or rolls
 * back a transaction. Only GetEnrollmentItems uses a connection string of its own.
 */
using Peltavex.DataLayer.Academy;
using Peltavex.ViewModels.Academy;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Peltavex.Business.Academy
{
    public class EnrollmentItemBLL
    {
        readonly EnrollmentItemDAL dal = new EnrollmentItemDAL();
        public void  InsertEnrollmentItem(
            EnrollmentItemInfo info,
            SqlConnection connection,
            SqlTransaction transaction)
        {
            dal.InsertEnrollmentItem(  info,
             connection,
             transaction);
        }
        public void UpdateEnrollmentItem(
    EnrollmentItemInfo info,
    SqlConnection connection,
    SqlTransaction transaction)
        {
             dal.UpdateEnrollmentItem(
                info,
                connection,
                transaction);
        }
        public void DeleteEnrollmentItem(
    long idEnrollmentItem,
    SqlConnection connection,
    SqlTransaction transaction)
        {
             dal.DeleteEnrollmentItem(
                idEnrollmentItem,
                connection,
                transaction);
        }

        public List<EnrollmentItemInfo>
    GetEnrollmentItems(
    long idEnrollment,
    string connectionString)
        {
            return dal.GetEnrollmentItems( idEnrollment,
    connectionString);
        }
        /// <summary>
        /// Flags are checked in a fixed order: deleted, then new, then changed. A new item that is
        /// also marked deleted is skipped, and a new item that is also changed is inserted once. An
        /// item with none of the three flags causes no write.
        /// </summary>
        public void Save(
    long idEnrollment,
    List<EnrollmentItemInfo> items,
    SqlConnection connection,
    SqlTransaction transaction)
        {
            foreach (var item in items)
            {
                // ردیف حذف شده
                if (item.IsDeleted)
                {
                    // A deleted item without a positive id was never stored, so it is simply
                    // dropped.
                    if (item.IdEnrollmentItem > 0)
                    {
                        DeleteEnrollmentItem(item.IdEnrollmentItem,
                            connection,
                            transaction);
                    }

                    continue;
                }

                // ردیف جدید
                if (item.IsNewItem)
                {
                    // New items receive the header key and are forced active before the insert.
                    item.IdEnrollment = idEnrollment;
                    item.IsActive = true;

                    InsertEnrollmentItem(
                        item,
                        connection,
                        transaction);

                    continue;
                }

                // ردیف تغییر یافته
                if (item.IsChanged)
                {
                    UpdateEnrollmentItem(
                        item,
                        connection,
                        transaction);
                }
            }
        }
        public void DeleteByEnrollment(
    long idEnrollment,
    SqlConnection connection,
    SqlTransaction transaction)
        {
            dal.DeleteByEnrollment(
                idEnrollment,
                connection,
                transaction);
        }

    }
}
