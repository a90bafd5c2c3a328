/*
 * Inserts and reads LKTamdid records made of an LK serial, a price, an expiry date and transaction
 * text. The public SaveAsync starts a background write, then awaits the private overload on the
 * local connection, which runs the insert procedure and reports success as a bool. GetAllAsync
 * reads rows from a stored procedure and maps each through LoadData. ChangeSTAsync runs an update
 * procedure once per ID, and the sync GetAll and ChangeST block on these. Failures are logged and
 * returned as false or null, except in ChangeSTAsync, which lets exceptions reach its caller.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace PacketParser.Activation
{
    public class CLSLKTamdid
    {
        /// <summary>
        /// The background write is not awaited and only the local write is, so the returned bool
        /// reflects the local write alone. The line value in the log shows whether a failure came
        /// before or after the background write was started.
        /// </summary>
        public static async Task<bool> SaveAsync(long LKS, decimal Price, DateTime DateExpire, string TranInfo)
        {
            var line = 0;
            try
            {
                if (!string.IsNullOrEmpty(ConnectionString.RemoteConnection))
                    Task.Run(() => SaveAsync(LKS, Price, DateExpire, TranInfo, ConnectionString.RemoteConnection));
                else if(!string.IsNullOrEmpty(ConnectionString.LocalConnection))
                    Task.Run(() => SaveAsync(LKS, Price, DateExpire, TranInfo, ConnectionString.LocalConnection));
                line = 2;
                return await SaveAsync(LKS, Price, DateExpire, TranInfo, ConnectionString.LocalConnection);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "xxxxxxxxxxxx1/Line:" + line);
                return false;
            }
        }
        static async Task<bool> SaveAsync(long LKS, decimal Price, DateTime DateExpire, string TranInfo,string connectionString)
        {
            using var monitor = new JaegerMonitor();
            // line is raised after each step and logged together with every input, so the log
            // shows how far the method got before a failure.
            var line = 0;
            try
            {
                line = 1;
                using var cn = new SqlConnection(connectionString);
                line = 2;
                using var cmd = new SqlCommand("[sp_LKTamdid_Insert]", cn);
                line = 3;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@LKSerial", LKS);
                line = 5;
                cmd.Parameters.AddWithValue("@Price", Price);
                cmd.Parameters.AddWithValue("@TODate", DateExpire);                cmd.Parameters.AddWithValue("@TranInfo", TranInfo);
                line = 10;
                var tsf = new System.Threading.CancellationTokenSource(60000);
                await cn.OpenAsync(tsf.Token);
                cmd.ExecuteNonQuery();
                line = 15;
                cn.Close();
                line = 16;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Line:" + line + "//LKS:" + LKS + "//Price:" + Price + "//DateExpire:" + DateExpire + "//TranInfo:" + TranInfo);
                return false;
            }
        }

        /// <summary>
        /// Blocks until GetAllAsync completes; gives null when the read fails.
        /// </summary>
        public static List<LKTamdid> GetAll()
        {
            return GetAllAsync().Result;
        }
        public static async Task<List<LKTamdid>> GetAllAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                using var cn = new SqlConnection(ConnectionString.LocalConnection);
                using var cmd = new SqlCommand("[sp_LKtamdid_NotSaved]", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                var tsf = new System.Threading.CancellationTokenSource(60000);
                await cn.OpenAsync(tsf.Token);
                using var dr = cmd.ExecuteReader();
                var list = new List<LKTamdid>();
                while (await dr.ReadAsync())
                {
                    list.Add(LoadData(dr));
                }
                dr.Close();
                cn.Close();
                return list;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        /// <summary>
        /// Maps a row with direct casts, so Price must be decimal, SaveOnServer bit, GUID
        /// uniqueidentifier, and DateM, ToDate and lastTransfer non-null datetimes. A failing cast
        /// is logged and a blank LKTamdid is returned, which GetAllAsync still adds to its list.
        /// </summary>
        private static LKTamdid LoadData(SqlDataReader dr)
        {
            try
            {
                return new LKTamdid()
                {
                    ID = (int)dr["ID"],
                    LKSerial = Utilities.ParseToLong(dr["LKSerial"].ToString(), 0),
                    DateM = (DateTime)dr["DateM"],
                    Price = (decimal)dr["Price"],
                    TODate = (DateTime)dr["ToDate"],
                    TranInfo = dr["TranInfo"].ToString(),
                    SaveOnServer = (bool)dr["SaveOnServer"],
                    GUID = (Guid)dr["GUID"],
                    LastTransfer = (DateTime)dr["lastTransfer"]

                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new LKTamdid();
            }
        }
        /// <summary>
        /// Blocks until ChangeSTAsync completes. Because that method has no catch, a failure
        /// reaches this caller wrapped in an AggregateException.
        /// </summary>
        public static bool ChangeST(List<int> ListID)
        {
            return ChangeSTAsync(ListID).Result;
        }
        /// <summary>
        /// Runs the update procedure once per ID on one connection, clearing the reused command's
        /// parameters each time. There is no transaction or catch: a failure on one ID leaves the
        /// earlier updates in place, skips the rest and propagates. Otherwise the result is always
        /// true, also for an empty list.
        /// </summary>
        public static async Task<bool> ChangeSTAsync(List<int> ListID)
        {
            using var cn = new SqlConnection(ConnectionString.LocalConnection);
            using var cmd = new SqlCommand("[sp_LKTamdid_UpDate]", cn);
            cmd.CommandType = CommandType.StoredProcedure;
            var tsf = new System.Threading.CancellationTokenSource(60000);
            await cn.OpenAsync(tsf.Token);
            foreach (var ID in ListID)
            {
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@ID", ID);
                cmd.ExecuteNonQuery();
            }
            cn.Close();
            return true;
        }

    }
}
