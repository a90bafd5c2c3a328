/*
 * Handles WebPardakhtNaghd rows of a payment voucher, each holding IDSandogh, an amount and a
 * description. Save inserts one row through a stored procedure on the caller's transaction. GetAll
 * fetches every row for a voucher id and maps each one with LoadData. DeleteAsync wipes all rows
 * of a DepID on a connection of its own. Save and GetAll log and rethrow exceptions; DeleteAsync
 * logs them and returns them in its result instead.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Collections.Generic;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Data;
using WebHesabDAL;

namespace BridaDor.bussiness
{
   
    [Serializable()]
    public class CLSPardakhtNaghd
    {


        /// <summary>
        /// Expects the reader to be on a row already; IDSandogh must be a non-null int, or the
        /// unboxing throws.
        /// </summary>
        private static WebPardakhtNaghd LoadData(SqlDataReader dr)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {

                    WebPardakhtNaghd ir = new WebPardakhtNaghd();
                    object temp = null;

                    ir.IdSandogh = (int)dr["IDSandogh"];
                    // Price is rendered as text and re-parsed through double into decimal, so a
                    // stored 250.75 gives 250.75m; an empty value throws FormatException.
                    ir.Price = decimal.Parse(double.Parse(dr["Price"].ToString()).ToString());
                    temp = dr["Description"];
                    if (temp == null)
                    {
                        ir.Description = "";
                    }
                    else
                    {
                        ir.Description = temp.ToString();
                    }

                    return ir;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
        }

        /// <summary>
        /// Uses the transaction's connection, so the caller must have it open and decides on commit
        /// or rollback after this method returns or throws.
        /// </summary>
        public static bool Save(SqlTransaction tr, int IdSanad, WebPardakhtNaghd item)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {
                    SqlCommand cmditem = new SqlCommand("sp_web_PardakhtNaghd_Insert", tr.Connection, tr);
                    cmditem.CommandType = CommandType.StoredProcedure;
                    cmditem.Parameters.AddWithValue("IDSanad", IdSanad);
                    cmditem.Parameters.AddWithValue("IDSandogh", item.IdSandogh);
                    cmditem.Parameters.AddWithValue("Price", item.Price);
                    // A missing description is stored as an empty string.
                    cmditem.Parameters.AddWithValue("DESCRIPTION", item?.Description ?? "");

                    cmditem.ExecuteNonQuery();
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex); throw;
                }
        }

        public static List<WebPardakhtNaghd> GetAll(int PardakhtId)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {
                    List<WebPardakhtNaghd> lst = new List<WebPardakhtNaghd>();
                    using (SqlConnection Cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand(@"[sp_web_PardakhtNaghd_SelectRows]", Cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@IdSanad", PardakhtId);

                        Cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Rows are added in the order the procedure returns them; no rows
                            // gives an empty list.
                            while (dr.Read())
                                lst.Add(LoadData(dr));

                            dr.Close();
                            Cn.Close();
                        }
                    }
                    return lst;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex); throw;
                }
        }
        /// <summary>
        /// Deletes all rows for the DepID outside any transaction; a failure is logged and carried
        /// in the returned object rather than thrown, so check ret before assuming the rows are
        /// gone.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(short depID)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    string sql = @"delete from web_PardakhtNaghd where DepID=@DepID";
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand(sql, cn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@DepID", depID);

                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex); ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

    }
}
