/*
 * Looks up one font setting for a given soft, form and section number on a connection the caller
 * supplies, opening it when needed and leaving it open afterwards.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Peltavex.Utility.Models;

namespace Peltavex.DataLayer.Common
{
    public class FontRepository
    {
        private readonly SqlConnection _con;

        /// <summary>
        /// The repository stores the connection but never disposes it; the caller owns its
        /// lifetime.
        /// </summary>
        public FontRepository(SqlConnection con)
        {
            _con = con;
        }

        public FontSetting GetFont(
            int numberSoft,
            int numberForm,
            int numberSection)
        {
            // TOP 1 has no ORDER BY, so if several rows share the same three numbers, which one
            // comes back is not fixed.
            using (SqlCommand cmd = new SqlCommand(@"
                SELECT TOP 1
                    NameFont,
                    SizeFont,
                    TypeFont,
                    ColorFont
                FROM ComTableFont
                WHERE NumberSoft = @soft
                  AND NumberForm = @form
                  AND NumberSection = @section
            ", _con))
            {
                cmd.Parameters.Add("@soft", SqlDbType.Int).Value = numberSoft;
                cmd.Parameters.Add("@form", SqlDbType.Int).Value = numberForm;
                cmd.Parameters.Add("@section", SqlDbType.Int).Value = numberSection;

                if (_con.State != ConnectionState.Open)
                    _con.Open();

                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        // A NULL SizeFont becomes 10; NULL text columns become empty strings
                        // through DBNull.ToString().
                        return new FontSetting
                        {
                            NameFont = dr["NameFont"].ToString(),
                            SizeFont = dr["SizeFont"] == DBNull.Value
                                        ? 10
                                        : System.Convert.ToDouble(dr["SizeFont"]),

                            TypeFont = dr["TypeFont"].ToString(),
                            ColorFont = dr["ColorFont"].ToString()
                        };
                    }
                }
            }

            // No matching row gives null.
            return null;
        }
    }
}
