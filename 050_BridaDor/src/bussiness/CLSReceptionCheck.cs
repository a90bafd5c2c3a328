/*
 * Reads and writes the cheque rows of a reception voucher in the Web_Receptioncheck table. GetAll
 * opens its own connection, selects the rows whose IDSanad matches and builds a WebReceptionCheck
 * from each row through LoadData. Save runs an insert procedure on the caller's transaction, so
 * the insert is committed or rolled back with that transaction. DeleteByDepID removes the rows of
 * one department on a separate connection. Each method is timed by a JaegerMonitor and logs
 * exceptions; the reads rethrow them, while the writes return them inside a ReturnedSaveFuncInfo.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class CLSReceptionCheck
    {
        /// <summary>
        /// Maps the reader's current row, so the caller must already have called Read. The text
        /// columns go through ToString and do not throw on NULL, but Personal and Date are direct
        /// casts, so a NULL in either one throws InvalidCastException, which is logged and
        /// rethrown.
        /// </summary>
        public static WebReceptionCheck LoadData(SqlDataReader dr)
        {
            using var monitor = new JaegerMonitor(nameof(LoadData), timeout: 60000);
            try
            {
                var ReceptionCheck = new WebReceptionCheck();
                ReceptionCheck.Number = dr["Number"].ToString();
                ReceptionCheck.BankName = dr["BankName"].ToString();
                // Price is converted to text, parsed as a double, and that double's text is parsed
                // as a decimal, all under the current culture; for example, a stored 1500.50 is
                // read back as 1500.5.
                ReceptionCheck.Price = decimal.Parse(double.Parse(dr["Price"].ToString()).ToString());
                ReceptionCheck.Personal = (bool)dr["Personal"];
                ReceptionCheck.Date = (DateTime)dr["Date"];
                ReceptionCheck.HesabNum = dr["HesabNum"].ToString();
                ReceptionCheck.PoshtNomreh = Utilities.ParseToLong(dr["PoshtNomreh"].ToString());
                ReceptionCheck.Description = dr["DESCRIPTION"].ToString();
                return ReceptionCheck;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }


        /// <summary>
        /// Inserts one cheque under voucher IdSanad for department DepId. Errors are logged and
        /// added to the returned info instead of being thrown, so the caller has to check that info
        /// before it commits tr.
        /// </summary>
        public static BusinessLayer.ReturnedSaveFuncInfo Save(SqlTransaction tr, short DepId, int IdSanad, WebReceptionCheck item)
        {
            using var monitor = new JaegerMonitor(nameof(Save), timeout: 60000);
            var ret = new BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                SqlCommand cmd = new SqlCommand("sp_Web_Receptioncheck_Insert", tr.Connection, tr);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDSanad", IdSanad);
                // Null strings are sent as "" so that every parameter carries a value.
                cmd.Parameters.AddWithValue("@Number", item.Number??"");
                cmd.Parameters.AddWithValue("@BankName", item.BankName??"");
                cmd.Parameters.AddWithValue("@Price", item.Price);
                cmd.Parameters.AddWithValue("@Personal", item.Personal);
                cmd.Parameters.AddWithValue("@Date", item.Date);
                cmd.Parameters.AddWithValue("@HesabNum", item.HesabNum ?? "");
                // PoshtNomreh is sent as the text form of the number.
                cmd.Parameters.AddWithValue("@PoshtNomreh", item.PoshtNomreh.ToString());
                cmd.Parameters.AddWithValue("@DESCRIPTION", item.Description?? "");
                cmd.Parameters.AddWithValue("@DepID", DepId);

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
        /// Returns an empty list when no row has this IDSanad. Any failure, including a bad row in
        /// LoadData, is logged and rethrown, so the caller never receives a partial list.
        /// </summary>
        public static List<WebReceptionCheck> GetAll(int ReceptionID)
        {
            using var monitor = new JaegerMonitor(nameof(GetAll), timeout: 60000);
            try
            {
                List<WebReceptionCheck> ret = new List<WebReceptionCheck>();
                using (var myconnection = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand mycommand = new SqlCommand(@"select * from [Web_Receptioncheck] where IDSanad=@IDSanad", myconnection);
                    mycommand.CommandType = System.Data.CommandType.Text;
                    mycommand.Parameters.AddWithValue("@IDSanad", ReceptionID);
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
        /// <summary>
        /// Runs on its own connection with no transaction, so the delete takes effect at once and
        /// cannot be rolled back with a Save transaction.
        /// </summary>
        public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> DeleteByDepID(short DepID)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(nameof(DeleteByDepID), timeout: 60000);
            try
            {
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new SqlCommand(@"delete from Web_Receptioncheck where DepID=@DepID", cn);
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Parameters.AddWithValue("DepId", DepID);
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
