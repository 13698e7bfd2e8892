/*
 * Loads the base details from the first row of dbo.CompanyBaseInfo into a
 * CommunicationBusinessInfo, mapping each column to a property through GetString. As a result,
 * every mapped value is a trimmed string that is never null. Get always returns an object and
 * never null; when the table is empty, the object comes back with the values it was constructed
 * with.
 */
using System;
using System.Data.SqlClient;
using Peltavex.ViewModels.Communication.Common;

namespace Peltavex.DataLayer.Communication
{
    public class CommunicationBusinessInfoDAL
    {
        /// <summary>
        /// The query uses TOP 1 with no ORDER BY, so if the table holds more than one row, SQL
        /// Server decides which row supplies the values.
        /// </summary>
        public CommunicationBusinessInfo Get(
            string connectionString)
        {
            CommunicationBusinessInfo info =
                new CommunicationBusinessInfo();

            using (SqlConnection conn =
                   new SqlConnection(connectionString))
            {
                using (SqlCommand cmd =
                       new SqlCommand(
                           @"SELECT TOP 1
                      txtName,
                      txtNameModir,
                      txtCodeMelliModir,
                      txtEmailModir,
                      txtMobile,
                      txtTel,
                      txtCodeEghtesadi,
                      txtEmailCo,
                      txtShenaseMelli,
                      txtWebSite,
                      txtCodeSabt,
                      txtAddress,
                      txtOstan,
                      txtSharestan,
                      txtShar,
                      CodePosti,
                      CodeMaliyati
                  FROM dbo.CompanyBaseInfo",
                           conn))
                {
                    conn.Open();

                    using (SqlDataReader dr =
                           cmd.ExecuteReader())
                    {
                        // Returning the pre-built info here means callers never get null, only an
                        // object with its constructed values.
                        if (!dr.Read())
                            return info;

                        // Every column goes through GetString, so no property receives null or
                        // text with surrounding spaces from this read.
                        info.Name =
                            GetString(dr, "txtName");

                        info.ManagerName =
                            GetString(dr, "txtNameModir");

                        info.ManagerNationalCode =
                            GetString(dr, "txtCodeMelliModir");

                        info.ManagerEmail =
                            GetString(dr, "txtEmailModir");

                        info.Mobile =
                            GetString(dr, "txtMobile");

                        info.Phone =
                            GetString(dr, "txtTel");

                        info.EconomicCode =
                            GetString(dr, "txtCodeEghtesadi");

                        info.CompanyEmail =
                            GetString(dr, "txtEmailCo");

                        info.NationalId =
                            GetString(dr, "txtShenaseMelli");

                        info.Website =
                            GetString(dr, "txtWebSite");

                        info.RegistrationCode =
                            GetString(dr, "txtCodeSabt");

                        info.Address =
                            GetString(dr, "txtAddress");

                        info.Province =
                            GetString(dr, "txtOstan");

                        info.County =
                            GetString(dr, "txtSharestan");

                        info.City =
                            GetString(dr, "txtShar");

                        info.PostalCode =
                            GetString(dr, "CodePosti");

                        info.TaxCode =
                            GetString(dr, "CodeMaliyati");
                    }
                }
            }

            return info;
        }

        /// <summary>
        /// Maps DBNull to string.Empty and otherwise trims the text form of the value. For example,
        /// "  abc " becomes "abc", and a column holding only spaces also becomes "". Columns that
        /// are not text are turned into strings with ToString before trimming.
        /// </summary>
        private string GetString(
            SqlDataReader dr,
            string fieldName)
        {
            return dr[fieldName] == DBNull.Value
                ? string.Empty
                : dr[fieldName].ToString().Trim();
        }
    }
}
