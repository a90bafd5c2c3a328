/*
 * Stores, loads and deletes queued scale memory-write messages through stored procedures, one new
 * SqlConnection per call. Each call reports success or failure through a ReturnedSaveFuncInfo
 * result instead of throwing. The result carries either an error added before the database is
 * touched or the exception caught around the database work. Every read path maps rows through the
 * shared private LoadData, and the reader constructor uses it to fill the new instance in place.
 * The two GetAll variants pull batches of pending messages: one is filtered by scale id and
 * tolerates bad rows, the other is filtered by connection type and stops at the first bad row.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using static ScaleDal_CSharp.Classes.ClsScaleMessage_SendOneProduct;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WebErrorLog;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// A queued message that writes one product into a numbered scale memory slot (MemNo), with
    /// retry bookkeeping in TryCount, MaxTryCount and NextTry.
    /// </summary>
    public class ClsScaleMessage_WriteMem : BaseScaleMessage_WriteMem
    {
        public ClsScaleMessage_WriteMem()
        {

        }

        /// <summary>
        /// Fills this instance from the reader's current row; the caller must already have advanced
        /// the reader, and a mapping failure is logged and then thrown out of the constructor.
        /// </summary>
        public ClsScaleMessage_WriteMem(SqlDataReader dr)
        {
            LoadData(dr, this);
        }

        public IScaleInfo GetScale(string connectionString)
        {
            // Loads the scale row for this message's ScaleId on every call, with nothing cached,
            // so each call is another database round trip.
            var ret = ClsScaleInfo.LoadData(ScaleId, connectionString).value;
            return ret;
        }

        public string GetScaleNames(string connectionString)
        {
            // An empty string is returned when GetScale yields null.
            var ret = GetScale(connectionString)?.Name ?? "";
            return ret;
        }

        
        /// <summary>
        /// Inserts or updates the message through sp_Scale_Message_WriteMemory_Save; whatever the
        /// procedure returns is discarded, so success is only the absence of errors in the result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(IScaleMessage_WriteMem item, string connectionString, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Cancellation is checked before the connection string here, while GetAllAsync
                // checks them in the opposite order.
                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }
                if (string.IsNullOrEmpty(connectionString))
                {
                    // Interpolating connectionString adds only an empty value here, because this
                    // branch runs only for a null or empty string.
                    ret.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(token);
                    using (SqlCommand cmd = new SqlCommand("sp_Scale_Message_WriteMemory_Save", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        // Null string fields are sent as empty strings rather than DBNull;
                        // value-typed fields are sent as they are.
                        cmd.Parameters.AddWithValue("@Code", item.Code ?? "");
                        cmd.Parameters.AddWithValue("@Barcode", item.Barcode ?? "");
                        cmd.Parameters.AddWithValue("@Name", item.Name ?? "");
                        cmd.Parameters.AddWithValue("@UnitPrice", item.UnitPrice);
                        cmd.Parameters.AddWithValue("@DateM", item.DateM);
                        cmd.Parameters.AddWithValue("@Expiredate", item.ExpireDate);
                        cmd.Parameters.AddWithValue("@ST", item.St);
                        cmd.Parameters.AddWithValue("@Vazni", item.Vazni);
                        cmd.Parameters.AddWithValue("@NextTry", item.NextTry);
                        cmd.Parameters.AddWithValue("@ScaleID", item.ScaleId);
                        cmd.Parameters.AddWithValue("@TryCount", item.TryCount);
                        cmd.Parameters.AddWithValue("@MaxTryCount", item.MaxTryCount);
                        cmd.Parameters.AddWithValue("@Parametr1", item.Parameter1 ?? "");
                        cmd.Parameters.AddWithValue("@Parametr2", item.Parameter2 ?? "");
                        cmd.Parameters.AddWithValue("@Parametr3", item.Parameter3 ?? "");
                        cmd.Parameters.AddWithValue("@Parametr4", item.Parameter4 ?? "");
                        cmd.Parameters.AddWithValue("@MemNO", item.MemNo);
                        // Casts item to this class and looks up its scale with the same connection
                        // string while the save connection is open. Any failure in that cast or
                        // lookup is caught below and reported in the result.
                        cmd.Parameters.AddWithValue("@connectionType", (Int16)((ClsScaleMessage_WriteMem)item).GetScale(connectionString).ConnetcionType);
                        await cmd.ExecuteScalarAsync(token);
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {

                // Exceptions, including cancellation raised by OpenAsync or ExecuteScalarAsync,
                // are logged and returned in the result rather than rethrown.
                ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
      


        /// <summary>
        /// Reads one message by ID; this path takes no cancellation token.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<ClsScaleMessage_WriteMem>> GetAsync(int id,string connectionString)
        {
            var res = new ReturnedSaveFuncInfoWithValue<ClsScaleMessage_WriteMem>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return res;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand("sp_Scale_Message_WriteMemory_SelectRow", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@ID", id);
                    await cn.OpenAsync();
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        // If the procedure returns several rows, each overwrites res.value and the
                        // last one wins. With no rows, res.value is never assigned.
                        while (await dr.ReadAsync())
                        {
                            res.value = LoadData(dr);
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                ErrorLogInstance.StartLog(ex);
            }
            return res;
        }

        /// <summary>
        /// Maps the current reader row to an object. If any cast fails, the error is logged and
        /// rethrown to the caller. A DBNull in DateM, UnitPrice, ST or a similar column ends the
        /// mapping there.
        /// </summary>
        private static ClsScaleMessage_WriteMem LoadData(SqlDataReader dr, ClsScaleMessage_WriteMem res = null)
        {
            // When the constructor passes `this`, the row is written into that existing instance;
            // otherwise a new one is created.
            res ??= new ClsScaleMessage_WriteMem();
            try
            {
                // A closed reader yields the object unchanged, so a new instance comes back with
                // default field values and no exception.
                if (dr.IsClosed)
                {
                    return res;
                }
                res.Id = (int)dr["ID"];
                // NULL string columns become empty strings, since DBNull.ToString() returns an
                // empty string.
                res.Code = dr["Code"].ToString();
                res.DateM = (DateTime)dr["DateM"];
                res.Barcode = dr["Barcode"].ToString();
                res.Name = dr["Name"].ToString();
                res.UnitPrice = (decimal)dr["UnitPrice"];
                res.ExpireDate = (DateTime)dr["Expiredate"];
                res.St = (Int16)dr["ST"];
                res.Vazni = (bool)dr["Vazni"];
                res.NextTry = (DateTime)dr["NextTry"];
                // ScaleID goes through ToString and ParseToInt rather than a direct cast, so its
                // column type is not fixed to int.
                res.ScaleId = (dr["ScaleID"].ToString()).ParseToInt();
                res.TryCount = (Int16)dr["TryCount"];
                res.MaxTryCount = (Int16)dr["MaxTryCount"];
                res.MemNo = (int)dr["MemNo"];
                res.Parameter1 = dr["parametr1"].ToString();
                res.Parameter2 = dr["parametr2"].ToString();
                res.Parameter3 = dr["parametr3"].ToString();
                res.Parameter4 = dr["parametr4"].ToString();
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                throw;
            }
            return res;
        }

        /// <summary>
        /// Deletes one message synchronously. The history flag is passed to
        /// sp_Scale_Message_WriteMemory_DeleteRow, which decides what to record.
        /// </summary>
        public static ReturnedSaveFuncInfo Delete(int id, bool writeInScaleMemoryHistory,string connectionString)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return res;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand("sp_Scale_Message_WriteMemory_DeleteRow", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@ID", id);
                    cmd.Parameters.AddWithValue("@WriteInScaleMemoryHistory", writeInScaleMemoryHistory);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }



        /// <summary>
        /// Clears every queued message through a parameterless procedure; there is no scale or
        /// connection-type filter.
        /// </summary>
        public static ReturnedSaveFuncInfo DeleteAll(string connectionString)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return res;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand("sp_Scale_Message_WriteMemory_DeleteAll", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                ErrorLogInstance.StartLog(ex);
            }
            return res;
        }

        /// <summary>
        /// Fetches up to max pending messages, optionally for one scale. updateTryCount is
        /// forwarded to the procedure, so reading may also change retry counters.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<IScaleMessage_WriteMem>>> GetAllAsync(int? scaleId, int max, bool updateTryCount, string connectionString, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<IScaleMessage_WriteMem>>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand("sp_Scale_Message_WriteMemory_SelectForWriteByScaleId", cn)
                { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    // A null scaleId, or one of zero or below, leaves @scaleId out so the
                    // procedure's default applies. For example, scaleId = 0 sends only @Max and
                    // @UpdateTryCount.
                    if (scaleId > 0)
                    {
                        cmd.Parameters.AddWithValue("@scaleId", scaleId);
                    }
                    cmd.Parameters.AddWithValue("@Max", max);
                    cmd.Parameters.AddWithValue("@UpdateTryCount", updateTryCount);
                    // The open is not cancellable, but the query and each ReadAsync are, through
                    // token.
                    await cn.OpenAsync();
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            // The list is created on the first row, so an empty result set leaves
                            // ret.value unassigned rather than an empty list.
                            if (ret.value == null)
                            {
                                ret.value = new List<IScaleMessage_WriteMem>();
                            }
                            // A row that cannot be read comes back with its Id alone and memory
                            // number 0, which the write loop deletes as unwritable, so one bad row
                            // does not hold up the rest of the queue.
                            ClsScaleMessage_WriteMem item;
                            try
                            {
                                item = LoadData(dr);
                            }
                            catch (Exception)
                            {
                                // LoadData has already logged the failure before rethrowing. If
                                // reading ID itself throws here, the exception reaches the outer
                                // catch, and the rows collected so far stay in ret.value next to
                                // the error.
                                item = new ClsScaleMessage_WriteMem { Id = (int)dr["ID"] };
                            }
                            ret.value.Add(item);
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (ThreadAbortException)
            {

            }
            catch (SqlException ex)
            {
                // A SqlException is added to the result. One caused by cancelling the query is not
                // logged; other SQL errors are.
                ret.AddReturnedValue(ex);
                if (!ex.Message.Contains("Operation cancelled by user"))
                {
                    // This path logs through Serilog's static Log, while the other methods use
                    // ErrorLogInstance.
                    Log.Error(ex,"");
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex,"");
            }
            return ret;
        }

        /// <summary>
        /// Synchronous batch fetch filtered by connection type. Unlike GetAllAsync, one unreadable
        /// row throws out of the loop, so the batch stops at that row.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<List<IScaleMessage_WriteMem>> GetAll(ConnectionType type, int max, string connectionString)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<IScaleMessage_WriteMem>>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand("sp_Scale_Message_WriteMemory_SelectForWrite", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    // The connection type is sent as int here but as Int16 in SaveAsync.
                    cmd.Parameters.AddWithValue("@ConnectionType", (int)type);
                    cmd.Parameters.AddWithValue("@Max", max);
                    cn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        // Rows are added until a row fails to map or the reader ends. A mapping
                        // failure is caught below, and the partial list is kept alongside the
                        // error.
                        while (dr.Read())
                        {
                            if (ret.value == null)
                            {
                                ret.value = new List<IScaleMessage_WriteMem>();
                            }
                            ret.value.Add((ClsScaleMessage_WriteMem)LoadData(dr));
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (ThreadAbortException)
            {

            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception ex)
            {
                // Only exceptions other than thread aborts and cancellations reach here; those two
                // are swallowed and return the result with no error recorded.
                ret.AddReturnedValue(ex);
                ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

    }
}
