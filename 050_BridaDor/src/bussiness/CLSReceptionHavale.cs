/*
 * Reads and writes the bank transfer rows of a reception voucher in the web_ReceptionHavale table.
 * getall selects the rows by IDSanad on a new connection and maps each row through LoadData. Save
 * runs an insert procedure on the caller's transaction, and before that it fills in a missing bank
 * id from the account tree. DeleteAsync removes every row of one department on its own connection.
 * Each method is timed by a JaegerMonitor; the reads log and rethrow exceptions, while the writes
 * log them and return them inside a ReturnedSaveFuncInfo.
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
    [Serializable()]
    public class CLSReceptionHavale
    {
        /// <summary>
        /// Maps the reader's current row. IDBank and Date are direct casts, so a NULL in either one
        /// throws, and the exception is logged and rethrown.
        /// </summary>
        public static WebReceptionHavale LoadData(SqlDataReader dr)
        {
            using var monitor = new JaegerMonitor(nameof(LoadData), timeout: 60000);
            try
            {
                WebReceptionHavale ReceptionHavale = new WebReceptionHavale();
                object o;

                ReceptionHavale.IdBank = (int)dr["IDBank"];
                ReceptionHavale.Number = dr["Number"].ToString();
                // Price takes the same path through double and back to decimal under the current
                // culture: a stored 250.00 comes back as 250.
                ReceptionHavale.Price = decimal.Parse(double.Parse(dr["Price"].ToString()).ToString());
                ReceptionHavale.Date = (DateTime)dr["Date"];
                o = dr["Description"];
                if (o == null)
                    ReceptionHavale.Description = "";
                else
                    ReceptionHavale.Description = o.ToString();

                return ReceptionHavale;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }


        /// <summary>
        /// Inserts one transfer under voucher IdSanad for department DepId on tr's connection.
        /// Failures are returned in the info object rather than thrown.
        /// </summary>
        public static BusinessLayer.ReturnedSaveFuncInfo Save(SqlTransaction tr, int IdSanad, short DepId, WebReceptionHavale item)
        {
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(nameof(Save), timeout: 60000);
            try
            {
                // When no bank id is given but a TafsilGuid is, the bank id is taken from the HId
                // of the account-tree node found for DepId and that guid. For example, IdBank 0
                // and a node with HId 42 give IdBank 42. If no node is found, IdBank is set to 0
                // and the insert still runs. The caller's item is changed in place.
                if (item.IdBank <= 0 && item.TafsilGuid != Guid.Empty)
                    item.IdBank = ClsHesabtree.HesabTreeInstance.LoadData(DepId, item.TafsilGuid)?.HId ?? 0;

                SqlCommand cmd = new SqlCommand("sp_web_ReceptionHavale_Insert", tr.Connection, tr);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("IDSanad", IdSanad);
                // A null Number or Description is passed as an empty string, so the parameter
                // always has a value.
                cmd.Parameters.AddWithValue("Number", item.Number ?? "");
                cmd.Parameters.AddWithValue("IDBank", item.IdBank);
                cmd.Parameters.AddWithValue("Price", item.Price);
                cmd.Parameters.AddWithValue("Date", item.Date);
                cmd.Parameters.AddWithValue("DESCRIPTION", item.Description ?? "");
                cmd.Parameters.AddWithValue("DepId", DepId);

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
        /// Uses its own connection and no transaction, so rows deleted here are gone even if a
        /// later Save fails.
        /// </summary>
        public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> DeleteAsync(short DepID)
        {
            using var monitor = new JaegerMonitor(nameof(DeleteAsync), timeout: 60000);
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new SqlCommand($"delete from web_ReceptionHavale where DepID=@DepID", cn);
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Parameters.AddWithValue("@DepID", DepID);

                    await cn.OpenAsync();
                    await cmd.ExecuteReaderAsync();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Returns an empty list when nothing matches. Any row that fails in LoadData aborts the
        /// whole read, and the exception is rethrown.
        /// </summary>
        public static List<WebReceptionHavale> getall(int ReceptionID)
        {
            using var monitor = new JaegerMonitor(nameof(getall), timeout: 60000);
            try
            {
                List<WebReceptionHavale> ret = new List<WebReceptionHavale>();
                using (var myconnection = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand mycommand = new SqlCommand(@"select * from [web_ReceptionHavale] where IDSanad=@ReceptionID", myconnection);
                    mycommand.CommandType = System.Data.CommandType.Text;
                    mycommand.Parameters.AddWithValue("@ReceptionID", ReceptionID);
                    myconnection.Open();
                    using (SqlDataReader dr = mycommand.ExecuteReader())
                    {
                        while (dr.Read())
                            ret.Add(LoadData(dr));
                        dr.Close();
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }
    }
}
