/*
 * Loads every barcode row stored for one product and attaches the resulting list to that product
 * instead of returning it, so callers await the task and then read prd.PrdBarcode. Each row
 * becomes a WebBarcode, and any column holding DBNull leaves that property at its default. A
 * product with no rows gets an empty list. Any failure, including a column whose stored type does
 * not match the cast used for it, is logged and leaves PrdBarcode set to null, which lets callers
 * tell a failed read from a product without barcodes.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace SolraTix
{
    public class ClsBarCode
    {

        public static async Task list_Server_BarcodeAsync(WebProduct prd, string connectionString)
        {
            using var m = new JaegerMonitor();

            try
            {
                // Rows are gathered here and assigned to the product only after the reader
                // finishes, so a failure partway through never exposes a partial list.
                var ret = new List<WebBarcode>();

                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("SELECT * from  [dbo].[BarCode] where PRDID=@PrdId", cn))
                    {
                        cmd.CommandType = CommandType.Text;
                        // The product id is the only filter, so each barcode row with a matching
                        // PRDID is returned, in whatever order the server produces.
                        cmd.Parameters.AddWithValue("PrdId", prd.Id);
                        await cn.OpenAsync();

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                var rw = new WebBarcode();


                                if (dr["Barcode"] != DBNull.Value)
                                    rw.BarCode = dr["Barcode"].ToString();
                                if (dr["BarcodeName"] != DBNull.Value)
                                    rw.Name = dr["BarcodeName"].ToString();
                                if (dr["CreateDate"] != DBNull.Value)
                                    rw.CreateDate = (DateTime)dr["CreateDate"];
                                if (dr["ExpireDate"] != DBNull.Value)
                                    rw.ExpireDate = (DateTime)dr["ExpireDate"];
                                if (dr["Quantity"] != DBNull.Value)
                                    rw.Quantity = Utilities.ParseToDecimal(dr["Quantity"].ToString(), 0, 3);
                                // The direct cast unboxes, so it only succeeds if DPTID comes back
                                // as a smallint; a different integer type throws and sends control
                                // to the catch.
                                if (dr["DPTID"] != DBNull.Value)
                                    rw.DepotId = (short)dr["DPTID"];
                                // The value is unboxed as short first, then widened to int, then
                                // converted to the enum; a stored 2, for example, becomes
                                // (EnPriceType)2 even if no member has that value.
                                if (dr["PriceType"] != DBNull.Value)
                                    rw.PriceType = (EnPriceType)(int)(short)dr["PriceType"];
                                if (dr["Price"] != DBNull.Value)
                                    rw.Price = (decimal)dr["Price"];
                                if (dr["PriceT"] != DBNull.Value)
                                    rw.PriceT = (int)(short)dr["PriceT"];



                                ret.Add(rw);
                            }
                            dr.Close();
                            cn.Close();

                            prd.PrdBarcode = ret;
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Null here marks a failed read, as distinct from the empty list given when no
                // rows match.
                prd.PrdBarcode = null;
            }
        }


    }
}
