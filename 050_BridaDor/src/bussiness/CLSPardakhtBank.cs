/*
 * Maps bank-payment rows of a payment voucher between SQL Server and WebPardakhtBank objects. Save
 * inserts one row through a stored procedure inside the caller's open transaction. getall reads
 * every row for a voucher id and turns each record into an object via LoadData. DeleteAsync
 * removes all rows of a DepID on a fresh connection. Each method runs inside a JaegerMonitor scope
 * and logs exceptions through WebErrorLog: Save reports failure by returning false, getall
 * rethrows, and DeleteAsync records the error in its returned result.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    
    [Serializable()]
    public class CLSPardakhtBank
    {


        /// <summary>
        /// Builds one object from the reader's current row, so the caller must already have
        /// advanced the reader with Read; DateSh is not set here.
        /// </summary>
        private static WebPardakhtBank LoadData(SqlDataReader dr)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {

                    WebPardakhtBank ir = new WebPardakhtBank();
                    // The value is unboxed as int before it is narrowed to short, so the column
                    // must hold an int; any other stored type throws InvalidCastException.
                    ir.BankId = (short)(int)dr["bankID"];
                    // Price is turned to text, parsed as double and then as decimal, so a stored
                    // 12.5 ends up as 12.5m; a null Price gives an empty string and makes
                    // double.Parse throw.
                    ir.Price = decimal.Parse(double.Parse(dr["Price"].ToString()).ToString());
                    ir.DateM = (DateTime)dr["DateM"];
                    ir.Number = dr["Number"].ToString();
                    ir.Description = dr["Desc"].ToString();
                    return ir;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
        }


        /// <summary>
        /// Runs on the transaction's own connection, so the caller opens the connection and commits
        /// or rolls back; this method neither opens nor closes it.
        /// </summary>
        public static bool Save(SqlTransaction tr, Int16 DepId, int IdSanad, WebPardakhtBank item)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {

                    SqlCommand cmditem = new SqlCommand("sp_Web_Pardakhtbank_Insert", tr.Connection, tr);
                    cmditem.CommandType = CommandType.StoredProcedure;
                    cmditem.Parameters.AddWithValue("PardakhtID", IdSanad);
                    cmditem.Parameters.AddWithValue("BankID", item.BankId);
                    cmditem.Parameters.AddWithValue("Price", item.Price);
                    cmditem.Parameters.AddWithValue("DateM", item.DateM);
                    cmditem.Parameters.AddWithValue("DateSH", item.DateSh);
                    cmditem.Parameters.AddWithValue("Number", item.Number ?? "");
                    cmditem.Parameters.AddWithValue("DepID", DepId);
                    cmditem.Parameters.AddWithValue("Desc", item.Description ?? "");

                    cmditem.ExecuteNonQuery();
                    return true;
                }
                catch (Exception ex)
                {
                    // The exception is swallowed after logging, so callers must test the false
                    // result to decide whether to roll back.
                    WebErrorLog.ErrorLogInstance.StartLog(ex); return false;
                }
        }

        public static List<WebPardakhtBank> getall(int PardakhtID)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {

                    List<WebPardakhtBank> lst = new List<WebPardakhtBank>();
                    using (SqlConnection Cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand(@"[sp_Web_Pardakhtbank_SelectRows]", Cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@PardakhtID", PardakhtID);

                        Cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // An empty result leaves the list empty; an error in any row aborts
                            // the loop and is logged both in LoadData and here before it is
                            // rethrown.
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
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(Int16 DepID)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    string SQL = @"delete from Web_Pardakhtbank where DepID=@DepID";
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
                    // Failures are not thrown; they are added to ret, so the caller must inspect
                    // the returned object to detect them.
                    WebErrorLog.ErrorLogInstance.StartLog(ex); ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
    }
}
