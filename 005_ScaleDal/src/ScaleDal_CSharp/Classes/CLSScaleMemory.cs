/*
 * Reads and writes scale memory slots, each tying a product Guid to a numbered memory on a scale,
 * through SQL Server stored procedures, and queues write messages for the scale. The public
 * SaveAsync(connectionString, token) checks the product and calls the private SaveAsync. That
 * method writes the row under a semaphore keyed by PrdGuid, after comparing RowVersion with the
 * stored row. The public method then saves a ClsScaleMessage_WriteMem built from the same product.
 * The WebProduct overload first converts and saves the product, then clears the cached product so
 * that path reloads it. Most methods log failures with Serilog and return them in a
 * ReturnedSaveFuncInfo; only the connection-level GetAsync rethrows.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// One memory row whose fields (ScaleId, PrdGuid, MemoryNumber, RowVersion and others) come
    /// from BaseScaleMemory, together with the static data-access methods for such rows.
    /// </summary>
    public class ClsScaleMemory : BaseScaleMemory
    {
        /// <summary>
        /// Cached product for PrdGuid. GetProduct reloads it when its Guid no longer matches, and
        /// the WebProduct SaveAsync sets it to null to force a reload.
        /// </summary>
        private IScaleProduct _prd;

        /// <summary>
        /// Returns null without touching the database when PrdGuid is empty. It loads only when the
        /// cache is empty or holds another Guid, so the several calls made during one save query
        /// once. If loading throws, the old cached value is returned, which may be null or belong
        /// to another Guid.
        /// </summary>
        public IScaleProduct GetProduct(string connectionString)
        {
            try
            {
                if (this.PrdGuid == Guid.Empty) return null;
                if (this._prd == null || this._prd.Guid != this.PrdGuid)
                    this._prd = ClsProduct.LoadData(this.PrdGuid, connectionString).value;
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // Other exceptions are only logged. ThreadAbortException is caught above without
                // logging. Either way the caller just gets the cached value.
                Log.Error(ex, "");
            }

            return this._prd;
        }

        /// <summary>
        /// Not cached: every call loads the scale info again. Private SaveAsync dereferences the
        /// result directly to read ConnetcionType.
        /// </summary>
        public IScaleInfo GetScale(string connectionString)
        {
            return ClsScaleInfo.LoadData(ScaleId, connectionString).value;
        }

        /// <summary>
        /// Asks sp_Scale_Mem_MaxMemNO for a memory number for this scale and product. The value
        /// stays -1 when the connection string is empty, when an exception occurs, or when the
        /// procedure returns no row.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<int>> SuggestNextMemoryNoAsync(int scaleId , string productId , string connectionString)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<int> { value = -1 };

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError(@$"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                // remove bad limitations or chars: '
                var iqCode = productId?.FixString()?.RemoveNoNumbers() ?? "";

                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    SqlCommand cmd = new SqlCommand("sp_Scale_Mem_MaxMemNO", cn) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@ScaleID", scaleId);
                    // @BarCode gets the product id after FixString and RemoveNoNumbers. A null
                    // productId is sent as an empty string, not DBNull.
                    cmd.Parameters.AddWithValue("@BarCode", iqCode);

                    await cn.OpenAsync();
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        if (await dr.ReadAsync())
                        {
                            // Only the first column of the first row is used. It is read as text
                            // and converted with ParseToInt.
                            ret.value = dr[0].ToString().ParseToInt(0);
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// Synchronous check with sp_Scale_Mem_TypeScale on whether memNo may be used on scaleId.
        /// The result carries an error only when the returned scalar parses as false.
        /// </summary>
        public static ReturnedSaveFuncInfo ValidMemoryNumber(short scaleId, int memNo, string connectionString)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError(@$"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand("[sp_Scale_Mem_TypeScale]", cn)
                { CommandType = CommandType.StoredProcedure })
                {
                    // The command timeout is 100 times the connection timeout; for example, a
                    // 15-second connection timeout gives 1500 seconds. cmd.Connection is cn here.
                    cmd.CommandTimeout = 100 * cmd.Connection.ConnectionTimeout;
                    cmd.Parameters.AddWithValue("@ScaleID", scaleId);
                    cmd.Parameters.AddWithValue("@MemNO", memNo);
                    cn.Open();

                    var rowEffected = cmd.ExecuteScalar();

                    // A null scalar, meaning no row came back, counts as valid. Any other value is
                    // judged by ParseToBoolean on its text.
                    var isValid = rowEffected == null || rowEffected.ToString().ParseToBoolean();
                    cn.Close();

                    if (!isValid)
                        ret.AddError($"حافظه {memNo} از ترازوی {scaleId} مجاز نمی باشد");
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// Core database write for one memory row. It takes a semaphore from Locks keyed by the
        /// PrdGuid string, so concurrent saves that get the same semaphore wait for each other.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(string connectionString, CancellationToken token, short tryCount)
        {
            var ret = new ReturnedSaveFuncInfo();
            var semaphore = await Locks.LocksInstance.GetSemaphoreAsync(PrdGuid.ToString());
            try
            {
                // Cancellation is checked only after the wait. The token isn't passed to
                // WaitAsync, so a cancelled caller still waits for the lock before returning.
                await semaphore.WaitAsync();
                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError(@$"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                //---get product:
                var prd = this.GetProduct(connectionString);

                // prd is null when PrdGuid is empty. The parameters below then fall back to empty
                // strings, price 0 and Vazni true.
                using (var cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(token);

                    var cmd = new SqlCommand("sp_Scale_Mem_SaveByPrdGuid", cn) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@ScaleID", ScaleId);
                    cmd.Parameters.AddWithValue("@MemNO", MemoryNumber);
                    cmd.Parameters.AddWithValue("@Date", DateTime.Now);
                    cmd.Parameters.AddWithValue("@ISSaved", IsSaved);
                    cmd.Parameters.AddWithValue("@PRDCode", prd?.Code??"");
                    cmd.Parameters.AddWithValue("@Barcode", prd?.Barcode??"");
                    cmd.Parameters.AddWithValue("@Name", prd?.Name??"");
                    cmd.Parameters.AddWithValue("@Price", prd?.PriceOriginal ?? 0);
                    cmd.Parameters.AddWithValue("@Vazni", prd?.IsWeight ?? true);
                    // The cast to ClsProduct is needed to call GetPriceOnScale. This is the same
                    // scale price that the public SaveAsync puts in the queued message.
                    cmd.Parameters.AddWithValue("@PriceOnScale", ((ClsProduct)prd)?.GetPriceOnScale(connectionString) ?? 0);
                    cmd.Parameters.AddWithValue("@CodeOnScale", prd?.CodeOnScale ?? "");
                    // The scale info is loaded here for its name and again by GetScale below for
                    // the connection type. If it has no name or no value, "" is sent.
                    cmd.Parameters.AddWithValue("@NameScale", ClsScaleInfo.LoadData(ScaleId, connectionString).value?.Name ?? "");
                    cmd.Parameters.AddWithValue("@PrdGuid", PrdGuid);

                    // If GetScale yields null, the exception raised here is caught below, logged
                    // and returned as an error.
                    cmd.Parameters.AddWithValue("@ConnectionType", (short)GetScale(connectionString).ConnetcionType);

                    //--چک کنیم که ردیف قبلا تغییر نکرده باشد
                    var currentData = await GetAsync(cn, ScaleId, PrdGuid, MemoryNumber);

                    // Optimistic check on the same open connection before the write runs. If the
                    // stored RowVersion is higher than this instance's, the throw stops stale
                    // values (for example weighed versus counted) from overwriting a newer row.
                    // Example: stored 5 and ours 4 throws; stored 5 and ours 5 writes. If no
                    // stored row exists, GetAsync returns a new seeded instance instead of null.
                    if (currentData != null)
                        if (currentData.RowVersion > this.RowVersion)
                        {
                            throw new InvalidOperationException(
                                "رابطه کالا در دیتابیس قبل از اینکه این تابع فراخوانی شود بروز شده است\r\n" +
                                "اگر این بروزرسانی رو اعمال کنم باعث میشه که کالایی که مثلا وزنی بوده و حالا تعدادی شده به وضعیت قبلی اش که وزنی بوده به اشتباه تغییر حالت پیدا کند\r\n" +
                                $"currentData.RowVersion =>{currentData.RowVersion}\r\n" +
                                $"scaleProduct.RowVersion=>{prd.RowVersion}\r\n" +
                                $"scaleProduct=>{prd}");
                        }

                    // The token reaches the write, so a cancellation here surfaces as an exception
                    // handled by the catch below.
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"PrdGuid:{PrdGuid},ScaleId:{ScaleId},MemNo:{MemoryNumber},PrdId:{GetProduct(connectionString).Id}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Releasing in finally frees the lock on every path after the wait, including the
                // early returns and the concurrency exception.
                semaphore.Release();
            }

            return ret;
        }

        /// <summary>
        /// Converts the web product using the default price type, saves it, then saves this memory
        /// row. It stops on a conversion error or on cancellation. An error from ClsProduct.Save is
        /// recorded but does not stop the memory save, because only HasTokenCancelle is checked.
        /// Clearing _prd makes the memory save read the product just stored.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(PacketParser.Entities.WebProduct prd, PacketParser.Entities.EnPriceType defultPriceType, string connectionString, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {

                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                var convertRet = ClsProduct.Convert(prd, defultPriceType, connectionString);
                if (convertRet.HasError)
                {
                    ret.AddReturnedValue(convertRet);
                    return ret;
                }

                ret.AddReturnedValue(ClsProduct.Save(convertRet.value, connectionString));

                if (ret.HasTokenCancelle) return ret;

                //--force reload--
                this._prd = null;

                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                ret.AddReturnedValue(await SaveAsync(connectionString, token));
                
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }


            return ret;
        }

        /// <summary>
        /// Public save path. It refuses a product with no Code, which includes an empty PrdGuid
        /// since GetProduct then returns null. Next it runs the locked database write, then queues
        /// a ClsScaleMessage_WriteMem for the scale.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(string connectionString, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            // Records the last step reached so the catch can log it. For example, a failure while
            // building the message logs "Line:6".
            var line = 0;
            try
            {
                //--کالا صحیح نمی باشد
                if (string.IsNullOrEmpty(GetProduct(connectionString)?.Code))
                {
                    line = 1;
                    ret.AddError("کد کالا خالی می باشد");
                    return ret;
                }

                //--request has been cancelled!!
                line = 2;
                if (token.IsCancellationRequested)
                {
                    line = 3;
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError(@$"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }
                line = 4;
                // Only cancellation stops here. If the database write returned another error, such
                // as the RowVersion conflict, the message is still built and queued.
                ret.AddReturnedValue(await SaveAsync(connectionString, token, 10));
                line = 5;
                //--request has been cancelled!!
                if (ret.HasTokenCancelle) { return ret; }

                line = 6;

                // Direct cast and member access: a null product at this point throws and is logged
                // as Line:6.
                var prd = (ClsProduct)GetProduct(connectionString);
                // The message takes its values from the product, with NextTry set to now,
                // ExpireDate ten days ahead and MaxTryCount 500.
                ClsScaleMessage_WriteMem dr = new ClsScaleMessage_WriteMem
                {
                    Barcode = prd.Barcode,
                    Code = prd.Code??"",
                    DateM = DateTime.Now,
                    ExpireDate = DateTime.Now.AddDays(10),
                    MaxTryCount = 500,
                    MemNo = MemoryNumber,
                    Name = prd.Name,
                    NextTry = DateTime.Now,
                    UnitPrice = prd.GetPriceOnScale(connectionString),
                    Vazni = prd.IsWeight,
                    ScaleId = ScaleId
                };

                line = 7;

                // The message is saved through its own call with the same connection string and
                // token.
                ret.AddReturnedValue(await ClsScaleMessage_WriteMem.SaveAsync(dr, connectionString, token));
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception ex)
            {
                // TaskCanceledException is caught above and dropped, so a cancelled save returns
                // whatever ret held without adding an error.
                Log.Error(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Returns a result with a null value and no error when neither a non-empty prdGuid nor a
        /// non-zero memNo is given. Otherwise it opens a connection and delegates. Exceptions
        /// rethrown by the private GetAsync end up here as errors.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<ClsScaleMemory>> GetAsync(int scaleId, Guid? prdGuid, int? memNo, string connectionString)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<ClsScaleMemory>();
            try
            {
                if ((prdGuid ?? Guid.Empty) == Guid.Empty && (memNo ?? 0) == 0)
                    return ret;

                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError(@$"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    ret.value = await GetAsync(cn, scaleId, prdGuid, memNo);
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// Sends only the filters that have values to sp_Scale_Mem_SelectRowByGuidOrMemNo and maps
        /// the first row. When no row matches, it returns a new instance seeded from the arguments:
        /// memNo only if it is above 0, and scaleId only if it is above 0. Errors are logged and
        /// rethrown so the private SaveAsync sees them.
        /// </summary>
        private static async Task<ClsScaleMemory> GetAsync(SqlConnection cn, int scaleId, Guid? prdGuid, int? memNo)
        {
            ClsScaleMemory item = null;
            try
            {
                using (SqlCommand cmd = new SqlCommand("sp_Scale_Mem_SelectRowByGuidOrMemNo", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@ScaleID", scaleId);
                    if (prdGuid.HasValue)
                        cmd.Parameters.AddWithValue("@prdGuid", prdGuid);
                    if (memNo.HasValue)
                        cmd.Parameters.AddWithValue("@memNo", memNo);

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            item = await LoadDataAsync(dr);
                        }
                        else
                        {
                            item = new ClsScaleMemory();
                            if (item.PrdGuid == Guid.Empty)
                                item.PrdGuid = prdGuid ?? Guid.Empty;

                            if ((memNo ?? 0) > 0 && item.MemoryNumber <= 0)
                                item.MemoryNumber = memNo ?? 0;

                            if (scaleId > 0)
                                item.ScaleId = scaleId;
                        }
                        dr.Close();
                        return item;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps the current reader row. The direct casts need the exact SQL types:
        /// uniqueidentifier, int, datetime, bit and decimal. A cast failure or missing column is
        /// logged, and a partly filled object is returned. A closed reader yields a blank instance.
        /// </summary>
        private static async Task<ClsScaleMemory> LoadDataAsync(SqlDataReader dr)
        {
            var ret = new ClsScaleMemory();

            try
            {
                if (dr.IsClosed) return ret;

                // ScaleID is parsed from text, so any numeric column type works. MemNO and
                // RowVersion must be int.
                ret.ScaleId = dr["ScaleID"].ToString().ParseToInt();
                ret.PrdGuid = (Guid)dr["PrdGuid"];
                ret.MemoryNumber = (int)dr["MemNO"];

                ret.DateM = (DateTime)dr["Date"];
                ret.IsSaved = (Boolean)dr["ISSaved"];
                // Only Name, PriceOnScale and Vazni may be DBNull. When null, their Current
                // properties keep their defaults.
                if (dr["Name"] != DBNull.Value) ret.CurrentName = dr["Name"].ToString();
                if (dr["PriceOnScale"] != DBNull.Value) ret.CurrentPrice = (decimal)dr["PriceOnScale"];
                if (dr["Vazni"] != DBNull.Value) ret.CurrentVazni = (Boolean)dr["Vazni"];

                ret.RowVersion = (int)dr["RowVersion"];
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// Deletes the row by scale, product id and memory number. It then queues a blank write
        /// message for the same memory: empty code and name, price 0, Vazni true. If cancellation
        /// is seen after the delete, the row is already gone but no message is queued.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(short scaleId, int prdId, int memNo, string connectionString, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError(@$"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                {

                    SqlCommand cmd = new SqlCommand("sp_Scale_Mem_DeleteRow", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };

                    cmd.Parameters.AddWithValue("@ScaleID", scaleId);
                    cmd.Parameters.AddWithValue("@PRDID", prdId);
                    cmd.Parameters.AddWithValue("@MemNO", memNo);
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    if (token.IsCancellationRequested)
                    {
                        ret.AddErrorTokenIsCancelled();
                        return ret;
                    }
                    // Blank message with the same expiry and try limit as a normal save.
                    ClsScaleMessage_WriteMem item = new ClsScaleMessage_WriteMem();
                    item.Barcode = "";
                    item.Code = "";
                    item.DateM = DateTime.Now;
                    item.ExpireDate = DateTime.Now.AddDays(10);
                    item.MaxTryCount = 500;
                    item.MemNo = memNo;
                    item.Name = "";
                    item.NextTry = DateTime.Now;
                    item.UnitPrice = 0;
                    item.Vazni = true;
                    item.ScaleId = scaleId;
                    ret.AddReturnedValue(await ClsScaleMessage_WriteMem.SaveAsync(item, connectionString, token));
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Runs CopyMem for every scale from ClsScaleInfo.ListAll, with the same id as both
        /// arguments. CopyMem's results are discarded, so a failing scale neither stops the others
        /// nor shows in ret. Only exceptions from listing the scales are reported.
        /// </summary>
        public static ReturnedSaveFuncInfo RewriteScaleMemories(string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {

                var scales = ClsScaleInfo.ListAll(connectionString)?.value;
                if (scales != null && scales.Any())
                {
                    foreach (var scale in scales)
                    {
                        if (scale is null) continue;

                        CopyMem(scale.Id, scale.Id, connectionString);
                    }
                }
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Synchronous call to sp_Scale_Copy with both scale ids and the ZaribRial setting.
        /// </summary>
        public static ReturnedSaveFuncInfo CopyMem(int scaleId1, int scaleId2, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError(@$"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                {

                    SqlCommand cmd = new SqlCommand("sp_Scale_Copy", cn) { CommandType = CommandType.StoredProcedure };

                    cmd.Parameters.AddWithValue("@ScaleID1", scaleId1);
                    cmd.Parameters.AddWithValue("@ScaleID2", scaleId2);
                    // The setting is read on every call, so RewriteScaleMemories reads it once per
                    // scale. Its value is cast to float for the parameter.
                    cmd.Parameters.AddWithValue("@ZaribRial", (float)CLSSettings.GetZaribRial(connectionString).value);

                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// Reads every row from sp_Scale_Mem_SelectAll. The value stays null, not an empty list,
        /// when there are no rows or the connection string is empty. Each row is mapped by
        /// LoadDataAsync, which keeps partial objects on mapping errors.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<ClsScaleMemory>>> GetAllAsync(string connectionString)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<ClsScaleMemory>>();

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError(@$"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand("sp_Scale_Mem_SelectAll", cn) { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync();
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        while (dr.Read())
                        {
                            if (ret.value == null)
                                ret.value = new List<ClsScaleMemory>();
                            ret.value.Add(await LoadDataAsync(dr));
                        }

                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged and reported in the result. Rows already read are kept in the returned value.
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }

            return ret;
        }
    }
}
