/*
 * Inserts KhaVarizHesab rows and reads KhaNoeVariz rows and open KhaHesab accounts as lists.
 * Insert runs three steps on one connection inside one SqlTransaction: it looks up the bank name
 * for the account, inserts the KhaVarizHesab row and reads back its identity, then writes a
 * Fin_TransactionReference row that links that id to a reference type and id. It commits only
 * after all three steps succeed, and it reports the outcome through a BankResultVM instead of
 * throwing. GetNoeVariz and GetAccounts are plain reads; each opens its own connection and returns
 * a list, which is empty when no rows qualify.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Peltavex.ViewModels.Financial.Bank;

namespace Peltavex.DataLayer.Financial.Bank
{
    public class BankDAL
    {
        /// <summary>
        /// An error at any step, including opening the connection, is caught and becomes Success =
        /// false with the exception's message. Callers must therefore check Success rather than
        /// catch exceptions, and FinancialId is set only on success.
        /// </summary>
        public BankResultVM Insert(
            BankRecordVM record,
            string connectionString)
        {
            var result = new BankResultVM();

            using (var cn =
                   new SqlConnection(connectionString))
            {
                // Declared outside the try and left null until BeginTransaction, so the catch
                // block can tell whether there is a transaction to roll back. A failure in
                // cn.Open() leaves it null, and the rollback is skipped.
                SqlTransaction tran = null;

                try
                {
                    cn.Open();

                    tran = cn.BeginTransaction();

                    // -----------------------------------------
                    // BankName
                    // -----------------------------------------

                    string bankName = "";

                    // Uses the same KhaHesab to KhaBank join as GetAccounts, so an account whose
                    // R_CodeBank has no KhaBank row yields no bank name.
                    string sqlBank = @"
                    SELECT B.BankName
                    FROM KhaHesab H
                    INNER JOIN KhaBank B
                        ON B.IdBank = H.R_CodeBank
                    WHERE H.CodeHesab=@CodeHesab";

                    // Every command on this connection is given tran, because SqlClient refuses to
                    // execute a command whose Transaction is unset while the connection has a
                    // pending local transaction.
                    using (SqlCommand cmd =
                           new SqlCommand(
                               sqlBank,
                               cn,
                               tran))
                    {
                        cmd.Parameters
                           .Add("@CodeHesab",
                               System.Data.SqlDbType.Int)
                           .Value = record.AccountCode;

                        object val =
                            cmd.ExecuteScalar();

                        // ExecuteScalar returns null when no row matches, which leaves bankName as
                        // "". A NULL BankName comes back as DBNull.Value, whose ToString() is also
                        // "". In both cases the insert goes ahead with an empty bank name instead
                        // of failing.
                        if (val != null)
                            bankName = val.ToString();
                    }

                    // -----------------------------------------
                    // KhaVarizHesab
                    // -----------------------------------------

                    string sql = @"

                    INSERT INTO KhaVarizHesab
                    (
                        R_Hesab,
                        DateVariz,
                        MablaghVariz,
                        Babat,
                        NameVariz,
                        R_CodeVariz,
                        NoeVariz,
                        ShomarehSanadVariz,
                        BankName,
                        IsSandoq,
                        IdSandoq
                    )

                    VALUES
                    (
                        @R_Hesab,
                        @DateVariz,
                        @MablaghVariz,
                        @Babat,
                        @NameVariz,
                        0,
                        @NoeVariz,
                        @ShomarehSanadVariz,
                        @BankName,
                        0,
                        0
                    );

                    SELECT CAST(SCOPE_IDENTITY() AS BIGINT);

                    ";

                    // Assigned from the inserted row's identity and then reused both as
                    // @FinancialId in the reference insert and as result.FinancialId.
                    long financialId;

                    // The INSERT and the SELECT SCOPE_IDENTITY() run as one batch on one command.
                    // The identity read is therefore the one this insert generated in the same
                    // scope, not one from a trigger or another session. The CAST to BIGINT lets
                    // Convert.ToInt64 read it. R_CodeVariz, IsSandoq and IdSandoq are fixed at 0
                    // in the SQL rather than taken from record.
                    using (SqlCommand cmd =
                           new SqlCommand(
                               sql,
                               cn,
                               tran))
                    {
                        cmd.Parameters
                           .Add("@R_Hesab",
                               System.Data.SqlDbType.Int)
                           .Value =
                               record.AccountCode;

                        // The parameter is typed NVarChar, so TransactionDate is sent as text
                        // rather than as a SQL date value.
                        cmd.Parameters
                           .Add("@DateVariz",
                               System.Data.SqlDbType.NVarChar)
                           .Value =
                               record.TransactionDate;

                        cmd.Parameters
                           .Add("@MablaghVariz",
                               System.Data.SqlDbType.Float)
                           .Value =
                               Convert.ToDouble(record.Amount);

                        // Description, PersonName and TrackingNumber fall back to "" when null.
                        // PaymentType is passed as it is.
                        cmd.Parameters
                           .Add("@Babat",
                               System.Data.SqlDbType.NVarChar)
                           .Value =
                               record.Description
                               ?? "";

                        cmd.Parameters
                           .Add("@NameVariz",
                               System.Data.SqlDbType.NVarChar)
                           .Value =
                               record.PersonName
                               ?? "";

                        cmd.Parameters
                           .Add("@NoeVariz",
                               System.Data.SqlDbType.NVarChar)
                           .Value =
                               record.PaymentType;

                        cmd.Parameters
                           .Add("@ShomarehSanadVariz",
                               System.Data.SqlDbType.NVarChar)
                           .Value =
                               record.TrackingNumber
                               ?? "";

                        cmd.Parameters
                           .Add("@BankName",
                               System.Data.SqlDbType.NVarChar)
                           .Value =
                               bankName;

                        financialId =
                            Convert.ToInt64(
                                cmd.ExecuteScalar());
                    }

                    // -----------------------------------------
                    // ReferenceLink
                    // -----------------------------------------

                    string sqlRef = @"

                    INSERT INTO Fin_TransactionReference
                    (
                        FinancialTypeKey,
                        FinancialId,
                        ReferenceTypeKey,
                        ReferenceId,
                        Description,
                        IsActive,
                        UserNew,
                        DateNew
                    )
                    VALUES
                    (
                        @FinancialTypeKey,
                        @FinancialId,
                        @ReferenceTypeKey,
                        @ReferenceId,
                        @Description,
                        1,
                        @UserNew,
                        @DateNew
                    )

                    ";

                    using (SqlCommand cmd =
                           new SqlCommand(
                               sqlRef,
                               cn,
                               tran))
                    {
                        cmd.Parameters
                           .Add("@FinancialTypeKey",
                               System.Data.SqlDbType.NVarChar)
                           .Value =
                               record.FinancialTypeKey;

                        // Points the reference row at the KhaVarizHesab row just inserted. Because
                        // both inserts share tran, the link and the row it points to are committed
                        // or rolled back together.
                        cmd.Parameters
                           .Add("@FinancialId",
                               System.Data.SqlDbType.BigInt)
                           .Value =
                               financialId;

                        // FinancialTypeKey, ReferenceTypeKey and ReferenceId come straight from
                        // record, and the SQL fixes IsActive at 1 for the new reference row.
                        cmd.Parameters
                           .Add("@ReferenceTypeKey",
                               System.Data.SqlDbType.NVarChar)
                           .Value =
                               record.ReferenceTypeKey;

                        cmd.Parameters
                           .Add("@ReferenceId",
                               System.Data.SqlDbType.BigInt)
                           .Value =
                               record.ReferenceId;

                        // The same Description text goes to both the Babat column and this
                        // reference row, each with the "" fallback.
                        cmd.Parameters
                           .Add("@Description",
                               System.Data.SqlDbType.NVarChar)
                           .Value =
                               record.Description
                               ?? "";

                        cmd.Parameters
                           .Add("@UserNew",
                               System.Data.SqlDbType.NVarChar)
                           .Value =
                               record.UserName;

                        // DateNew comes from the local clock of the machine running this code, not
                        // from SQL Server's time.
                        cmd.Parameters
                           .Add("@DateNew",
                               System.Data.SqlDbType.DateTime)
                           .Value =
                               DateTime.Now;

                        cmd.ExecuteNonQuery();
                    }

                    // The commit comes only after all three commands succeed, and the result
                    // fields are set after it. A failing Commit therefore ends in the catch, which
                    // sets Success to false.
                    tran.Commit();

                    result.Success = true;
                    // A fixed success text; on failure, Message carries ex.Message instead.
                    result.Message =
                        "ثبت با موفقیت انجام شد.";
                    result.FinancialId =
                        financialId;
                }
                catch (Exception ex)
                {
                    // A rollback that fails because the connection is already broken is ignored,
                    // so the original error is the one reported.
                    if (tran != null)
                    {
                        try { tran.Rollback(); } catch { }
                    }

                    result.Success = false;
                    // The message is the raw exception text, such as a SQL error or a conversion
                    // error, and no exception leaves the method.
                    result.Message = ex.Message;
                }
            }

            return result;
        }


        /// <summary>
        /// Returns every KhaNoeVariz row, unfiltered, as IdVariz and NoeVariz pairs ordered by
        /// IdVariz. An empty table gives an empty list, and a NULL NoeVariz becomes "" through
        /// DBNull's ToString.
        /// </summary>
        public List<NoeVarizVM> GetNoeVariz(string connectionString)
        {
            var list = new List<NoeVarizVM>();

            using (var cn = new SqlConnection(connectionString))
            {
                string sql = @"
                SELECT
                    IdVariz,
                    NoeVariz
                FROM dbo.KhaNoeVariz
                ORDER BY IdVariz";

                using (var cmd = new SqlCommand(sql, cn))
                {
                    cn.Open();

                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            NoeVarizVM item =
                                new NoeVarizVM();

                            item.IdVariz =
                                Convert.ToInt32(dr["IdVariz"]);

                            item.NoeVariz =
                                dr["NoeVariz"].ToString();

                            list.Add(item);
                        }
                    }
                }
            }

            return list;
        }


        /// <summary>
        /// Lists only accounts with HesabMasdod = 0 that join to a KhaBank row, ordered by bank
        /// name and then by account number, so HesabMasdod is false on every returned item. NULL
        /// text columns become "" through ToString, while the Convert calls on CodeHesab,
        /// R_CodeBank and chkPoz expect values and throw on DBNull.
        /// </summary>
        public List<BankAccountVM>
            GetAccounts(string connectionString)
        {
            List<BankAccountVM> list =
                new List<BankAccountVM>();

            using (SqlConnection cn =
                   new SqlConnection(connectionString))
            {
                string sql = @"
                SELECT
                    H.CodeHesab,
                    H.R_CodeBank,
                    B.BankName,
                    H.NoeHesab,
                    H.ShomarhHesab,
                    H.HesabMasdod,
                    H.chkPoz,
                    H.NamePozH
                FROM KhaHesab H
                INNER JOIN KhaBank B
                    ON B.IdBank = H.R_CodeBank
                WHERE
                    H.HesabMasdod = 0
                ORDER BY
                    B.BankName,
                    H.ShomarhHesab";

                using (SqlCommand cmd =
                       new SqlCommand(sql, cn))
                {
                    cn.Open();

                    using (SqlDataReader dr =
                           cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            list.Add(
                                new BankAccountVM
                                {
                                    CodeHesab =
                                        Convert.ToInt32(
                                            dr["CodeHesab"]),

                                    CodeBank =
                                        Convert.ToInt32(
                                            dr["R_CodeBank"]),

                                    BankName =
                                        dr["BankName"]
                                        .ToString(),

                                    NoeHesab =
                                        dr["NoeHesab"]
                                        .ToString(),

                                    ShomareHesab =
                                        dr["ShomarhHesab"]
                                        .ToString(),

                                    HesabMasdod =
                                        Convert.ToBoolean(
                                            dr["HesabMasdod"]),

                                    HasPOS =
                                        Convert.ToBoolean(
                                            dr["chkPoz"]),

                                    PosName =
                                        dr["NamePozH"]
                                        .ToString()
                                });
                        }
                    }
                }
            }

            return list;
        }
    
    }
}
