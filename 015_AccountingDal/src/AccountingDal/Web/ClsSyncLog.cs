/*
 * Writes and reads sync log rows through stored procedures, scoped by a hash id. Save runs on a
 * connection the caller supplies and manages, while GetAll opens its own connection from the
 * context guid and turns each row into a SyncLog through LoadData. Failures are logged instead of
 * thrown: Save returns quietly, GetAll returns null, and LoadData returns null for a row it cannot
 * map.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Synchronization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace AccountingDal.Web
{
    public class ClsSyncLog
    {
        /// <summary>
        /// Does not open or close cn, so the caller must pass an already open connection and keep
        /// ownership of it. SyncInfo is stored as its string form and SyncStatus as a short, which
        /// LoadData turns back into objects. A failed insert is only logged, so the caller cannot
        /// tell it apart from success.
        /// </summary>
        public static void Save(SyncLog item,int HashId, SqlConnection cn)
        {
            using var monitor = new JaegerMonitor(nameof(Save));
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "sp_SyncLog_Insert";
                cmd.Connection = cn;
                cmd.Parameters.AddWithValue("HashId", HashId);
                cmd.Parameters.AddWithValue("date", item.Date);
                cmd.Parameters.AddWithValue("SyncInfo", item.SyncInfo.ToString());
                cmd.Parameters.AddWithValue("SyncSt", (short)item.SyncStatus);
                cmd.Parameters.AddWithValue("Ip", item.Ip);
                cmd.ExecuteNonQuery(); return;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e); return;
            }
        }
        /// <summary>
        /// Returns an empty list when the hash id has no rows and null on any failure, so callers
        /// must check for null before iterating.
        /// </summary>
        public static List<SyncLog> GetAll(string contextGuid, int HashId)
        {
            using var monitor = new JaegerMonitor(nameof(GetAll));
            try
            {
                using SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                List<SyncLog> lstBank = new List<SyncLog>();
                SqlCommand cmd = new SqlCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "sp_SyncLog_SelectRows";
                cmd.Connection = cn;
                cmd.Parameters.AddWithValue("@HashId", HashId);
                cn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {

                    while (dr.Read())
                    {

                        // LoadData returns null for a row it cannot map, and that null goes into
                        // the list unchanged.
                        lstBank.Add(LoadData(dr));
                    }
                    dr.Close();
                    cn.Close();
                    return lstBank;
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e); return null;
            }

        }
        /// <summary>
        /// Fills only Date, SyncInfo and SyncStatus. SyncSt is unboxed as a short before the enum
        /// cast, so a DBNull or a value of another type throws, which is logged and gives null.
        /// </summary>
        static SyncLog LoadData(SqlDataReader dr)
        {
            using var monitor = new JaegerMonitor(nameof(LoadData));
            try
            {

                return new SyncLog()
                {
                    Date = (DateTime)dr["Date"],
                    SyncInfo = SyncInformation.FromString(dr["SyncInfo"].ToString()),
                    SyncStatus = (SyncStatus)((short)dr["SyncSt"])
                };
            }
            catch (Exception x)
            {
                WebErrorLog.ErrorLogInstance.StartLog(x);
                return null;
            }
        }
    }
}
