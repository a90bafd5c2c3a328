/*
 * Maps a scale and memory number to a product and keeps those slots in sync with the database
 * through stored procedures. Most methods catch their own exceptions, log them with Serilog and
 * report them in a ReturnedSaveFuncInfo result instead of throwing. A save runs in this order: the
 * WebProduct overload converts and stores the product and clears the cached product. The
 * connection-string overload then checks the product code and calls the private overload, which
 * writes the memory row while holding a per-product semaphore. Finally a ClsScaleMessage_WriteMem
 * record is queued for the scale. The only instance state shared between these calls is the _prd
 * cache, which is keyed by PrdGuid.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal_CSharp.Classes
{
    public class ClsScaleMemory : BaseScaleMemory
    {
        #region پروپرتی ها

        /// <summary>
        /// Caches the last product loaded for PrdGuid. GetProduct refills it when the Guid changes,
        /// and SaveAsync(WebProduct, ...) sets it to null so the freshly saved product is read
        /// again.
        /// </summary>
        private IScaleProduct _prd;

        /// <summary>
        /// Returns null at once for an empty PrdGuid. It goes to the database only when the cache
        /// is empty or holds a product with a different Guid. If loading throws, the error is
        /// logged and whatever _prd already holds is returned, which may be null.
        /// </summary>
        public IScaleProduct GetProduct(string connectionString)
        {
            try
            {
                if (this.PrdGuid == Guid.Empty)
                    return null;

                if (_prd == null || _prd.Guid != this.PrdGuid)
                {
                    this._prd = ClsProduct.LoadData(this.PrdGuid, connectionString).value;
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ext)
            {
                Log.Error(ext, "");
            }
            return _prd;
        }

        /// <summary>
        /// Unlike GetProduct this is not cached, so each call loads the scale again. The result's
        /// value may be null, and callers dereference it.
        /// </summary>
        public IScaleInfo GetScale(string connectionString)
        {
            return ClsScaleInfo.LoadData(this.ScaleId, connectionString).value;
        }

        #endregion

        #region متدها

        /// <summary>
        /// Returns -1 in value when the procedure yields no row or an exception occurs. A row whose
        /// first column is null or not numeric yields 0, because ParseToInt falls back to 0.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<int>> SuggestNextMemoryNoAsync(int scaleId, string productId, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<int> ret = new ReturnedSaveFuncInfoWithValue<int>() { value = -1 };

            try
            {

                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}", "SuggestNextMemoryNoAsync");
                    return ret;
                }

                // A null productId becomes an empty barcode rather than a null parameter, since
                // AddWithValue cannot send a C# null.
                string barCode = productId?.FixString()?.RemoveNoNumbers() ?? "";

                using (var cn = new SqlConnection(connectionString))
                {
                    var cmd = new SqlCommand("sp_Scale_Mem_MaxMemNO", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    };
                    cmd.Parameters.AddWithValue("@ScaleID", scaleId);
                    cmd.Parameters.AddWithValue("@BarCode", barCode);

                    await cn.OpenAsync();
                    using (var dr = await cmd.ExecuteReaderAsync())
                    {
                        if (await dr.ReadAsync())
                        {
                            ret.value = Utilities.ParseToInt(dr[0].ToString(), 0);
                        }
                        dr.Close();
                        cn.Close();

                    }
                }
            }
            catch (Exception ext)
            {
                ret.AddReturnedValue(ext, "", "SuggestNextMemoryNoAsync");
                Log.Error(ext, "");
            }
            return ret;
        }

        /// <summary>
        /// A memory number counts as valid when the procedure returns no row (ExecuteScalar gives
        /// null) or returns a value that parses to true. A DBNull result prints as an empty string,
        /// which parses to the false fallback, so it is reported as invalid.
        /// </summary>
        public static ReturnedSaveFuncInfo ValidMemoryNumber(short scaleId, int memNo, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {

                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("[sp_Scale_Mem_TypeScale]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        // Scales the connection timeout by 100. With SqlConnection's default
                        // 15-second connect timeout, for example, the command may run for 1500
                        // seconds.
                        cmd.CommandTimeout = cmd.Connection.ConnectionTimeout * 100;
                        cmd.Parameters.AddWithValue("@ScaleID", scaleId);
                        cmd.Parameters.AddWithValue("@MemNO", memNo);
                        cn.Open();
                        var x = cmd.ExecuteScalar();
                        bool isValid = x == null || Utilities.ParseToBoolean(x.ToString(), false);
                        cn.Close();

                        if (!isValid)
                        {
                            ret.AddError($"حافظه {memNo} از ترازوی {scaleId} مجاز نمی باشد");
                        }

                    }
                }
            }
            catch (Exception ext)
            {
                ret.AddReturnedValue(ext, "", "ValidMemoryNumber");
                Log.Error(ext, "");
            }
            return ret;
        }

        /// <summary>
        /// Writes the memory row for this instance's ScaleId, MemoryNumber and PrdGuid. The
        /// semaphore is keyed by the PrdGuid string, so concurrent saves of the same product run
        /// one at a time, while different products proceed in parallel.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(string connectionString, CancellationToken token, short tryCount)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var semaphore = await Locks.LocksInstance.GetSemaphoreAsync(this.PrdGuid.ToString());
            try
            {
                // The wait happens inside the try so the finally block releases the semaphore on
                // every exit path after this point, including the early cancellation and
                // connection-string returns.
                await semaphore.WaitAsync();

                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                // The product is fetched once and reused for every parameter. If it is null, the
                // row is still written with empty text, price 0 and Vazni true.
                var scaleProduct = GetProduct(connectionString);

                using (var cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync(token);
                    var cmd = new SqlCommand("sp_Scale_Mem_SaveByPrdGuid", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    };
                    cmd.Parameters.AddWithValue("@ScaleID", this.ScaleId);
                    cmd.Parameters.AddWithValue("@MemNO", this.MemoryNumber);
                    cmd.Parameters.AddWithValue("@Date", DateTime.Now);
                    cmd.Parameters.AddWithValue("@ISSaved", this.IsSaved);
                    cmd.Parameters.AddWithValue("@PRDCode", scaleProduct?.Code ?? "");
                    cmd.Parameters.AddWithValue("@Barcode", scaleProduct?.Barcode ?? "");
                    cmd.Parameters.AddWithValue("@Name", scaleProduct?.Name ?? "");
                    cmd.Parameters.AddWithValue("@Price", scaleProduct?.PriceOriginal ?? 0);
                    cmd.Parameters.AddWithValue("@Vazni", scaleProduct?.IsWeight ?? true);
                    // The price on the scale is only computed when the cached product is a
                    // ClsProduct; any other IScaleProduct sends 0.
                    cmd.Parameters.AddWithValue("@PriceOnScale", (scaleProduct as ClsProduct)?.GetPriceOnScale(connectionString) ?? 0);
                    cmd.Parameters.AddWithValue("@CodeOnScale", scaleProduct?.CodeOnScale ?? "");
                    cmd.Parameters.AddWithValue("@NameScale", ClsScaleInfo.LoadData(this.ScaleId, connectionString).value?.Name ?? "");
                    cmd.Parameters.AddWithValue("@PrdGuid", this.PrdGuid);
                    // GetScale loads the scale a second time here. A null scale throws inside the
                    // try, so it ends up logged and added to the result rather than escaping.
                    cmd.Parameters.AddWithValue("@ConnectionType", (short)GetScale(connectionString).ConnetcionType);
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();

                }
            }
            catch (Exception ext)
            {
                // Calling GetProduct in the log message may query the database again, and that
                // call handles its own failures.
                Log.Error(ext, $"PrdGuid:{this.PrdGuid},ScaleId:{this.ScaleId},MemNo:{this.MemoryNumber},PrdId:{GetProduct(connectionString)?.Id}");
                ret.AddReturnedValue(ext, "", "SaveAsync");
            }
            finally
            {
                semaphore.Release();
            }
            return ret;
        }

        /// <summary>
        /// Converts the web product with the given default price type and stores it. It then clears
        /// the cached product and writes the memory slot through the connection-string overload.
        /// Only a conversion error or cancellation stops the chain; other errors from
        /// ClsProduct.Save are merged into the result and the memory save still runs.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebProduct prd, EnPriceType defultPriceType, string connectionString, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                var convRet = ClsProduct.Convert(prd, defultPriceType, connectionString);
                if (convRet.HasError)
                {
                    ret.AddReturnedValue(convRet);
                    return ret;
                }

                #region Save Product
                ret.AddReturnedValue(ClsProduct.Save(convRet.value, connectionString));

                if (ret.HasTokenCancelle) return ret;

                // Clearing the cache forces the next GetProduct to read the product just saved
                // instead of an older copy with the same Guid.
                _prd = null;
                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                #endregion

                ret.AddReturnedValue(await SaveAsync(connectionString, token));
            }
            catch (Exception ext)
            {
                Log.Error(ext, "");
                ret.AddReturnedValue(ext, "", "SaveAsync");
            }
            return ret;
        }

        /// <summary>
        /// The line counter records how far the method got, so an exception log shows the failed
        /// step. For example, Line:6 means the failure came while building the write message. A
        /// TaskCanceledException is swallowed and returns whatever the result holds at that point.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(string connectionString, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                // A missing product and a product with an empty code are both rejected here,
                // before any database write.
                if (string.IsNullOrEmpty(GetProduct(connectionString)?.Code))
                {
                    line = 1;
                    ret.AddError("کد کالا خالی می باشد");
                    return ret;
                }

                line = 2;

                if (token.IsCancellationRequested)
                {
                    line = 3;
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                line = 4;

                // Errors from the row save other than cancellation do not stop the method, so the
                // write message is still queued after a failed row save.
                ret.AddReturnedValue(await SaveAsync(connectionString, token, 10));

                line = 5;

                if (ret.HasTokenCancelle) return ret;

                line = 6;
                // The cast yields null for a product that is not a ClsProduct. The initializer
                // below then throws, and the exception is logged with Line:6.
                var prd = GetProduct(connectionString) as ClsProduct;

                // The message is due immediately, expires after ten days and may be retried up to
                // 500 times. Its price comes from GetPriceOnScale, matching the PriceOnScale
                // column written by the private save.
                var writeMsg = new ClsScaleMessage_WriteMem()
                {
                    Barcode = prd.Barcode,
                    Code = prd.Code ?? "",
                    DateM = DateTime.Now,
                    ExpireDate = DateTime.Now.AddDays(10),
                    MaxTryCount = 500,
                    MemNo = this.MemoryNumber,
                    Name = prd.Name,
                    NextTry = DateTime.Now,
                    UnitPrice = prd.GetPriceOnScale(connectionString),
                    Vazni = prd.IsWeight,
                    ScaleId = this.ScaleId
                };

                line = 7;
                ret.AddReturnedValue(await ClsScaleMessage_WriteMem.SaveAsync(writeMsg, connectionString, token));
            }
            catch (TaskCanceledException)
            {

            }
            catch (Exception ext)
            {
                Log.Error(ext, $"Line:{line}");
                ret.AddReturnedValue(ext, "", "SaveAsync");
            }
            return ret;
        }

        /// <summary>
        /// Returns null itself, not a result object, when neither a non-empty Guid nor a non-zero
        /// memory number is given, so callers must check for null. Each optional key is sent only
        /// when it has a value. When no row matches, a new memory filled with the requested keys
        /// and scale is returned instead of an error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<ClsScaleMemory>> GetAsync(int scaleId, Guid? prdGuid, int? memNo, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<ClsScaleMemory> item = new ReturnedSaveFuncInfoWithValue<ClsScaleMemory>();
            try
            {
                if ((prdGuid ?? Guid.Empty) == Guid.Empty && (memNo ?? 0) == 0)
                    return null;

                if (string.IsNullOrEmpty(connectionString))
                {
                    item.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}", "GetAsync");
                    return item;
                }

                using (var cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (var cmd = new SqlCommand("sp_Scale_Mem_SelectRowByGuidOrMemNo", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        cmd.Parameters.AddWithValue("@ScaleID", scaleId);
                        if (prdGuid.HasValue)
                            cmd.Parameters.AddWithValue("@prdGuid", prdGuid);
                        if (memNo.HasValue)
                            cmd.Parameters.AddWithValue("@memNo", memNo);

                        // The reader is opened synchronously even though the connection was opened
                        // asynchronously.
                        using (var dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                item.value = await LoadDataAsync(dr);
                            }
                            else
                            {
                                // Seeding the missing-row case with the requested keys lets the
                                // caller save it as a new slot. A memory number is copied only
                                // when it is positive, and the scale id only when it is positive.
                                item.value = new ClsScaleMemory();
                                if (item.value.PrdGuid == Guid.Empty)
                                    item.value.PrdGuid = prdGuid ?? Guid.Empty;
                                if (((memNo ?? 0) > 0) && (item.value.MemoryNumber <= 0))
                                    item.value.MemoryNumber = memNo ?? 0;
                                if (scaleId > 0)
                                    item.value.ScaleId = scaleId;
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ext)
            {
                item.AddReturnedValue(ext, "", "GetAsync");
                Log.Error(ext, "");
            }
            return item;
        }

        /// <summary>
        /// Nothing in this method is awaited, so it runs synchronously. ScaleID tolerates nulls
        /// through ParseToInt, but PrdGuid, MemNO, Date and ISSaved are cast directly. A DBNull in
        /// any of those throws, is logged, and returns the item only partly filled. For example, a
        /// null MemNO leaves ScaleId and PrdGuid set and the rest at their defaults.
        /// </summary>
        private static async Task<ClsScaleMemory> LoadDataAsync(SqlDataReader dr)
        {
            ClsScaleMemory item = new ClsScaleMemory();
            try
            {
                if (dr.IsClosed)
                    return item;

                item.ScaleId = Utilities.ParseToInt(dr["ScaleID"].ToString(), 0);

                item.PrdGuid = (Guid)dr["PrdGuid"];
                item.MemoryNumber = (int)dr["MemNO"];
                item.DateM = (DateTime)dr["Date"];
                item.IsSaved = (bool)dr["ISSaved"];

                // Name, PriceOnScale and Vazni may be null, so each is copied only when present
                // and otherwise left at its default.
                if (dr["Name"] != DBNull.Value)
                    item.CurrentName = dr["Name"].ToString();

                if (dr["PriceOnScale"] != DBNull.Value)
                    item.CurrentPrice = (decimal)dr["PriceOnScale"];

                if (dr["Vazni"] != DBNull.Value)
                    item.CurrentVazni = (bool)dr["Vazni"];

            }
            catch (Exception ext)
            {
                Log.Error(ext, "");
            }
            return item;
        }

        /// <summary>
        /// Deletes the row, then queues a write message with empty name and code, price 0 and Vazni
        /// true for the same memory number, so the scale's slot is overwritten with blank values.
        /// Cancellation after the delete returns before the message is queued, which leaves the row
        /// gone without a message.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteAsync(short scaleId, int prdId, int memNo, string connectionString, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                using (var cn = new SqlConnection(connectionString))
                {
                    var cmd = new SqlCommand("sp_Scale_Mem_DeleteRow", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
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

                    var writeMsg = new ClsScaleMessage_WriteMem()
                    {
                        Barcode = "",
                        Code = "",
                        DateM = DateTime.Now,
                        ExpireDate = DateTime.Now.AddDays(10),
                        MaxTryCount = 500,
                        MemNo = memNo,
                        Name = "",
                        NextTry = DateTime.Now,
                        UnitPrice = 0,
                        Vazni = true,
                        ScaleId = scaleId
                    };

                    ret.AddReturnedValue(await ClsScaleMessage_WriteMem.SaveAsync(writeMsg, connectionString, token));
                    cn.Close();
                }
            }
            catch (Exception ext)
            {
                Log.Error(ext, "");
                ret.AddReturnedValue(ext, "", "DeleteAsync");
            }
            return ret;
        }

        /// <summary>
        /// Copies each listed scale onto itself with CopyMem, skipping null entries. CopyMem
        /// handles its own errors and its result is discarded, so the returned value reports only
        /// exceptions raised while listing the scales or looping.
        /// </summary>
        public static ReturnedSaveFuncInfo RewriteScaleMemories(string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var scales = ClsScaleInfo.ListAll(connectionString)?.value;

                if (scales != null && scales.Any())
                {
                    foreach (var item in scales)
                    {
                        if (item == null)
                            continue;

                        CopyMem(item.Id, item.Id, connectionString);
                    }
                }
            }
            catch (Exception ext)
            {
                Log.Error(ext, "");
                ret.AddReturnedValue(ext, "", "RewriteScaleMemories");
            }
            return ret;
        }

        /// <summary>
        /// Runs the copy procedure from scaleId1 to scaleId2 synchronously. It passes the ZaribRial
        /// setting converted to float, which can lose precision for large or highly precise decimal
        /// values.
        /// </summary>
        public static ReturnedSaveFuncInfo CopyMem(int scaleId1, int scaleId2, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}");
                    return ret;
                }

                using (var cn = new SqlConnection(connectionString))
                {
                    var cmd = new SqlCommand("sp_Scale_Copy", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    };
                    cmd.Parameters.AddWithValue("@ScaleID1", scaleId1);
                    cmd.Parameters.AddWithValue("@ScaleID2", scaleId2);
                    // Reading the setting happens before the connection opens, and any failure in
                    // it lands in the catch block like a database error.
                    cmd.Parameters.AddWithValue("@ZaribRial", (float)CLSSettings.GetZaribRial(connectionString).value);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }
            }
            catch (Exception ext)
            {
                ret.AddReturnedValue(ext, "", "CopyMem");
                Log.Error(ext, "");
            }
            return ret;
        }

        /// <summary>
        /// If no rows come back, value stays null instead of an empty list. Errors are logged and
        /// added to the result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<ClsScaleMemory>>> GetAllAsync(string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<List<ClsScaleMemory>> ret = new ReturnedSaveFuncInfoWithValue<List<ClsScaleMemory>>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError($"رشته اتصال ترازو موجود یا معتبر نمی باشد {connectionString}", "GetAllAsync");
                    return ret;
                }

                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("sp_Scale_Mem_SelectAll", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        await cn.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            // Rows are read synchronously. Each row goes through LoadDataAsync, so
                            // a row with bad columns is added partly filled instead of aborting
                            // the list.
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
            }
            catch (Exception ext)
            {
                ret.AddReturnedValue(ext, "", "GetAllAsync");
                Log.Error(ext, "");
            }
            return ret;
        }

        #endregion
    }
}
