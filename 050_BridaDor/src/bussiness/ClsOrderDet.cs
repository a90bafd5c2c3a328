/*
 * Reads and writes the detail rows of an order through stored procedures. getall opens its own
 * connection, runs the select for one order id and turns each row into a WebOrderDetail through
 * LoadData. SaveAsync inserts one detail row inside a transaction the caller already holds, so the
 * caller owns commit and rollback. Each method runs inside a JaegerMonitor scope and logs caught
 * exceptions through WebErrorLog.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using WebHesabDAL;


namespace BridaDor.bussiness
{
    public class ClsOrderDet
    {

        /// <summary>
        /// Maps the current reader row to a WebOrderDetail. The reader must already be positioned
        /// on a row by Read. Any missing column or conversion failure is logged and rethrown, which
        /// ends the whole getall call.
        /// </summary>
        private static WebOrderDetail LoadData(SqlDataReader dr)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Logs a fixed message on every call, so one entry is written per row read.
                WebErrorLog.ErrorLogInstance.StartLog("این تابع فراخوانی میشه!!!! ");

                WebOrderDetail model = new WebOrderDetail();
                object tmp;
                // These direct casts need the exact CLR types (int, double, short), that is SQL
                // int, float and smallint; any other column type or a DBNull throws
                // InvalidCastException.
                model.ProductId = (int)dr["ProductID"];
                model.Quantity = (double)dr["Quantity"];
                // The money columns go through text, then double, then text, then decimal. For
                // example, a stored 1250.5 becomes "1250.5", then 1250.5, then 1250.5m. A DBNull
                // gives text that double.Parse rejects, so the row fails.
                model.Price = decimal.Parse(double.Parse(dr["Price"].ToString()).ToString());
                model.DepotId = (short)dr["DepotID"];
                model.Description = dr["Description"].ToString();
                model.Discount = decimal.Parse(double.Parse(dr["Discount"].ToString()).ToString());

                tmp = dr["V2QT"];
                if (tmp == null)
                    model.V2Qt = 0;
                else
                {
                    Double V2QT = 0;
                    // TryParse leaves V2QT at 0 when the text is not a number, so this field never
                    // throws.
                    Double.TryParse(tmp.ToString(), out V2QT);
                    model.V2Qt = V2QT;
                }
                tmp = dr["TypeID"];
                model.Serial = dr["Serial"].ToString();

                model.VisitorPrice1 = decimal.Parse(double.Parse(dr["B1"].ToString()).ToString());
                model.VisitorPrice2 = decimal.Parse(double.Parse(dr["B2"].ToString()).ToString());
                model.VisitorPrice3 = decimal.Parse(double.Parse(dr["B3"].ToString()).ToString());
                model.VisitorPrice4 = decimal.Parse(double.Parse(dr["B4"].ToString()).ToString());
                model.Avarez = decimal.Parse(double.Parse(dr["Avarez"].ToString()).ToString());
                model.Tax = decimal.Parse(double.Parse(dr["Maliat"].ToString()).ToString());

                return model;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Nothing is awaited, so the insert runs synchronously before the returned task completes.
        /// The command uses the transaction's own connection so it joins that transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(SqlTransaction tr, WebOrderDetail item, int OrderID)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                SqlCommand cmd = new SqlCommand("sp_web_PishFactorsDetails_Insert", tr.Connection, tr);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("OrderID", OrderID);
                cmd.Parameters.AddWithValue("ProductID", item.ProductId);
                cmd.Parameters.AddWithValue("Quantity", item.Quantity);
                cmd.Parameters.AddWithValue("Price", item.Price);
                cmd.Parameters.AddWithValue("DepotID", item.DepotId);
                cmd.Parameters.AddWithValue("Description", item.Description);
                cmd.Parameters.AddWithValue("Discount", item.Discount);
                cmd.Parameters.AddWithValue("Serial", item.Serial);
                // VID is always sent as 0, whatever the item holds.
                cmd.Parameters.AddWithValue("VID", 0);
                cmd.Parameters.AddWithValue("V2QT", item.V2Qt);
                cmd.Parameters.AddWithValue("V2Price", item.V2Price);
                cmd.Parameters.AddWithValue("RowSum", item.RowSum);
                cmd.Parameters.AddWithValue("B1", item.VisitorPrice1);
                cmd.Parameters.AddWithValue("B2", item.VisitorPrice2);
                cmd.Parameters.AddWithValue("B3", item.VisitorPrice3);
                cmd.Parameters.AddWithValue("B4", item.VisitorPrice4);
                cmd.Parameters.AddWithValue("TotalBazaryab", item.TotalVisitorPrice);
                cmd.Parameters.AddWithValue("Maliat", item.Tax);
                cmd.Parameters.AddWithValue("Avarez", item.Avarez);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }


        /// <summary>
        /// Returns the details of one order in reader order, or an empty list when the procedure
        /// yields no rows. Connection or query errors are logged and rethrown.
        /// </summary>
        public static List<WebOrderDetail> getall(int OrderID)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                List<WebOrderDetail> lst = new List<WebOrderDetail>();
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_web_PishFactorsDetails_SelectRowsByID]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("ID", OrderID);
                    // The connection is opened only after the command is fully built, and the
                    // using blocks close it even if LoadData throws mid-loop.
                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                            lst.Add(LoadData(dr));
                        dr.Close();
                        cn.Close();
                    }
                }
                return lst;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

    }
}
