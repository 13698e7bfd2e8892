/*
 * Enrollment headers and their item rows are saved and deleted here as one unit. Save validates
 * first. It then writes the header and hands the items to EnrollmentItemBLL, all on one open
 * connection inside one SqlTransaction, and commits only after both succeed. Any failure rolls
 * back both and rethrows. Delete removes the items and then the header in the same way. The reads
 * and the duplicate check pass only a connection string to EnrollmentDAL, so they do not use that
 * transaction. SaveEnrollment writes a header by itself through inline SQL on its own connection.
 */
using Peltavex.DataLayer.Academy;
using Peltavex.ViewModels.Academy;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Peltavex.Business.Academy
{
    public class EnrollmentBLL
    {
        /// <summary>
        /// All header data access goes through dal and all item persistence through itemBLL; both
        /// are created once per instance in the constructor.
        /// </summary>
        readonly EnrollmentDAL dal;
        readonly EnrollmentItemBLL itemBLL;
        public EnrollmentBLL()
        {
            dal = new EnrollmentDAL();
            itemBLL = new EnrollmentItemBLL();
        }

        /// <summary>
        /// isNew chooses insert or update for the header. items may mix new, changed and deleted
        /// rows, and EnrollmentItemBLL.Save reads their flags to decide what to do with each. An
        /// empty list writes only the header.
        /// </summary>
        public void Save(EnrollmentInfo info,List< EnrollmentItemInfo> items,bool isNew,string connectionString)
        {
            // Validation runs before the connection opens. An incomplete or duplicate enrollment
            // therefore throws before any transaction starts.
            Validate(info,isNew,connectionString);

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();

                // The same connection and transaction are passed to the header call and to
                // itemBLL.Save, so all of their writes commit or roll back together.
                SqlTransaction transaction = connection.BeginTransaction();

                try
                {
                    if(isNew)
                    {
                        // The new key is written back into info before the items are saved,
                        // because itemBLL.Save copies idEnrollment onto each new item.
                        info.IdEnrollment = dal.InsertEnrollment(info, connection, transaction);
                    }
                    else
                    {
                        dal.UpdateEnrollment(info, connection, transaction);
                    }

                    foreach (var item in items)
                    {
                        // Only new items get the header's UserNew, the current local time as
                        // DateNew, and IsActive set to true. Existing items keep their stored
                        // audit values.
                        if (item.IsNewItem)
                        {
                            item.UserNew = info.UserNew;

                            item.DateNew = DateTime.Now;

                            item.IsActive = true;
                        }
                    }

                    itemBLL.Save(
              info.IdEnrollment,
              items,
              connection,
              transaction);


                    // Commit is reached only when the header write and every item write have
                    // returned without throwing.
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    // A bare throw rethrows the original exception with its stack trace once the
                    // rollback is done.
                    throw;
                }
            }
        }
        public EnrollmentInfo GetEnrollment(long idEnrollment,string connectionString)
        {
            return dal.GetEnrollment(idEnrollment, connectionString);
        }
        public DataTable GetEnrollments(string connectionString)
        {
            return dal.GetEnrollments(connectionString);
        }
        /// <summary>
        /// Passes the enrollment id along with the class and person ids. Validate treats a true
        /// result as an existing duplicate enrollment.
        /// </summary>
        public bool CheckDuplicate(long idEnrollment,int idClass,int idPerson,string connectionString)
        {
            return dal.CheckDuplicateEnrollment(idEnrollment,idClass,idPerson, connectionString);
        }
        /// <summary>
        /// An id that matches no enrollment is not an error. The transaction is rolled back and the
        /// method returns without deleting anything.
        /// </summary>
        public void Delete(long idEnrollment,string connectionString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();

                SqlTransaction transaction = connection.BeginTransaction();

                try
                {
                    // This existence check reads through the connection string rather than through
                    // the open transaction.
                    var enrollment = dal.GetEnrollment(
                        idEnrollment,
                        connectionString);

                    if (enrollment == null)
                    {
                        transaction.Rollback();
                        return;
                    }

                    // حذف ردیف‌ها
                    itemBLL.DeleteByEnrollment(
                        idEnrollment,
                        connection,
                        transaction);

                    // حذف سربرگ
                    dal.DeleteEnrollment(
                        idEnrollment,
                        connection,
                        transaction);

                    // The commit happens only after both the item rows and the header row have
                    // been deleted.
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }
        /// <summary>
        /// Checks run in order, and the first failure throws a plain Exception with a user-facing
        /// message, so each call reports one problem. The person and class ids must be positive,
        /// and a RegisterDate made only of whitespace counts as missing.
        /// </summary>
        void Validate(EnrollmentInfo info,bool isNew,string connectionString)
        {
            if (info == null)
            {
                throw new Exception("اطلاعات ثبت نام معتبر نیست.");
            }

            if (info.IdPerson <= 0)
            {
                throw new Exception("هنرجو انتخاب نشده است.");
            }

            if (info.IdClass <= 0)
            {
                throw new Exception("کلاس انتخاب نشده است.");
            }

            if (string.IsNullOrWhiteSpace(info.RegisterDate))
            {
                throw new Exception("تاریخ ثبت نام را وارد نمایید.");
            }

            // The duplicate check is the only one that queries the database, and it runs after all
            // the field checks have passed.
            if (CheckDuplicate(
                info.IdEnrollment,
                info.IdClass,
                info.IdPerson,
                connectionString))
            {
                throw new Exception(
                    "این هنرجو قبلاً در این کلاس ثبت نام شده است.");
            }
        }
        public int SaveEnrollment(
    EnrollmentInfo enrollment,
    List<EnrollmentItemInfo> items,
    string connectionString)
        {
            
            return InsertEnrollment(enrollment, connectionString);
        }
        /// <summary>
        /// Opens its own connection without a transaction, inserts one header row and returns the
        /// new key as an int.
        /// </summary>
        private int InsertEnrollment(
            EnrollmentInfo info,
            string connectionString)
        {
            using (SqlConnection connection =
                new SqlConnection(connectionString))
            {
                connection.Open();

                // SCOPE_IDENTITY returns the identity produced by this INSERT in the same batch.
                // Casting it to INT gives ExecuteScalar a value that Convert.ToInt32 can read.
                string sql = @"
                    INSERT INTO Edu_Enrollment
                    (
                        EnrollmentDate,
                        IdPerson,
                        IdClass,
                        Description,
                        IsActive,
                        UserNew,
                        DateNew
                    )
                    VALUES
                    (
                        @EnrollmentDate,
                        @IdPerson,
                        @IdClass,
                        @Description,
                        @IsActive,
                        @UserNew,
                        @DateNew
                    );

                    SELECT CAST(SCOPE_IDENTITY() AS INT);";

                using (SqlCommand cmd = new SqlCommand(sql, connection))
                {
                    // RegisterDate goes into the EnrollmentDate column. AddWithValue infers each
                    // SQL type from the .NET value it is given.
                    cmd.Parameters.AddWithValue(
                        "@EnrollmentDate",
                        info.RegisterDate);

                    cmd.Parameters.AddWithValue(
                        "@IdPerson",
                        info.IdPerson);

                    cmd.Parameters.AddWithValue(
                        "@IdClass",
                        info.IdClass);

                    // A null Description or DateNew is replaced with DBNull.Value so the column
                    // receives SQL NULL; a raw null would leave the parameter without a value.
                    cmd.Parameters.AddWithValue(
                        "@Description",
                        (object)info.Description ?? DBNull.Value);

                    cmd.Parameters.AddWithValue(
                        "@IsActive",
                        info.IsActive);

                    cmd.Parameters.AddWithValue(
                        "@UserNew",
                        info.UserNew);

                    cmd.Parameters.AddWithValue(
                        "@DateNew",
                        (object)info.DateNew ?? DBNull.Value);

                    return Convert.ToInt32(
                        cmd.ExecuteScalar());
                }
            }
        }
        private void InsertEnrollmentItem(
    EnrollmentItemInfo info,
    SqlConnection connection,
    SqlTransaction transaction)
        {
            using (SqlCommand cmd = new SqlCommand(@"
            INSERT INTO Edu_EnrollmentItem
            (
                IdEnrollment,
                IdFinancialItem,
                BaseAmount,
                CalculationValue,
                Amount,
                CalculationOrder,
                EffectType,
                CalculationType,
                IsMandatory,
                Description,
                IsActive,
                UserNew,
                DateNew,
                UserEdit,
                DateEdit
            )
            VALUES
            (
                @IdEnrollment,
                @IdFinancialItem,
                @BaseAmount,
                @CalculationValue,
                @Amount,
                @CalculationOrder,
                @EffectType,
                @CalculationType,
                @IsMandatory,
                @Description,
                @IsActive,
                @UserNew,
                @DateNew,
                @UserEdit,
                @DateEdit
            )", connection, transaction))
            {
                cmd.Parameters.Add("@IdEnrollment",
                    SqlDbType.BigInt).Value = info.IdEnrollment;

                cmd.Parameters.Add("@IdFinancialItem",
                    SqlDbType.Int).Value = info.IdFinancialItem;

                // The three money parameters are declared as decimal with precision 18 and scale
                // 2, so each value is sent with two fractional digits.
                cmd.Parameters.Add("@BaseAmount",
                    SqlDbType.Decimal).Precision = 18;
                cmd.Parameters["@BaseAmount"].Scale = 2;
                cmd.Parameters["@BaseAmount"].Value = info.BaseAmount;

                cmd.Parameters.Add("@CalculationValue",
                    SqlDbType.Decimal).Precision = 18;
                cmd.Parameters["@CalculationValue"].Scale = 2;
                cmd.Parameters["@CalculationValue"].Value = info.CalculationValue;

                cmd.Parameters.Add("@Amount",
                    SqlDbType.Decimal).Precision = 18;
                cmd.Parameters["@Amount"].Scale = 2;
                cmd.Parameters["@Amount"].Value = info.Amount;

                cmd.Parameters.Add("@CalculationOrder",
                    SqlDbType.SmallInt).Value = info.CalculationOrder;

                cmd.Parameters.Add("@EffectType",
                    SqlDbType.TinyInt).Value = info.EffectType;

                cmd.Parameters.Add("@CalculationType",
                    SqlDbType.TinyInt).Value = info.CalculationType;

                cmd.Parameters.Add("@IsMandatory",
                    SqlDbType.Bit).Value = info.IsMandatory;

                cmd.Parameters.Add("@Description",
                    SqlDbType.VarChar, 500).Value =
                    (object)info.Description ?? DBNull.Value;

                cmd.Parameters.Add("@IsActive",
                    SqlDbType.Bit).Value = info.IsActive;

                cmd.Parameters.Add("@UserNew",
                    SqlDbType.VarChar, 50).Value =
                    (object)info.UserNew ?? DBNull.Value;

                // A null DateNew or DateEdit becomes SQL NULL. Text fields are sent as varchar
                // limited to 50 or 500 characters.
                cmd.Parameters.Add("@DateNew",
                    SqlDbType.DateTime).Value =
                    info.DateNew ?? (object)DBNull.Value;

                cmd.Parameters.Add("@UserEdit",
                    SqlDbType.VarChar, 50).Value =
                    (object)info.UserEdit ?? DBNull.Value;

                cmd.Parameters.Add("@DateEdit",
                    SqlDbType.DateTime).Value =
                    info.DateEdit ?? (object)DBNull.Value;

                cmd.ExecuteNonQuery();
            }
        }
        public List<EnrollmentItemInfo> GetFinancialItems(
    long idEnrollment)
        {
            return dal.GetFinancialItems(idEnrollment);
        }
    }
}
