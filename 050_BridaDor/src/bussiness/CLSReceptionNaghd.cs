/*
 * Reads and writes the cash rows of a reception voucher in the Web_ReceptionNaghd table. getall
 * selects the rows by IDSanad on a new connection and maps each row through the private LoadData.
 * Save runs an insert procedure on the caller's transaction, and before that it resolves a missing
 * cash box id from the account tree. DeleteByDepID removes one department's rows on a separate
 * connection. The reads log and rethrow exceptions, while the writes log them and return them in a
 * ReturnedSaveFuncInfo.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using BridaDor.bussiness;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class CLSReceptionNaghd
    {
        /// <summary>
        /// Private, so rows can only be mapped through getall. IDSandogh is a direct cast and
        /// throws on NULL.
        /// </summary>
        static WebReceptionNaghd LoadData(SqlDataReader dr)
        {
            using var monitor = new JaegerMonitor(nameof(LoadData), timeout: 60000);
            try
            {
                WebReceptionNaghd ReceptionNaghd = new WebReceptionNaghd();
                object o;

                ReceptionNaghd.IdSandogh = (int)dr["IDSandogh"];
                // Price is parsed as a double and then as a decimal under the current culture, so
                // a stored 80.10 becomes 80.1.
                ReceptionNaghd.Price = decimal.Parse(double.Parse(dr["Price"].ToString()).ToString());
                // A NULL DateM gives the same text as DBNull.Value, so the property keeps its
                // default instead of the parse failing.
                if (dr["DateM"].ToString() != DBNull.Value.ToString())
                    ReceptionNaghd.DateM = DateTime.Parse(dr["DateM"].ToString());
                o = dr["DESCRIPTION"];
                if (o == null)
                    ReceptionNaghd.Description = "";
                else
                    ReceptionNaghd.Description = o.ToString();

                return ReceptionNaghd;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Inserts one cash row under voucher IdSanad for department DepId on tr's connection.
        /// Errors are logged and returned, not thrown, so the caller must check the result before
        /// it commits.
        /// </summary>
        public static BusinessLayer.ReturnedSaveFuncInfo Save(SqlTransaction tr, short DepId, int IdSanad, WebReceptionNaghd item)
        {
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(nameof(Save), timeout: 60000);
            try
            {
                // When IdSandogh is not positive and a TafsilGuid is given, the cash box id is
                // taken from the HId of the account-tree node for DepId. If no node is found,
                // IdSandogh becomes 0. The item passed in is changed in place.
                if (item.IdSandogh <= 0 && item.TafsilGuid != Guid.Empty)
                    item.IdSandogh = ClsHesabtree.HesabTreeInstance.LoadData(DepId, item.TafsilGuid)?.HId ?? 0;

                SqlCommand cmd = new SqlCommand("sp_Web_ReceptionNaghd_Insert", tr.Connection, tr);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("IDSanad", IdSanad);
                cmd.Parameters.AddWithValue("IDSandogh", item.IdSandogh);
                cmd.Parameters.AddWithValue("Price", item.Price);
                cmd.Parameters.AddWithValue("DESCRIPTION", item.Description ?? "");
                // Both DateM and DateSh are sent, but LoadData reads back only DateM.
                cmd.Parameters.AddWithValue("DateM", item.DateM);
                cmd.Parameters.AddWithValue("DateSH", item.DateSh);
                cmd.Parameters.AddWithValue("DepID", DepId);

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
        /// The return inside the using blocks still disposes the reader and the connection. An
        /// empty result gives an empty list.
        /// </summary>
        public static List<WebReceptionNaghd> getall(int ReceptionID)
        {
            using var monitor = new JaegerMonitor(nameof(getall), timeout: 60000);
            try
            {
                using (var myconnection = new SqlConnection(ClsConnection.ConnectionString))
                {
                    List<WebReceptionNaghd> ret = new List<WebReceptionNaghd>();
                    SqlCommand mycommand = new SqlCommand(@"select * from [Web_ReceptionNaghd] where IDSanad=@ReceptionID", myconnection);
                    mycommand.CommandType = System.Data.CommandType.Text;
                    mycommand.Parameters.AddWithValue("@ReceptionID", ReceptionID);
                    myconnection.Open();
                    using (SqlDataReader dr = mycommand.ExecuteReader())
                    {
                        while (dr.Read())
                            ret.Add(LoadData(dr));
                        dr.Close();
                        myconnection.Close();
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Runs outside any transaction on its own connection, so the delete is committed
        /// immediately.
        /// </summary>
        public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> DeleteByDepID(short DepID)
        {
            using var monitor = new JaegerMonitor(nameof(DeleteByDepID), timeout: 60000);
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new SqlCommand(@"delete from Web_ReceptionNaghd where DepID=@DepID", cn) { CommandType = System.Data.CommandType.Text };
                    cmd.Parameters.AddWithValue("@DepID", DepID);
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
