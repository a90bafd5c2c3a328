/*
 * Stores and loads check rows of a payment voucher, each with a number, bank id, amount, due date,
 * description and GUID. Save inserts one row inside the caller's transaction and keeps a step
 * counter, so the error log shows how far it got. GetAll reads all rows for a voucher id and
 * converts each one through LoadData. DeleteAsync removes all rows of a DepID on a separate
 * connection. Every method logs exceptions and rethrows them, DeleteAsync included.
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
    public class CLSPardakhtCheckSh
    {


        /// <summary>
        /// Requires the reader to be positioned on a row; IDbank, DateSarresid, Modified and GUID
        /// are cast directly, so a null in any of them throws InvalidCastException.
        /// </summary>
        private static WebPardakhtCheckSh LoadData(SqlDataReader dr)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {
                    WebPardakhtCheckSh ir = new WebPardakhtCheckSh();
                    object temp = null;

                    ir.Number = dr["Number"].ToString();
                    ir.Idbank = (int)dr["IDbank"];
                    // Price goes through text and double before becoming decimal, so a stored 1500
                    // becomes 1500m; an empty value makes double.Parse throw.
                    ir.Price = decimal.Parse(double.Parse(dr["Price"].ToString()).ToString());
                    ir.DateSaresid = (DateTime)dr["DateSarresid"];

                    // Modified is read back here but is not among the values Save passes.
                    ir.Modified = (DateTime)dr["Modified"];
                    temp = dr["Description"];
                    if (temp == null)
                    {
                        ir.Description = "";
                    }
                    else
                    {
                        ir.Description = temp.ToString();
                    }
                    ir.Guid = (Guid)dr["GUID"];
                    return ir;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
        }

        public static bool Save(SqlTransaction tr, int IdSanad, WebPardakhtCheckSh item)
        {
            // Records the last step reached so that the log entry pinpoints the failure; for
            // example, an error from ExecuteNonQuery is logged with line=10//.
            int line = 0;
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {
                    line = 1;
                    SqlCommand cmditem = new SqlCommand("sp_Web_PardakhtCheckSH_Insert", tr.Connection, tr);
                    line = 2;
                    cmditem.CommandType = CommandType.StoredProcedure;
                    line = 3;
                    cmditem.Parameters.AddWithValue("IDSanad", IdSanad);
                    line = 4;
                    // Aval2re is always sent as false for rows saved through this method.
                    cmditem.Parameters.AddWithValue("Aval2re", false);
                    line = 5;
                    cmditem.Parameters.AddWithValue("Number", item.Number);
                    line = 6;
                    cmditem.Parameters.AddWithValue("IDBank", item.Idbank);
                    line = 7;
                    cmditem.Parameters.AddWithValue("Price", item.Price);
                    // This parameter shares step 7 with Price, so a failure here is logged as
                    // line=7.
                    cmditem.Parameters.AddWithValue("DateSarresid", item.DateSaresid);
                    line = 8;
                    cmditem.Parameters.AddWithValue("DESCRIPTION", item?.Description ?? "");
                    line = 9;
                    cmditem.Parameters.AddWithValue("GUID", item.Guid);
                    line = 10;
                    cmditem.ExecuteNonQuery();
                    return true;
                    
                }
                catch (Exception ex)
                {
                    // The counter is appended to the log and the exception is rethrown, leaving
                    // rollback to the owner of the transaction.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line={0}//", line));
                    throw;
                }
        }

        public static List<WebPardakhtCheckSh> GetAll(int PardakhtID)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {
                    List<WebPardakhtCheckSh> lst = new List<WebPardakhtCheckSh>();
                    using (SqlConnection Cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand(@"sp_Web_PardakhtCheckSh_SelectRows", Cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        // The voucher id is passed to the procedure under the name IdSanad.
                        cmd.Parameters.AddWithValue("@IdSanad", PardakhtID);

                        Cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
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
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(short DepID)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    string SQL = @"delete from Web_PardakhtCheckSH where DepID=@DepID";
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand(SQL, cn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@DepID", DepID);
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Here the error is both recorded in ret and rethrown, so the caller sees the
                    // exception and never receives ret on failure.
                    WebErrorLog.ErrorLogInstance.StartLog(ex); ret.AddReturnedValue(ex); throw;
                }
                return ret;
            }
        }
    }
}
