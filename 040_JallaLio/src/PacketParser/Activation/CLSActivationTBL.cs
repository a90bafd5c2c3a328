/*
 * Stores and reads activation records in ActivationTbl through stored procedures and one inline
 * count query. Writes go through the private SaveAsync, which opens a connection, calls Save to
 * run the insert procedure and reports success as a bool. The public overloads send a record to
 * the remote connection when one is configured, and always to the local one. Reads open the local
 * connection, stream the rows and map each one through LoadData. The async methods run inside a
 * JaegerMonitor and log failures with Serilog. They turn failures into a false, zero, null, blank
 * or error-carrying result instead of throwing.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace PacketParser.Activation
{
    public class ClsActivationTBL
    {
        /// <summary>
        /// The remote write is started in the background and not awaited, so the returned task and
        /// its bool describe only the local write; a remote failure shows up only in the log
        /// written by the private overload.
        /// </summary>
        public static Task<bool> SaveAsync(string sender, ActivationTBL activationTbl)
        {
            if (!string.IsNullOrEmpty(ConnectionString.RemoteConnection))
                Task.Run(() => SaveAsync(sender, activationTbl, ConnectionString.RemoteConnection));
            return SaveAsync(sender, activationTbl, ConnectionString.LocalConnection);
        }
        public static async Task SaveAsync(string sender, List<ActivationTBL> tbls)
        {
            using var monitor = new JaegerMonitor();
            try
            {

                using var cn = new SqlConnection(ConnectionString.LocalConnection);
                var tsf = new System.Threading.CancellationTokenSource(60000);
                await cn.OpenAsync(tsf.Token);

                foreach (var activationTbl in tbls)
                    Task.Run(() => SaveAsync(sender, activationTbl));
                cn.Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Opens a connection with the given connection string, inserts one record and returns
        /// true. Any failure in opening or inserting is logged with the sender and the record as
        /// JSON, and false is returned.
        /// </summary>
        private static async Task<bool> SaveAsync(string sender, ActivationTBL activationTbl, string ConnectionString)
        {
            using var monitor = new JaegerMonitor();
            try
            {

                using var cn = new SqlConnection(ConnectionString);
                // The 60000 ms token only bounds opening the connection; it is not passed to the
                // command.
                var tsf = new System.Threading.CancellationTokenSource(60000);
                await cn.OpenAsync(tsf.Token);
                Save(activationTbl, cn);
                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "save on connection failed\r\nSender:" + sender + "\r\ndata:" + activationTbl.ToStringJson()
                    );
                return false;
            }
        }
        /// <summary>
        /// Runs the insert procedure on a connection that is already open. Exceptions are not
        /// caught here, so the calling SaveAsync logs them. A null InputMsg, OutputMsg or Number is
        /// sent as an empty string; the other fields are passed as they are.
        /// </summary>
        private static void Save(ActivationTBL activationTbl, SqlConnection cn)
        {
            using var cmd = new SqlCommand("[sp_ActivationTbl_Insert]", cn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@InputMsg", activationTbl.InputMsg ?? "");
            cmd.Parameters.AddWithValue("@OutputMsg", activationTbl.OutputMsg ?? "");
            cmd.Parameters.AddWithValue("@Number", activationTbl.Number ?? "");
            cmd.Parameters.AddWithValue("@DateM", activationTbl.DateM);
            cmd.Parameters.AddWithValue("@DateSH", activationTbl.DateSH);
            cmd.Parameters.AddWithValue("ExpiredDateSH", activationTbl.ExpiredDateSH);
            cmd.Parameters.AddWithValue("@LKSerial", activationTbl.LKSerial);
            cmd.Parameters.AddWithValue("@SoftSerial", activationTbl.SoftSerial);
            cmd.Parameters.AddWithValue("@ExpiredDateM", activationTbl.ExpiredDateM);
            cmd.Parameters.AddWithValue("@RefrencedID", activationTbl.RefrencedID);
            cmd.Parameters.AddWithValue("@ST", activationTbl.ST);
            cmd.ExecuteNonQuery();
        }


        /// <summary>
        /// Returns every row the select-all procedure yields, mapped through LoadData. On failure
        /// it logs and returns null rather than an empty list, so callers must check for null.
        /// </summary>
        public static async Task<List<ActivationTBL>> SelectAllAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var list = new List<ActivationTBL>();
                using var cn = new SqlConnection(ConnectionString.LocalConnection);
                using var cmd = new SqlCommand("[sp_ActivationTbl_SelectAll]", cn);
                var tsf = new System.Threading.CancellationTokenSource(60000);
                await cn.OpenAsync(tsf.Token);
                using var dr = await cmd.ExecuteReaderAsync();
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
                Serilog.Log.Error(ex, "");
                return null;
            }
        }
        /// <summary>
        /// Looks up one record by ID. If no row comes back, or anything fails, a
        /// default-constructed ActivationTBL is returned, so a missing row and an error look the
        /// same to the caller.
        /// </summary>
        public static async Task<ActivationTBL> LoadDataAsync(int Id)
        {
            using var monitor = new JaegerMonitor();
            var activationTbl = new ActivationTBL();
            try
            {
                using var cn = new SqlConnection(ConnectionString.LocalConnection);
                using var cmd = new SqlCommand("[sp_ActivationTbl_SelectRow]", cn);
                cmd.Parameters.AddWithValue("@ID", Id);

                cmd.CommandType = CommandType.StoredProcedure;
                var tsf = new System.Threading.CancellationTokenSource(60000);
                await cn.OpenAsync(tsf.Token);
                using var dr = await cmd.ExecuteReaderAsync();
                if (await dr.ReadAsync())
                {
                    activationTbl = LoadData(dr);
                }
                dr.Close();
                cn.Close();
                return activationTbl;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return new ActivationTBL();
            }
        }
        /// <summary>
        /// Maps the current row by column name with direct casts, so ID must be int, RefrencedID
        /// bigint, st smallint, and both date columns non-null datetimes. LKSerial instead goes
        /// through Utilities.ParseToLong on its text, with 0 passed as the second argument. A NULL
        /// or differently typed value throws, is logged, and a blank ActivationTBL is returned,
        /// which the list readers still add.
        /// </summary>
        private static ActivationTBL LoadData(SqlDataReader dr)
        {
            try
            {
                return new ActivationTBL()
                {
                    ID = (int)dr["ID"],
                    InputMsg = dr["InputMsg"].ToString(),
                    OutputMsg = dr["OutputMsg"].ToString(),
                    Number = dr["Number"].ToString(),
                    DateM = (DateTime)dr["DateM"],
                    DateSH = dr["DateSh"].ToString(),
                    ExpiredDateM = (DateTime)dr["ExpiredDateM"],
                    ExpiredDateSH = dr["ExpiredDateSH"].ToString(),
                    LKSerial = Utilities.ParseToLong(dr["LKSerial"].ToString(), 0),
                    SoftSerial = dr["SoftSerial"].ToString(),
                    RefrencedID = (long)dr["RefrencedID"],
                    ST = (short)dr["st"]
                };
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return new ActivationTBL();
            }
        }
        /// <summary>
        /// Synchronous wrapper that blocks until GetAll_NotSentAsync completes.
        /// </summary>
        public static List<ActivationTBL> GetAll_NotSent()
        {
            return GetAll_NotSentAsync().Result;
        }
        public static async Task<List<ActivationTBL>> GetAll_NotSentAsync()
        {
            using var monitor = new JaegerMonitor();
            // The list is created before the try so that, on failure, the rows already read are
            // returned; if reading fails after three rows, the caller gets those three.
            var list = new List<ActivationTBL>();
            try
            {
                using var cn = new SqlConnection(ConnectionString.LocalConnection);
                using var cmd = new SqlCommand("sp_ActivationTbl_SelectAll_Unsents", cn);

                cmd.CommandType = CommandType.StoredProcedure;
                var tsf = new System.Threading.CancellationTokenSource(60000);
                await cn.OpenAsync(tsf.Token);
                using var dr = await cmd.ExecuteReaderAsync();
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
                Serilog.Log.Error(ex, "");
                return list;
            }
        }
        /// <summary>
        /// Counts rows whose Number and DateSH both equal the arguments, so two matching rows give
        /// 2. The scalar is turned into text and parsed as int. On any failure the method logs and
        /// returns 0, which looks the same as finding no rows.
        /// </summary>
        public static async Task<int> CountRecordAsync(string Number, string DateSh)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                using var cn = new SqlConnection(ConnectionString.LocalConnection);
                using var cmd = new SqlCommand("select Count(ID) from ActivationTbl where Number=@Number and DateSH=@DateSH", cn);
                cmd.Parameters.AddWithValue("@Number", Number);
                cmd.Parameters.AddWithValue("@DateSH", DateSh);
                cmd.CommandType = CommandType.Text;
                var tsf = new System.Threading.CancellationTokenSource(60000);
                await cn.OpenAsync(tsf.Token);
                var x = int.Parse(cmd.ExecuteScalar().ToString());
                cn.Close();
                return x;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return 0;
            }
        }
        /// <summary>
        /// Synchronous wrapper that blocks until SaveDeliveryAsync completes.
        /// </summary>
        public static ReturnedSaveFuncInfo SaveDelivery(List<int> ids)
        {
            return SaveDeliveryAsync(ids).Result;
        }
        /// <summary>
        /// Marks each listed ID as delivered by running the delivery procedure once per ID on one
        /// connection. There is no transaction: if the call for the third ID fails, the first two
        /// stay marked, the rest are skipped, and the exception is stored in the returned
        /// ReturnedSaveFuncInfo. An empty list makes no calls.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveDeliveryAsync(List<int> ids)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                using var cn = new SqlConnection(ConnectionString.LocalConnection);
                using var cmd = new SqlCommand("sp_ActivationTbl_Delived", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                var tsf = new System.Threading.CancellationTokenSource(60000);
                await cn.OpenAsync(tsf.Token);
                foreach (var ID in ids)
                {
                    // The command object is reused, so its parameters are cleared before the
                    // current ID is added; otherwise parameters would pile up across iterations.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("ID", ID);
                    cmd.ExecuteNonQuery();
                }
                cn.Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
