/*
 * Holds one line of a Radin receipt and loads all lines of a given header. GetAllAsync runs
 * sp_ReceiptDetail_Select with the header's RowId and turns each row into an item through
 * LoadData. It returns the list that RadinOrder.LoadDataAsync stores in DetailList. Both methods
 * log any failure through Serilog and rethrow it.
 */
using PacketParser.Scale.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace ScaleDal.Radin.Order
{
    public class RadinOrderDetail
    {
        public byte ItemNo { set; get; }
        public string? Product_id { set; get; }
        public string Name { set; get; }
        public int Price { set; get; }
        public int Discount { set; get; }
        /// <summary>
        /// Filled from the Plu_tax column, not from a column named Tax.
        /// </summary>
        public int Tax { set; get; }
        public int Total_detail_tax { set; get; }
        /// <summary>
        /// Kept as the raw integer; RadinOrderDetaileMapper divides it by 1000 to get
        /// WeightOrCount.
        /// </summary>
        public int Weight_quantity { set; get; }
        public string? Unit { set; get; }
        public int Total_discount { set; get; }
        public int Total_price { set; get; }

        /// <summary>
        /// Opens its own connection, so it can run while the caller's header reader is still open.
        /// The result is never null; a header with no lines gives an empty list.
        /// </summary>
        public static async Task<List<RadinOrderDetail>?> GetAllAsync(string connectionString, RadinOrder master)
        {
            try
            {
                var list = new List<RadinOrderDetail>();

                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("sp_ReceiptDetail_Select", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        // RowId is 0 when the header's RowId column was null, and the query then
                        // runs with 0.
                        cmd.Parameters.AddWithValue("@HeaderRowId", master.RowId);
                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                list.Add(LoadData(dr));
                            }
                            dr.Close();
                            cn.Close();
                            return list;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Reads columns by name and skips DBNull ones, so their properties stay at the default;
        /// Name stays null when its column is null. A column whose value doesn't unbox to the cast
        /// type (int, byte, string) throws InvalidCastException.
        /// </summary>
        static RadinOrderDetail LoadData(SqlDataReader dr)
        {
            try
            {
                RadinOrderDetail item = new();
                if (dr["Product_id"] != DBNull.Value)
                {
                    item.Product_id = dr["Product_id"].ToString();
                }
                if (dr["Name"] != DBNull.Value)
                {
                    item.Name = (string)dr["Name"];
                }
                if (dr["Price"] != DBNull.Value)
                {
                    item.Price = (int)dr["Price"];
                }
                if (dr["Discount"] != DBNull.Value)
                {
                    item.Discount = (int)dr["Discount"];
                }
                if (dr["Plu_tax"] != DBNull.Value)
                {
                    item.Tax = (int)dr["Plu_tax"];
                }
                if (dr["Total_detail_tax"] != DBNull.Value)
                {
                    item.Total_detail_tax = (int)dr["Total_detail_tax"];
                }
                if (dr["Weight_quantity"] != DBNull.Value)
                {
                    item.Weight_quantity = (int)dr["Weight_quantity"];
                }
                if (dr["Unit"] != DBNull.Value)
                {
                    item.Unit = dr["Unit"].ToString();
                }
                if (dr["Item_no"] != DBNull.Value)
                {
                    // Unboxed directly as byte, which only succeeds when the column's values come
                    // back as byte, as SQL tinyint does.
                    item.ItemNo = (byte)dr["Item_no"];
                }
                if (dr["Total_discount"] != DBNull.Value)
                {
                    item.Total_discount = (int)dr["Total_discount"];
                }
                if (dr["Total_price"] != DBNull.Value)
                {
                    item.Total_price = (int)dr["Total_price"];
                }
                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
