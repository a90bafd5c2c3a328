/*
 * Reads and writes the check rows attached to a payment voucher, mapping each record to a
 * WebPardakhtCheckM that carries only a check id and a description. Save adds one row through a
 * stored procedure within the caller's transaction. getall loads every row for a voucher id
 * through LoadData. DeleteAsync clears all rows of a DepID on its own connection. Save and getall
 * log and rethrow exceptions, while DeleteAsync logs them and hands them back inside its result
 * object.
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
    public class CLSPardakhtCheckM
    {

        /// <summary>
        /// Maps the reader's current row, which the caller has already positioned with Read; only
        /// IDCheck and Description are read.
        /// </summary>
        private static WebPardakhtCheckM LoadData(SqlDataReader dr)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {

                    WebPardakhtCheckM ir = new WebPardakhtCheckM();
                    object temp = null;
                    // Unboxing demands an int column; a null or differently typed IDCheck throws
                    // InvalidCastException, which is logged and rethrown.
                    ir.IdCheck = (int)dr["IDCheck"];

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
        /// Unlike the bank insert, errors here propagate, so a failed insert reaches the caller,
        /// who owns the transaction and its rollback.
        /// </summary>
        public static bool Save(SqlTransaction tr, int IdSanad, WebPardakhtCheckM item)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {

                    // The voucher id, check id and description are passed to the procedure.
                    SqlCommand cmditem = new SqlCommand("sp_web_PardakhtCheckM_Insert", tr.Connection, tr);
                    cmditem.CommandType = CommandType.StoredProcedure;
                    cmditem.Parameters.AddWithValue("IdSanad", IdSanad);
                    cmditem.Parameters.AddWithValue("IDCheck", item.IdCheck);
                    // A null description is sent as an empty string rather than as a null
                    // parameter.
                    cmditem.Parameters.AddWithValue("DESCRIPTION", item.Description ?? "");

                    cmditem.ExecuteNonQuery();
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex); throw;
                }
        }

        public static List<WebPardakhtCheckM> getall(int PardakhtID)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {
                    List<WebPardakhtCheckM> lst = new List<WebPardakhtCheckM>();
                    using (SqlConnection Cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand(@"sp_web_PardakhtCheckM_SelectRows", Cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        // The voucher id arrives as PardakhtID, but the procedure takes it under
                        // the name IdSanad.
                        cmd.Parameters.AddWithValue("@IdSanad", PardakhtID);

                        Cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Each row becomes one object; no rows yields an empty list, not null.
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
        /// Removes every check row of the DepID independently of any transaction; errors land in
        /// the returned ReturnedSaveFuncInfo and are not thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(short DepID)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    string SQL = @"delete from web_PardakhtCheckM where DepID=@DepID";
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
                    WebErrorLog.ErrorLogInstance.StartLog(ex); ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
    }
}
