/*
 * Reads and writes cheque records for a department through SQL Server stored procedures and one
 * plain query, mapping each result row into a WebViewCheckM with LoadData. Writes go through
 * SaveAsync, which opens one connection for a whole list and saves items one by one under a
 * per-Guid semaphore, retrying failed items. The readers open their own connection per call and
 * differ in how they report cancellation and failure: some return null, some rethrow. The explicit
 * interface members at the end wrap the synchronous readers in completed tasks.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Server.Core;
using WebHesabDAL;
using PacketParser;
using System.Data;
using System.Runtime.CompilerServices;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Holds no instance fields, so the single shared instance can serve concurrent callers; the
    /// only cross-call state is the per-Guid semaphore taken from Locks during saves.
    /// </summary>
    public class CLSViewCheckM : IDalViewCheckM
    {
        #region Constructor

        public CLSViewCheckM()
        {
        }

        #endregion Constructor

        #region Instance

        /// <summary>
        /// Holding the instance in a nested class with an explicit static constructor makes the
        /// runtime create it on first access to ViewCheckMInstance rather than earlier, and the
        /// type initializer runs only once.
        /// </summary>
        private class NestedViewCheckM
        {
            static NestedViewCheckM()
            {
            }

            internal static readonly CLSViewCheckM ViewCheckMInstance = new CLSViewCheckM();
        }

        public static CLSViewCheckM ViewCheckMInstance
        {
            get => NestedViewCheckM.ViewCheckMInstance;
        }

        #endregion Instance

        #region CL_Function

        /// <summary>
        /// Copies each column of the current reader row into a new object, skipping NULL columns so
        /// those properties keep their defaults. A row whose Guid is NULL therefore yields
        /// Guid.Empty, which the top-N GetAll later filters out. It either returns a populated
        /// object or throws.
        /// </summary>
        private static WebViewCheckM LoadData(SqlDataReader dr)
        {
            WebViewCheckM obj = new WebViewCheckM();
            try
            {
                // The direct casts require the column types to match exactly (uniqueidentifier to
                // Guid, datetime to DateTime, int, bit, smallint). A mismatch, or a column name
                // missing from the result set, throws and reaches the catch below.
                if (dr["Guid"] != DBNull.Value) obj.Guid = (Guid)dr["Guid"];
                if (dr["ResetTime"] != DBNull.Value) obj.ResetTime = (DateTime)dr["ResetTime"];

                if (dr["Modified"] != DBNull.Value) obj.Modified = (DateTime)dr["Modified"];
                if (dr["BankName"] != DBNull.Value) obj.BankName = dr["BankName"].ToString();
                // Price and PoshtNomreh go through string parsing helpers instead of a cast, so
                // their columns need not have one exact numeric type.
                if (dr["Price"] != DBNull.Value) obj.Price = Utilities.ParseToDecimal(dr["Price"].ToString(), (decimal).0000001);
                if (dr["STName"] != DBNull.Value) obj.STName = dr["STName"].ToString();
                if (dr["DateSanad"] != DBNull.Value) obj.DateSanad = dr["DateSanad"].ToString();
                if (dr["DateSanadM"] != DBNull.Value) obj.DateSanadM = (DateTime)dr["DateSanadM"];
                if (dr["DateCheck"] != DBNull.Value) obj.DateCheck = dr["DateCheck"].ToString();
                if (dr["DateCheckM"] != DBNull.Value) obj.DateCheckM = (DateTime)dr["DateCheckM"];
                if (dr["DateBargashtORVosol"] != DBNull.Value) obj.DateBargashtORVosol = dr["DateBargashtORVosol"].ToString();
                if (dr["DateBargashtORVosolM"] != DBNull.Value) obj.DateBargashtORVosolM = (DateTime)dr["DateBargashtORVosolM"];
                if (dr["DateToPlace"] != DBNull.Value) obj.DateToPlace = dr["DateToPlace"].ToString();
                if (dr["Place"] != DBNull.Value) obj.Place = dr["Place"].ToString();
                if (dr["Description"] != DBNull.Value) obj.Description = dr["Description"].ToString();
                if (dr["Number"] != DBNull.Value) obj.Number = dr["Number"].ToString();
                if (dr["IDSanad"] != DBNull.Value) obj.IDSanad = (int)dr["IDSanad"];
                if (dr["GuidSanad"] != DBNull.Value) obj.GuidSanad = (Guid)dr["GuidSanad"];
                if (dr["PardakhtGuid"] != DBNull.Value) obj.PardakhtGuid = (Guid)dr["PardakhtGuid"];
                if (dr["Personal"] != DBNull.Value) obj.Personal = (bool)dr["Personal"];
                if (dr["HesabNum"] != DBNull.Value) obj.HesabNum = dr["HesabNum"].ToString();
                if (dr["CustomerFullName"] != DBNull.Value) obj.CustomerFullName = dr["CustomerFullName"].ToString();
                if (dr["Aval2re"] != DBNull.Value) obj.Aval2re = (bool)dr["Aval2re"];
                if (dr["PoshtNomreh"] != DBNull.Value) obj.PoshtNomreh = Utilities.ParseToLong(dr["PoshtNomreh"].ToString());
                if (dr["VisitorGuid"] != DBNull.Value) obj.VisitorGuid = (Guid)dr["VisitorGuid"];
                // Status is unboxed as short before the enum cast, so the column must be smallint.
                // Unboxing an int column as short would throw InvalidCastException.
                if (dr["Status"] != DBNull.Value) obj.Status = (ENUMCheck)((short)dr["Status"]);
            }
            catch (Exception ex)
            {
                // Logs the mapping failure and rethrows, so the calling reader loop stops at the
                // first bad row.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            return obj;
        }

        #endregion CL_Function

        #region Implementation

        #region Save

        /// <summary>
        /// Saves one item on a connection the caller has already opened. A failure on an attempt is
        /// retried while tryCount is above zero. Otherwise the result is a SaveResponse with
        /// SaveResultStatus false carrying the exception message, so a failed item never throws to
        /// the batch loop. The source argument is only passed along to the retry.
        /// </summary>
        private static async Task<SaveResponse> SaveAsync(WebViewCheckM item, SqlConnection cn, short DepId, ENSource source, int tryCount = 10)
        {
            using (var tmp = new JaegerMonitor("Save_itemCn"))
            {
                var ret = new SaveResponse();

                // Semaphores are keyed by the Guid's string form, so two items with the same Guid
                // in one batch, or in parallel batches, wait on the same lock.
                var semaphoreLock = await Locks.LocksInstance.GetSemaphoreAsync(item.Guid.ToString());
                // Saves for the same Guid are serialized through a per-Guid semaphore; different
                // Guids run concurrently. The retry below releases it before it runs, and finally
                // releases it on every other path.
                await semaphoreLock.WaitAsync();
                // Set once the catch block has released the semaphore before retrying, so finally
                // does not release it a second time and push its count above one.
                var released = false;

                try
                {
                    SqlCommand cmd = new SqlCommand("[sp_Web_ViewCheckM_Save]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Guid", item.Guid);
                    cmd.Parameters.AddWithValue("@DepId", DepId);
                    // Any date earlier than 200 years before now, including an unset DateTime
                    // whose default is DateTime.MinValue, is replaced by now minus 200 years. For
                    // example, an item whose ResetTime was never set is sent as the current time
                    // shifted back 200 years. The same rule applies to the three other DateTime
                    // fields below.
                    cmd.Parameters.AddWithValue("@ResetTime", item.ResetTime < DateTime.Now.AddYears(-200) ? DateTime.Now.AddYears(-200) : item.ResetTime);
                    // Null strings are sent as empty strings, because AddWithValue with a null
                    // value leaves the parameter without a value and the stored procedure call
                    // fails.
                    cmd.Parameters.AddWithValue("@BankName", item.BankName ?? "");
                    cmd.Parameters.AddWithValue("@Price", item.Price);
                    cmd.Parameters.AddWithValue("@Status", (short)item.Status);
                    cmd.Parameters.AddWithValue("@STName", item.STName ?? "");
                    cmd.Parameters.AddWithValue("@DateSanad", item.DateSanad ?? "");
                    cmd.Parameters.AddWithValue("@DateSanadM", item.DateSanadM < DateTime.Now.AddYears(-200) ? DateTime.Now.AddYears(-200) : item.DateSanadM);
                    cmd.Parameters.AddWithValue("@DateCheck", item.DateCheck ?? "");
                    cmd.Parameters.AddWithValue("@DateCheckM", item.DateCheckM< DateTime.Now.AddYears(-200) ? DateTime.Now.AddYears(-200) : item.DateCheckM);
                    cmd.Parameters.AddWithValue("@DateBargashtORVosol", item.DateBargashtORVosol ?? "");
                    cmd.Parameters.AddWithValue("@DateBargashtORVosolM", item.DateBargashtORVosolM<DateTime.Now.AddYears(-200)? DateTime.Now.AddYears(-200) : item.DateBargashtORVosolM);
                    cmd.Parameters.AddWithValue("@DateToPlace", item.DateToPlace ?? "");
                    cmd.Parameters.AddWithValue("@Place", item.Place ?? "");
                    cmd.Parameters.AddWithValue("@Description", item.Description ?? "");
                    cmd.Parameters.AddWithValue("@Number", item.Number ?? "");
                    cmd.Parameters.AddWithValue("@IDSanad", item.IDSanad);
                    cmd.Parameters.AddWithValue("@GuidSanad", item.GuidSanad);
                    cmd.Parameters.AddWithValue("@PardakhtGuid", item.PardakhtGuid);
                    cmd.Parameters.AddWithValue("@Personal", item.Personal);
                    cmd.Parameters.AddWithValue("@HesabNum", item.HesabNum ?? "");
                    cmd.Parameters.AddWithValue("@CustomerFullName", item.CustomerFullName ?? "");
                    cmd.Parameters.AddWithValue("@Aval2re", item.Aval2re);
                    // PoshtNomreh is sent as its decimal string, while LoadData reads it back
                    // through ParseToLong.
                    cmd.Parameters.AddWithValue("@PoshtNomreh", item.PoshtNomreh.ToString());
                    cmd.Parameters.AddWithValue("@VisitorGuid", item.VisitorGuid);
                    // The command is built anew on each attempt, and any exception from this call,
                    // whether a timeout or a constraint error, takes the retry path.
                    cmd.ExecuteNonQuery();

                    // A successful save reports the Guid prefixed with ClsConnection.HostPrefix as
                    // its reference and always sets ReferencedId to 0.
                    ret.HostRefrenced = ClsConnection.HostPrefix + item.Guid.ToString();
                    ret.ReferencedId = 0;
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.SaveResultStatus = true;

                    return ret;
                }
                catch (Exception e)
                {
                    // The retry reuses the same connection object. If the connection itself is
                    // broken, every attempt fails the same way until tryCount reaches zero.
                    if (tryCount > 0)
                    {
                        semaphoreLock.Release();
                        released = true;
                        await Task.Delay(1000);
                        // Each failure waits one second and recurses with one fewer try, so the
                        // default of 10 gives up to 11 attempts and about 10 seconds of delay
                        // before giving up. The recursive call takes the same Guid semaphore
                        // again, which this call has released above.
                        return await SaveAsync(item, cn, DepId, source, --tryCount);
                    }
                    else
                    {
                        // Only the final failure is logged, together with the item's string form.
                        // Earlier failed attempts leave no log entry.
                        WebErrorLog.ErrorLogInstance.StartLog(e, item.ToString(false));

                        ret.Guid = item.Guid;
                        ret.Date = DateTime.Now;
                        ret.Message = e.Message;
                        ret.SaveResultStatus = false;
                        ret.Shortmessage = e.Message;

                        return ret;
                    }
                }
                finally
                {
                    // Runs on success and on the final failure, and releases the lock this call
                    // still holds.
                    if (!released) semaphoreLock.Release();
                }
            }
        }

        /// <summary>
        /// Saves the list in order, one item at a time, on a single shared connection. The returned
        /// list has one response per non-null item, so when the input contains nulls its positions
        /// no longer match the input's. Individual save failures appear as failed responses, while
        /// connection or cancellation errors throw.
        /// </summary>
        public async Task<List<SaveResponse>> SaveAsync(short DepId, List<WebViewCheckM> lst, ENSource Source, CancellationToken token)
        {
            using (new JaegerMonitor("SaveAsync"))
            {
                List<SaveResponse> ret = new List<SaveResponse>();

                try
                {
                    // Opening the connection once here means all items, including their retries,
                    // share it. SaveAsync must not run its items concurrently, because a
                    // SqlConnection supports only one active command.
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        cn.Open();

                        foreach (var item in lst)
                        {
                            // Null entries are skipped without a response, before the cancellation
                            // check.
                            if (item == null) continue;
                            // Cancellation is checked between items only. Items already saved stay
                            // saved, and their responses are lost when the exception propagates.
                            token.ThrowIfCancellationRequested();

                            ret.Add(await SaveAsync(item, cn, DepId, Source));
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
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }

                return ret;
            }
        }

        #endregion Save

        #region GetAll

        /// <summary>
        /// Returns at most top rows for the department through an inline query. Rows whose Guid
        /// mapped to Guid.Empty are dropped. Cancellation noticed while reading returns null
        /// instead of a partial list, and errors are logged and rethrown.
        /// </summary>
        public IEnumerable<WebViewCheckM> GetAll(int top, int DepartmentID, bool JustActive, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetAll"))
            {
                try
                {
                    var res = new List<WebViewCheckM>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("", cn);
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Parameters.AddWithValue("@DepID", DepartmentID);

                        // top is inserted into the SQL text as a number, because TOP cannot take
                        // the department parameter style here. The department filter stays a bound
                        // parameter.
                        cmd.CommandText = $"select top {top} * from [Web_ViewCheckM]";

                        cmd.CommandText += $" where DepID=@DepID ";

                        cn.Open();

                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Cancellation is polled once per row, so it is only noticed after
                                // a row has been read. A query that returns no rows is never
                                // interrupted.
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }

                                res.Add(LoadData(dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    // Filtering happens after the reader is closed, so the result can hold fewer
                    // than top items.
                    return res.Where(e => e.Guid != Guid.Empty).ToList();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Fetches the department's rows that the stored procedure selects for the given Modified
        /// value. It returns null if cancellation is seen between rows and rethrows errors after
        /// logging them. Unlike the top-N overload, it keeps rows with an empty Guid.
        /// </summary>
        public List<WebViewCheckM> GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetAll"))
            {
                try
                {
                    var res = new List<WebViewCheckM>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_ViewCheckM_SelectByModified", cn);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;

                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@Modified", Modified);

                        cn.Open();

                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // The using blocks still dispose the reader and connection after
                                // this early return.
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }

                                res.Add(LoadData(dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return res;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Loads every row of the department through its stored procedure. Cancellation is checked
        /// only once, before the connection opens. Any failure other than OperationAbortedException
        /// is logged and turned into a null result, so callers cannot tell an error from a
        /// cancelled call.
        /// </summary>
        public IEnumerable<WebViewCheckM> GetAll(short DepId, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetAll(int DepId, CancellationToken cancellationToken = new CancellationToken())"))
            {
                try
                {
                    var res = new List<WebViewCheckM>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_ViewCheckM_SelectByDepartment]", cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        };

                        // Returning here skips opening the connection altogether. Once the query
                        // starts, the token is no longer consulted.
                        if (cancellationToken.IsCancellationRequested) return null;

                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        cn.Open();
                        // Returning from inside the using blocks still disposes the reader and
                        // then the connection after the explicit closes.
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                var obj = LoadData(dr);
                                if (obj != null)
                                    res.Add(obj);
                            }
                            dr.Close();
                            cmd.Connection.Close();
                            return res;
                        }
                    }
                }
                catch (OperationAbortedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // A mapping failure on any row discards the rows already read and yields null.
                    return null;
                }
            }
        }

        /// <summary>
        /// Loads one partition of the department's rows, selected by HashId and the partition
        /// number, for example one returned by GetPartitions with the same HashId. As in the
        /// department overload, cancellation is checked only before the query, and other errors are
        /// logged with the department id and yield null.
        /// </summary>
        public List<WebViewCheckM> GetAll(short DepId, long HashId, short Partition, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetAll(short DepId, int HashId, int partitionId, CancellationToken cancellationToken = new CancellationToken())"))
            {
                try
                {
                    var res = new List<WebViewCheckM>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_WebViewCheckM_SelectByPartition]", cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        };

                        // The token is checked before any parameter is added or the connection
                        // opened. Later cancellation does not interrupt the read loop.
                        if (cancellationToken.IsCancellationRequested) return null;

                        cmd.Parameters.AddWithValue("@hashId", HashId);
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        cmd.Parameters.AddWithValue("@PartitionId", Partition);

                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                var obj = LoadData(dr);
                                if (obj != null)
                                    res.Add(obj);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return res;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{DepId}");
                    return null;
                }
            }
        }

        #endregion GetAll

        #region ExtraFunction

        /// <summary>
        /// Lists the partition numbers that the stored procedure returns for the department and
        /// HashId, reading only the first column of each row. Unlike the readers above,
        /// cancellation during the read throws OperationCanceledException to the caller, while
        /// other errors are logged and yield null.
        /// </summary>
        public List<short> GetPartitions(short DepId, long hashId, CancellationToken cancellationToken)
        {
            using (new JaegerMonitor("GetPartitions"))
            {
                try
                {
                    var res = new List<short>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_WebViewCheckM_SelectPartitions]", cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        };

                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@hashId", hashId);
                        cn.Open();

                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Throwing here, instead of returning null, lets the cancellation
                                // pass the catch below unchanged.
                                cancellationToken.ThrowIfCancellationRequested();

                                // NULL values are skipped, and other values pass through
                                // ParseToShort, so a non-numeric value becomes whatever that
                                // helper returns instead of an exception here.
                                if (dr[0] != DBNull.Value)
                                    res.Add(Utilities.ParseToShort(dr[0].ToString()));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return res;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // Callers receive null both on a database error and on a parse exception from
                    // the helper, but an empty list when the procedure returns no rows.
                    return null;
                }
            }
        }

        #endregion ExtraFunction

        #endregion Implementation
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<IEnumerable<WebViewCheckM>> global::Server.Core.IDalViewCheckM.GetAllAsync(short DepId, CancellationToken cancellationToken) => Task.FromResult<IEnumerable<WebViewCheckM>>(GetAll(DepId, cancellationToken));
        /// <summary>
        /// These members run the synchronous query on the calling thread and only then wrap its
        /// result. A null result from cancellation or failure becomes a completed task whose result
        /// is null, and exceptions the underlying method rethrows escape before any task exists.
        /// </summary>
        Task<List<WebViewCheckM>> global::Server.Core.IDalViewCheckM.GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken) => Task.FromResult<List<WebViewCheckM>>(GetAll(DepId, HashId, Partition, cancellationToken));
        Task<List<short>> global::Server.Core.IDalViewCheckM.GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken) => Task.FromResult<List<short>>(GetPartitions(DepId, hashId, cancellationToken));
    }
}
