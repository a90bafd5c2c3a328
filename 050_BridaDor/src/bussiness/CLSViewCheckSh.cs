/*
 * Reads and saves check records between WebViewCheckSh objects and SQL Server. The public
 * SaveAsync opens one connection and passes it to a private per-item SaveAsync, which runs a
 * stored procedure and retries on failure. Every read path opens its own connection and sends each
 * row through LoadData. The read paths include a top-N text query, a per-department procedure and
 * a department/hash/partition procedure, and GetPartitions lists the partition numbers for a
 * department and hash. A lazily created shared instance is exposed, and the interface's async
 * members wrap the synchronous reads in already completed tasks.
 */
using PacketParser.Entities;
using Server.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data.SqlClient;
using PacketParser;
using System.Threading;
using WebHesabDAL;
using PacketParser.EventArgs;

namespace BridaDor.bussiness
{
    public class CLSViewCheckSh : IDalViewCheckSh
    {
        public CLSViewCheckSh()
        {
        }
        /// <summary>
        /// Maps the reader's current row to a new object, so the reader must already be on a row
        /// after Read returned true. Each column is copied only when it is not DBNull, and a null
        /// column leaves that property at its default. A column whose stored type does not match
        /// its cast throws InvalidCastException, which is logged and rethrown. On success this
        /// returns a new object and never null.
        /// </summary>
        private static WebViewCheckSh LoadData(SqlDataReader dr)
        {
            try
            {
                WebViewCheckSh Newview_CheckSh = new WebViewCheckSh();
                if (dr["Guid"] != DBNull.Value)
                    Newview_CheckSh.Guid = (System.Guid)dr["Guid"];
                if (dr["Modified"] != DBNull.Value)
                    Newview_CheckSh.Modified = (DateTime)dr["Modified"];
                if (dr["Number"] != DBNull.Value)
                    Newview_CheckSh.Number = dr["Number"].ToString();
                if (dr["Price"] != DBNull.Value)
                    Newview_CheckSh.Price = Utilities.ParseToDecimal(dr["Price"].ToString(), (decimal)0.0000001);
                if (dr["Status"] != DBNull.Value)
                    Newview_CheckSh.Status = (ENCheckSHStatus)dr["Status"];
                if (dr["DateSarresid"] != DBNull.Value)
                    Newview_CheckSh.DateSarresid = dr["DateSarresid"].ToString();
                if (dr["BankName"] != DBNull.Value)
                    Newview_CheckSh.BankName = dr["BankName"].ToString();
                if (dr["ST"] != DBNull.Value)
                    Newview_CheckSh.ST = dr["ST"].ToString();
                if (dr["CustomerFullName"] != DBNull.Value)
                    Newview_CheckSh.CustomerFullName = dr["CustomerFullName"].ToString();
                if (dr["PardakhtDate"] != DBNull.Value)
                    Newview_CheckSh.PardakhtDate = dr["PardakhtDate"].ToString();
                if (dr["IDSanad"] != DBNull.Value)
                    Newview_CheckSh.IDSanad = (int)dr["IDSanad"];
                if (dr["GuidSanad"] != DBNull.Value)
                    Newview_CheckSh.GuidSanad = (Guid)dr["GuidSanad"];
                if (dr["Aval2re"] != DBNull.Value)
                    Newview_CheckSh.Aval2re = (bool)dr["Aval2re"];
                if (dr["DateSarresidM"] != DBNull.Value)
                    Newview_CheckSh.DateSarresidM = (DateTime)dr["DateSarresidM"];
                if (dr["PardakhtDesc"] != DBNull.Value)
                    Newview_CheckSh.PardakhtDesc = dr["PardakhtDesc"].ToString();
                if (dr["ResetTime"] != DBNull.Value)
                    Newview_CheckSh.ResetTime = (DateTime)dr["ResetTime"];
                return Newview_CheckSh;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // A bare throw keeps the original stack trace, so callers still see the failing
                // cast or missing column.
                throw;
            }
        }
        /// <summary>
        /// Runs sp_Web_ViewCheckSh_Save on a connection the caller has already opened and does not
        /// open or close it. On any exception it waits one second and calls itself with tryCount
        /// minus one. Starting from 10, that gives up to 11 attempts (tryCount 10 down to 0) and
        /// about 10 seconds of waiting. Only after the attempt at 0 fails does it log and return a
        /// response with SaveResultStatus false, so a failed save is reported in the result and not
        /// thrown.
        /// </summary>
        private static async Task<SaveResponse> SaveAsync(WebViewCheckSh item, SqlConnection cn, Int16 DepId, ENSource source, int tryCount = 10)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("Save_itemCn"))
                try
                {
                    var e = new SaveResponse();
                    {
                        try
                        {
                            SqlCommand cmd = new SqlCommand("[sp_Web_ViewCheckSh_Save]", cn);
                            {
                                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                                cmd.Parameters.AddWithValue("@Guid", item.Guid);
                                // Null strings are sent as empty strings because AddWithValue with
                                // a plain null leaves the parameter without a value, and the
                                // procedure call would then fail.
                                cmd.Parameters.AddWithValue("@Number", item.Number ?? "");
                                cmd.Parameters.AddWithValue("@Price", item.Price);
                                cmd.Parameters.AddWithValue("@Status", item.Status);
                                cmd.Parameters.AddWithValue("@DateSarresid", item.DateSarresid ?? "");
                                cmd.Parameters.AddWithValue("@BankName", item.BankName ?? "");
                                cmd.Parameters.AddWithValue("@ST", item.ST ?? "");
                                cmd.Parameters.AddWithValue("@CustomerFullName", item.CustomerFullName ?? "");
                                cmd.Parameters.AddWithValue("@PardakhtDate", item.PardakhtDate ?? "");
                                cmd.Parameters.AddWithValue("@IDSanad", item.IDSanad);
                                cmd.Parameters.AddWithValue("@GuidSanad", item.GuidSanad);
                                cmd.Parameters.AddWithValue("@Aval2re", item.Aval2re);
                                // Dates earlier than 200 years before now are raised to that
                                // point. For example, an unset DateSarresidM equal to
                                // DateTime.MinValue (year 1) is sent as the current moment minus
                                // 200 years, which keeps it inside SQL Server's datetime range,
                                // since that range starts in 1753.
                                cmd.Parameters.AddWithValue("@DateSarresidM", item.DateSarresidM < DateTime.Now.AddYears(-200) ? DateTime.Now.AddYears(-200) : item.DateSarresidM);
                                cmd.Parameters.AddWithValue("@PardakhtDesc", item.PardakhtDesc ?? "");
                                // ResetTime gets the same 200-year floor as DateSarresidM.
                                cmd.Parameters.AddWithValue("@ResetTime", item.ResetTime < DateTime.Now.AddYears(-200) ? DateTime.Now.AddYears(-200) : item.ResetTime);
                                cmd.Parameters.AddWithValue("@DepId", DepId);
                                cmd.ExecuteNonQuery();
                                // The host reference is ClsConnection.HostPrefix followed directly
                                // by the Guid's string form. ReferencedId is always 0 on this
                                // path.
                                e.HostRefrenced = ClsConnection.HostPrefix+item.Guid.ToString();
                                e.ReferencedId = 0;
                                e.Guid = item.Guid;
                                e.Date = DateTime.Now;
                                e.SaveResultStatus = true;
                                return e;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Recursion counts tryCount down to 0, so the depth is bounded by the
                            // starting value. Each retry reuses the same connection object.
                            if (tryCount > 0)
                            {
                                await Task.Delay(1000);
                                return await SaveAsync(item, cn, DepId, source, tryCount - 1);
                            }
                            // The log receives item.ToString(false) so the failing record can be
                            // identified after the retries run out.
                            WebErrorLog.ErrorLogInstance.StartLog(ex, item.ToString(false), "SaveSingle!");
                            e.Guid = item.Guid;
                            e.Date = DateTime.Now;
                            e.Message = ex.Message;
                            e.SaveResultStatus = false;
                            e.Shortmessage = ex.Message;
                            return e;
                        }
                    }
                }
                finally
                {
                }
        }
        /// <summary>
        /// Saves items one after another in list order over a single shared connection. The result
        /// holds one response per non-null item in the same order, so when nulls are present,
        /// result positions no longer line up with input positions. No transaction wraps the loop,
        /// so items saved before a cancellation or exception stay saved. Per-item database failures
        /// come back as unsuccessful responses. Exceptions reach the caller only from outside the
        /// per-item save, such as opening the connection.
        /// </summary>
        public async Task<List<SaveResponse>> SaveAsync(Int16 DepId, List<WebViewCheckSh> lst, PacketParser.Entities.ENSource Source, CancellationToken token)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("SaveAsync"))
                try
                {
                    var ret = new List<SaveResponse>();
                    {
                        try
                        {
                            using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                            {
                                cn.Open();
                                foreach (var item in lst)
                                {
                                    // Null entries are skipped without adding a response.
                                    if (item == null)
                                    {
                                        continue;
                                    }

                                    // Cancellation is checked before each item, not during an
                                    // item's retries. An item already in its one-second delays
                                    // finishes before the token is seen again.
                                    token.ThrowIfCancellationRequested();
                                    ret.Add(await SaveAsync(item, cn, DepId, Source,10));
                                }

                                cn.Close();
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(ex, "Save List");
                            throw;
                        }
                    }
                    return ret;
                }
                finally
                {
                }
        }
        /// <summary>
        /// Builds a text query for at most top rows of the department. Unlike the stored-procedure
        /// reads, any failure here is logged and rethrown instead of turned into null.
        /// </summary>
        public List<WebViewCheckSh> GetAll(int top, int DepartmentID, bool JustActive, CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("GetAll"))
                try
                {
                    var list = new List<WebViewCheckSh>();
                    {
                        try
                        {
                            using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                            {
                                var cmd = new SqlCommand(@"", cn);
                                cmd.CommandType = System.Data.CommandType.Text;

                                cmd.Parameters.AddWithValue("@DepID", DepartmentID);
                                // top is an int, so concatenation adds only digits. For example,
                                // top = 50 produces "select top 50 * from [Web_ViewCheckSh] where
                                // DepID=@DepID ", while DepID stays a parameter.
                                cmd.CommandText = @"select top " + top + " * from [Web_ViewCheckSh]";
                                cmd.CommandText += " where DepID=@DepID ";

                                cn.Open();
                                using (SqlDataReader dr = cmd.ExecuteReader())
                                {
                                    while (dr.Read())
                                    {
                                        // Cancellation is checked once per row and returns null,
                                        // not the rows read so far, so callers must handle a null
                                        // list.
                                        if (cancellationToken.IsCancellationRequested)
                                        {
                                            cn.Close();
                                            return null;
                                        }
                                        list.Add(LoadData(dr));
                                    }
                                    dr.Close();
                                    cn.Close();
                                }
                            }
                            // Rows whose Guid is Guid.Empty, such as those whose Guid column was
                            // DBNull, are dropped after reading. The result can therefore hold
                            // fewer than top entries.
                            return list.Where(e => e.Guid != Guid.Empty).ToList();


                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(ex, "GetAll(int top, int DepartmentID, bool JustActive, CancellationToken cancellationToken)");
                            throw;
                        }
                    }
                }
                finally
                {
                }
        }
        /// <summary>
        /// Returns the single shared instance held by the nested class. The public constructor
        /// still allows other instances to be created.
        /// </summary>
        public static CLSViewCheckSh ViewCheckShInstance
        {
            get
            {
                return NestedViewCheckSh.ViewCheckShInstance;
            }
        }
        /// <summary>
        /// The static field is initialised the first time NestedViewCheckSh is touched. The empty
        /// static constructor stops the runtime from initialising it earlier (beforefieldinit), so
        /// the shared instance is created only on first access to ViewCheckShInstance.
        /// </summary>
        class NestedViewCheckSh
        {
            static NestedViewCheckSh() { }
            internal static readonly CLSViewCheckSh ViewCheckShInstance = new CLSViewCheckSh();
        }
        /// <summary>
        /// Reads a department's rows through sp_Web_ViewCheckSh_SelectByDepartment. Cancellation is
        /// checked only once, before the command runs, and not while rows are read.
        /// </summary>
        public List<WebViewCheckSh> GetAll(short DepId, CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("GetAll(int DepId, CancellationToken cancellationToken = new CancellationToken())"))
            try
            {
                var ret = new List<WebViewCheckSh>();
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new SqlCommand("[sp_Web_ViewCheckSh_SelectByDepartment]", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                    if (cancellationToken.IsCancellationRequested)
                        return null;

                    cmd.Parameters.AddWithValue("@DepId", DepId);
                    cn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            var item = LoadData(dr);
                            if (item != null)
                                ret.Add(item);
                        }
                        dr.Close();
                        cmd.Connection.Close();

                        return ret;
                    }
                }
            }
            catch (System.Data.OperationAbortedException)
            {
                // OperationAbortedException is passed on unlogged. Every other exception is logged
                // and turns into a null result.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "GetAll(short DepId, CancellationToken cancellationToken)");
                return null;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Reads one partition's rows for a department and hash through
        /// sp_WebViewCheckSh_SelectByPartition. The variable i records the last step reached and is
        /// written into the error log message. For example, a failure inside cn.Open() is logged as
        /// "Line:8", and a failure while mapping a row is logged as "Line:11".
        /// </summary>
        public List<WebViewCheckSh> GetAll(short DepId, long HashId, Int16 Partition, CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("GetAll(short DepId, int HashId, int partitionId, CancellationToken cancellationToken = new CancellationToken())"))
            {
                var i = 0;

                try
                {
                    i = 1;
                    var ret = new List<WebViewCheckSh>();
                    i = 2;
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        i = 3;
                        using (var cmd = new SqlCommand("[sp_WebViewCheckSh_SelectByPartition]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                        {
                            i = 4;
                            // Cancellation is tested once before the command executes, and it
                            // returns null rather than throwing.
                            if (cancellationToken.IsCancellationRequested)
                                return null;
                            i = 5;
                            cmd.Parameters.AddWithValue("@hashId", HashId);
                            i = 6;
                            cmd.Parameters.AddWithValue("@DepId", DepId);
                            i = 7;
                            cmd.Parameters.AddWithValue("@PartitionId", Partition);
                            i = 8;
                            cn.Open();
                            i = 9;
                            using (var dr = cmd.ExecuteReader())
                            {
                                i = 10;
                                while (dr.Read())
                                {
                                    i = 11;
                                    var item = LoadData(dr);
                                    i = 12;
                                    if (item != null)
                                    {
                                        i = 13;
                                        ret.Add(item);
                                        i = 14; ;
                                    }
                                    i = 15;
                                }
                                i = 16;
                                dr.Close();
                                cmd.Connection.Close();
                                i = 17;
                            }
                            i = 18;
                            return ret;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Line:{0}//GetAll(short DepId, int HashId, short Partition, CancellationToken cancellationToken)//depId:{1}", i, DepId));
                    // Errors other than cancellation give null, not an empty list, so a null
                    // result means the read failed.
                    return null;
                }
                finally
                {
                }

            }

        }
        /// <summary>
        /// Lists the partition numbers stored for a department and hash, reading only the first
        /// column of each row. DBNull values are skipped, and each remaining value is converted
        /// through its string form by ParseToShort with argument 0.
        /// </summary>
        public List<Int16> GetPartitions(Int16 DepId, long hashId, CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
                try
                {
                    List<Int16> ret = new List<Int16>();
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("[sp_WebViewCheckSh_SelectPartitions]", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@hashId", hashId);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Cancellation is checked per row and throws. That exception is
                                // rethrown below, while any other error is logged and gives null.
                                cancellationToken.ThrowIfCancellationRequested();
                                if (dr[0] != DBNull.Value)
                                    ret.Add(dr[0].ToString().ParseToShort(0));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return ret;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
                finally
                {
                }
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<List<WebViewCheckSh>> global::Server.Core.IDalViewCheckSh.GetAllAsync(short DepId, CancellationToken cancellationToken) => Task.FromResult<List<WebViewCheckSh>>(GetAll(DepId, cancellationToken));
        /// <summary>
        /// The synchronous read runs on the calling thread before the task is created, so the
        /// returned task is already complete. A null from a failed read becomes the task's result
        /// rather than a faulted task.
        /// </summary>
        Task<List<WebViewCheckSh>> global::Server.Core.IDalViewCheckSh.GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken) => Task.FromResult<List<WebViewCheckSh>>(GetAll(DepId, HashId, Partition, cancellationToken));
        /// <summary>
        /// Like the other wrappers, this completes synchronously, and a null from GetPartitions
        /// arrives as the task's result.
        /// </summary>
        Task<List<short>> global::Server.Core.IDalViewCheckSh.GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken) => Task.FromResult<List<short>>(GetPartitions(DepId, hashId, cancellationToken));
    }
}
