/*
 * Loads the menu categories from Res_tblTypeMenu whose chkRaked is 0, in ascending Olaviyat order,
 * and maps each row into a MenuCategoryVm. The repository reuses a caller-supplied SqlConnection,
 * opening it on demand and never closing it, so the caller owns its lifetime.
 */
using System.Collections.Generic;
using System.Data;
using Peltavex.Utility.Helpers;
using Peltavex.ViewModels.Restaurant;
using System.Data.SqlClient;

namespace Peltavex.DataLayer.Restaurant.Menu
{
    public class MenuCategoryRepository
    {
        private readonly SqlConnection _con;

        public MenuCategoryRepository(SqlConnection con)
        {
            _con = con;
        }

        public List<MenuCategoryVm> GetCategories()
        {
            var categories = new List<MenuCategoryVm>();

            using (var cmd = new SqlCommand(
@"
            SELECT IdMenu, Olaviyat, TypeMenu, ImageType, chkInStand, chkInTablet, chkInSite
            FROM Res_tblTypeMenu
            WHERE chkRaked = 0
            ORDER BY Olaviyat", _con))
            {
                // Opening only when not already open lets several calls share one connection; the
                // using blocks dispose just the command and the reader.
                if (_con.State != ConnectionState.Open)
                    _con.Open();

                using (var dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // ImageType is cast with as, so a NULL column (DBNull) becomes a null
                        // array instead of throwing.
                        categories.Add(new MenuCategoryVm
                        {
                            IdMenu = SqlDataReaderHelper.GetInt(dr, "IdMenu"),
                            Olaviyat = SqlDataReaderHelper.GetInt(dr, "Olaviyat"),
                            TypeMenu = SqlDataReaderHelper.GetString(dr, "TypeMenu"),
                            ImageType = dr["ImageType"] as byte[],
                            chkInStand = SqlDataReaderHelper.GetBool(dr, "chkInStand"),
                            chkInTablet = SqlDataReaderHelper.GetBool(dr, "chkInTablet"),
                            chkInSite = SqlDataReaderHelper.GetBool(dr, "chkInSite")
                        });
                    }
                }
            }

            return categories;
        }
    }
}
