/*
 * Stores and reads queued scale memory-write messages through SQL Server stored procedures, and
 * maps each result row onto a message object. The static save, get and delete methods each open
 * their own connection after checking the connection string, and they report failures through a
 * returned result object rather than throwing. All row reading goes through the one private
 * mapper, which also fills an instance for the reader constructor. Saving looks up the message's
 * scale to send its connection type, so that scale must load from the same connection string. The
 * queue readers take a row limit; the async one also takes an optional scale filter and a
 * try-count flag.
 */
using PacketParser.BusinessLayer;
using PacketParser.Scale.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// A message row that can be mapped from a procedure result set, plus static data-access
    /// helpers that work on the base message interface.
    /// </summary>
    public class ClsScaleMessage_WriteMem : PacketParser.Scale.Entities.BaseScaleMessage_WriteMem
    {
        public ClsScaleMessage_WriteMem() { }

        /// <summary>
        /// Fills this instance from the reader's current row, so the caller must already have
        /// advanced the reader; a missing or mistyped column throws out of the constructor after
        /// being logged.
        /// </summary>
        public ClsScaleMessage_WriteMem(SqlDataReader dr)
        {
            LoadData(dr, this);
        }

        /// <summary>
        /// Loads the scale whose id matches ScaleId and returns the loaded value without checking
        /// the result's error state.
        /// </summary>
        public IScaleInfo GetScale(string connectionString)
        {
            return ClsScaleInfo.LoadData(this.ScaleId, connectionString).value;
        }
        /// <summary>
        /// Falls back to an empty name when the scale lookup yields null.
        /// </summary>
        public string GetScaleNames(string connectionString)
        {
            return GetScale(connectionString)?.Name ?? "";
        }
        /// <summary>
        /// Sends every message field to the save procedure; the procedure's scalar result is
        /// discarded, and success is simply a result with no error added.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(IScaleMessage_WriteMem item, string connectionString, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new();
            try
            {
                // Cancellation is checked before the connection string, so a cancelled token wins
                // even when the string is empty.
                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                using (SqlConnection cn = new(connectionString))
                {
                    await cn.OpenAsync(token);

                    using (SqlCommand cmd = new("sp_Scale_Message_WriteMemory_Save", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        // Null text fields are sent as empty strings, because AddWithValue with a
                        // null value would leave the parameter without a value.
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
                        // The item is cast to the concrete class to reach GetScale, so an item of
                        // another IScaleMessage_WriteMem type throws InvalidCastException here. A
                        // scale that fails to load also throws. Either exception lands in the
                        // catch below and is returned as an error, and nothing is saved.
                        cmd.Parameters.AddWithValue("@connectionType", (short)((ClsScaleMessage_WriteMem)item).GetScale(connectionString).ConnetcionType);
                        await cmd.ExecuteScalarAsync(token);

                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures, including cancellation raised by the awaited calls, are logged and
                // attached to the result rather than rethrown.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Reads one message by id. The value stays null when no row comes back, and if several
        /// rows come back, each one replaces the last, so the final row is returned.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<ClsScaleMessage_WriteMem?>> GetAsync(int id, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<ClsScaleMessage_WriteMem?> res = new();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }
                using (SqlConnection cn = new(connectionString))
                {
                    using (SqlCommand cmd = new("sp_Scale_Message_WriteMemory_SelectRow", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@ID", id);
                        await cn.OpenAsync();

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            // LoadData is called without a target, so each row builds a fresh
                            // object.
                            while (await dr.ReadAsync())
                            {
                                {
                                    res.value = LoadData(dr);
                                }
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return res;
        }

        /// <summary>
        /// Column names must match the procedure's result set exactly; a missing column or a type
        /// that differs (for example int instead of short) throws, and the catch logs the
        /// exception and rethrows it to the caller.
        /// </summary>
        private static ClsScaleMessage_WriteMem LoadData(SqlDataReader dr, ClsScaleMessage_WriteMem res = null)
        {
            // Reuses the given instance (the reader constructor passes this) or creates a new one.
            res ??= new();
            try
            {
                // A closed reader returns the object untouched, new or partly filled, rather than
                // throwing.
                if (dr.IsClosed) return res;
                res.Id = (int)dr["ID"];
                // Text columns go through ToString so a NULL does not throw, while the direct
                // casts on the other columns do throw on NULL.
                res.Code = dr["Code"].ToString();
                res.DateM = (DateTime)dr["DateM"];
                res.Barcode = dr["Barcode"].ToString();
                res.Name = dr["Name"].ToString();
                res.UnitPrice = (decimal)dr["UnitPrice"];
                res.ExpireDate = (DateTime)dr["Expiredate"];
                res.St = (short)dr["ST"];
                res.Vazni = (bool)dr["Vazni"];
                res.NextTry = (DateTime)dr["NextTry"];
                // ScaleID is the one numeric column parsed from text, with 0 passed as the
                // fallback, so a NULL or non-numeric value does not throw here.
                res.ScaleId = PacketParser.Utilities.ParseToInt((dr["ScaleID"].ToString()), 0);
                res.TryCount = (short)dr["TryCount"];
                res.MaxTryCount = (short)dr["MaxTryCount"];
                res.MemNo = (int)dr["MemNo"];
                res.Parameter1 = dr["parametr1"].ToString();
                res.Parameter2 = dr["parametr2"].ToString();
                res.Parameter3 = dr["parametr3"].ToString();
                res.Parameter4 = dr["parametr4"].ToString();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            return res;
        }


        /// <summary>
        /// Deletes one message by id. The history flag is passed straight to the procedure, and a
        /// missing id is not reported as an error by this code.
        /// </summary>
        public static ReturnedSaveFuncInfo Delete(int id, bool writeInScaleMemoryHistory, string connectionString)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }
                using (SqlConnection cn = new(connectionString))
                {
                    using (SqlCommand cmd = new("sp_Scale_Message_WriteMemory_DeleteRow", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@ID", id);
                        cmd.Parameters.AddWithValue("@WriteInScaleMemoryHistory", writeInScaleMemoryHistory);
                        cn.Open();

                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Runs the delete-all procedure with no parameters; the result carries only an error, if
        /// any.
        /// </summary>
        public static ReturnedSaveFuncInfo DeleteAll(string connectionString)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }
                using (SqlConnection cn = new(connectionString))
                {
                    using (SqlCommand cmd = new("sp_Scale_Message_WriteMemory_DeleteAll", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cn.Open();

                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return res;
        }
        /// <summary>
        /// Reads up to max queued messages for writing. Unlike GetAll, it maps rows one at a time
        /// with a fallback, so a single unreadable row does not end the read.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<IScaleMessage_WriteMem>?>> GetAllAsync(int? scaleId, int max, bool updateTryCount, string connectionString, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<List<IScaleMessage_WriteMem>?> res = new();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }
                if (token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled();
                }
                using (SqlConnection cn = new(connectionString))
                {
                    using (SqlCommand cmd = new("sp_Scale_Message_WriteMemory_SelectForWriteByScaleId", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        // Null, zero and negative ids all fail this test, so @scaleId is left out
                        // and the procedure receives no scale filter.
                        if (scaleId > 0)
                            cmd.Parameters.AddWithValue("@scaleId", scaleId);
                        cmd.Parameters.AddWithValue("@Max", max);
                        cmd.Parameters.AddWithValue("@UpdateTryCount", updateTryCount);

                        await cn.OpenAsync();

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                {
                                    // The list is created on the first row only, so an empty
                                    // result leaves value null rather than an empty list; callers
                                    // must handle both.
                                    res.value ??= new();
                                    // A row that cannot be read comes back with its Id alone and
                                    // memory number 0, which the write loop deletes as unwritable,
                                    // so one bad row does not hold up the rest of the queue.
                                    ClsScaleMessage_WriteMem item;
                                    try
                                    {
                                        item = LoadData(dr);
                                    }
                                    catch (Exception)
                                    {
                                        // If the ID column itself cannot be read as int, this
                                        // throws again and falls to the outer catches, which keep
                                        // the rows read so far and add the error.
                                        item = new() { Id = (int)dr["ID"] };
                                    }
                                    res.value.Add(item);
                                }
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (SqlException ex)
            {
                // SqlException is added to the result and logged; cancellation messages are not
                // logged at all.
                res.AddReturnedValue(ex);
                if (!ex.Message.Contains("Operation cancelled by user"))
                    Serilog.Log.Error(ex, "");
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                Serilog.Log.Error(ex, "");
            }
            return res;
        }

        /// <summary>
        /// Synchronous queue read filtered by connection type. ThreadAbortException and
        /// OperationCanceledException are swallowed and the result comes back with no error, so
        /// callers cannot tell a cancelled read from a short one.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<List<IScaleMessage_WriteMem>?> GetAll(PacketParser.Entities.ConnectionType type, int max, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<List<IScaleMessage_WriteMem>?> res = new();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return res;
                }
                using (SqlConnection cn = new(connectionString))
                {
                    using (SqlCommand cmd = new("sp_Scale_Message_WriteMemory_SelectForWrite", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        // The connection type goes to this procedure as int, while SaveAsync
                        // stores it as short.
                        cmd.Parameters.AddWithValue("@ConnectionType", (int)type);
                        cmd.Parameters.AddWithValue("@Max", max);
                        cn.Open();

                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                {
                                    res.value ??= new();
                                    // There is no per-row fallback here, so one unmappable row
                                    // ends the read. The exception reaches the final catch and
                                    // leaves value holding the rows added before it.
                                    res.value.Add(LoadData(dr));
                                }
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Any other failure is attached to the result and logged, and the partly filled
                // list stays in value.
                res.AddReturnedValue(ex);
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return res;
        }
    }
}
