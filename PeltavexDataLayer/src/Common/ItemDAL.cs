/*
 * Loads tbl_Item rows for one ItemFound value as id and title pairs, sorted by DescItem.
 */
using Peltavex.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Peltavex.DataLayer.Common
{
    public class ItemDAL
    {
        public List<LookupItem> GetItems(int itemFound, string connectionString)
        {
            List<LookupItem> list = new();

            using SqlConnection con = new(connectionString);

            string query = @"SELECT
                    IdDesc,
                    DescItem
                  FROM tbl_Item
                  WHERE ItemFound=@ItemFound
                  ORDER BY DescItem";

            SqlCommand cmd = new(query, con);

            cmd.Parameters.AddWithValue("@ItemFound", itemFound);

            con.Open();

            SqlDataReader dr = cmd.ExecuteReader();

            while (dr.Read())
            {
                // A NULL DescItem becomes an empty title through ToString on DBNull. No matching
                // rows gives an empty list.
                list.Add(new LookupItem
                {
                    Id = Convert.ToInt32(dr["IdDesc"]),
                    Title = dr["DescItem"].ToString()
                });
            }

            dr.Close();

            return list;
        }
    }
}
