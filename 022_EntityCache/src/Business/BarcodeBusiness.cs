/*
 * Reads, validates and writes barcode records for one cache context, always reaching storage
 * through ClsCache.GetCache(contextGuid).CacheRepository.IBarcode. The write methods share one
 * pattern. When no tranName is passed, they open a transaction under a fresh GUID name, collect
 * every outcome into a ReturnedSaveFuncInfo, and in finally hand its HasError flag to
 * ClsCache.TransactionDestiny. SaveAsync and FillBarcodesAsync run one at a time through a static
 * semaphore. SaveAsync runs CheckValidationAsync inside its transaction before persisting, and
 * SaveRangeAsync calls SaveAsync item by item. Write methods record exceptions in the result,
 * while queries and validation log and rethrow.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{

    public class BarcodeBusiness : Serializable<BarcodeBusiness>, IBarcode, IHasContext, IHasChangeStatus
    {
        #region Props
        /// <summary>
        /// The Name and Description setters pass values through FixString and store "" for null, so
        /// reads of those two properties never return null once a value has been assigned.
        /// </summary>
        string _barCode, _name, _description;
        public string BarCode
        {
            get => _barCode;
            // Once a non-empty barcode is stored, assigning any other value throws; reassigning
            // the same value is allowed. The check compares the raw incoming value before
            // FixString, so stored "ABC" accepts "ABC" but rejects "ABD". A null assigned while
            // the field is empty stores "".
            set
            {
                if (!String.IsNullOrEmpty(_barCode))
                    if (_barCode != value)
                        throw new Exception("Change barcode value is not valid!");
                _barCode = value?.FixString() ?? "";
            }
        }

        public DateTime CreateDate { get; set; }

        public string Description { get => _description; set => _description = value?.FixString() ?? ""; }
        public string Name { get => _name; set => _name = value?.FixString() ?? ""; }
        public decimal Price { get; set; }
        /// <summary>
        /// The true argument makes every compiled reference to PriceType a build error, so no code
        /// in the program can read or write it.
        /// </summary>
        [Obsolete("", true)]
        public EnPriceType PriceType { get; set; }
        public Guid? PriceTypeGuid { get; set; }
        public decimal Quantity { get; set; }
        public PacketParser.Entities.BarcodePriceType Type { get; set; }
        public short Ordinal { get; set; }
        Guid? _depotGuid;
        public Guid? DepotGuid
        {
            // Null and Guid.Empty both read back as null, so callers test DepotGuid for null only;
            // the setter stores whatever it receives.
            get => (_depotGuid ?? Guid.Empty) == Guid.Empty ? (Guid?)null : _depotGuid; set => _depotGuid = value;
        }
        public Guid PrdGuid { get; set; }
        public string ContextGuid { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }

        #endregion
        #region ctor
        /// <summary>
        /// The context key stored here is what every instance method passes to ClsCache.GetCache to
        /// find its cache and repository.
        /// </summary>
        public BarcodeBusiness(string contextGuid) : base()
        {
            ContextGuid = contextGuid;
        }
        #endregion

        /// <summary>
        /// Uses the contextGuid argument, not this instance's ContextGuid, so the count may come
        /// from a different cache than the instance belongs to.
        /// </summary>
        public Task<int> DbCountAsync(string contextGuid, bool? status = null, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.DbCountAsync(status, token, tranName);
        }



        public static Task<IEnumerable<BarcodeBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.GetAllAsync(token, tranName);
        }
        /// <summary>
        /// Each token from SplitString narrows the result further, so all tokens must match. A
        /// token matches when it is contained in BarCode or in Name (case-sensitive). For example,
        /// "ab 12" keeps only records that contain "ab" and also contain "12". The filters are
        /// deferred LINQ and run when the caller enumerates the result.
        /// </summary>
        public static async Task<IEnumerable<BarcodeBusiness>> GetAllAsync(string contextGuid, string Searchtext, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var result = await ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.GetAllAsync(token, tranName);
                if (String.IsNullOrEmpty(Searchtext))
                    return result;
                foreach (var text in Searchtext.SplitString())
                    result = result.Where(p => p.BarCode.Contains(text) || p.Name.Contains(text));
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }



        public static Task<BarcodeBusiness> GetAsync(string contextGuid, string barcode, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.GetAsync(barcode, token, tranName);
        }

        public static Task<List<BarcodeBusiness>> GetByPrdGuidAsync(string contextGuid, List<Guid> prdGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.GetByPrdGuidAsync(prdGuid, token, tranName);
        }


        public static async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(string contextGuid, List<Guid> prdGuid, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this method owns the transaction: it names one with a new
            // GUID, begins it with a 60000 timeout, and ends it in finally. A caller-supplied name
            // leaves beginning and ending the transaction to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.RemoveRangeAsync(prdGuid, tryCount, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is stored rather than rethrown so that HasError is true when
                // finally decides how TransactionDestiny ends the transaction.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }
        /// <summary>
        /// Same owned-transaction pattern as RemoveRangeAsync, applied to a single barcode string.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, string barcode, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.RemoveAsync(barcode, tryCount, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        /// <summary>
        /// Saves sequentially, passing the same tranName to every item. With an empty tranName,
        /// each SaveAsync therefore opens and ends its own transaction. A failing item adds its
        /// errors to ret and the loop moves on to the next one. A null or empty list returns an
        /// empty result, but finally still sends one final progress report of 0 of 0.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem System, CancellationToken token, List<BarcodeBusiness> barcodes, bool awaitOnSemaphore = true,
            short tryCount = 10, string tranName = "", Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var tSimpleCached = new CancellationTokenSource();
            try
            {
                if (barcodes?.Any() != true) return ret;
                var current = 0;
                foreach (var barcode in barcodes)
                {
                    current++;
                    ret.AddReturnedValue(await barcode.SaveAsync(System, token, awaitOnSemaphore, tryCount, tranName));
                    if (percentCompleted != null)
                    {
                        // Each report cancels the token source of the previous report and hands
                        // the callback a new token that cancels itself after 60000 ms. With three
                        // barcodes the callback gets (3,1,code), (3,2,code), (3,3,code) and then a
                        // closing (3,3,"").
                        tSimpleCached?.Cancel();
                        tSimpleCached = new CancellationTokenSource(60000);
                        var ktoken = tSimpleCached.Token;
                        percentCompleted?.Invoke(new PercenteCompletedEventArgs(barcodes.Count(), current, barcode.BarCode, ktoken));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (percentCompleted != null)
                {
                    tSimpleCached?.Cancel();
                    tSimpleCached = new CancellationTokenSource(60000);
                    var ktoken = tSimpleCached.Token;
                    // The closing report runs on the thread pool and is not awaited, so the method
                    // can return before the callback finishes.
                    _ = Task.Run(() =>
                    {
                        percentCompleted?.Invoke(new PercenteCompletedEventArgs(barcodes?.Count() ?? 0, barcodes?.Count() ?? 0, "", ktoken));
                    });
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns input unchanged when every character is an A–Z uppercase letter, a digit, or one
        /// of / + - _ . and space; otherwise it returns "". For example, "AB-12" comes back as is,
        /// but "ab12" gives "". An empty input also gives "", which CheckValidationAsync treats the
        /// same as a rejected barcode.
        /// </summary>
        public static string CheckBarcode(string input)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var reletter = new Regex("[A-Z]");
                    var renumber = new Regex(@"[\d]");
                    char[] allIgnoredChar = "/+-_. ".ToCharArray();
                    foreach (var c in input)
                    {
                        if (!renumber.Match(c.ToString()).Success && !reletter.Match(c.ToString()).Success && !allIgnoredChar.Contains(c))
                        {
                            return "";
                        }
                    }
                    return input;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            };
        }
        /// <summary>
        /// Collects every failed rule instead of stopping at the first one. For the Barcoding
        /// system, a barcode shorter than three characters or one with rejected characters counts
        /// as a warning; for any other system it is an error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (PrdGuid == Guid.Empty)
                    ret.AddError(system, $"کالایی به این بارکد اختصاص نیافته است");
                if (Quantity <= 0)
                    ret.AddError(system, $"تعداد بارکد صفر یا پایین تر از صفر است لطفا تعداد را مشخص کنید");
                if (DepotGuid == Guid.Empty)
                    ret.AddError(system, $"انبار انتخاب نشده");
                if (BarCode.Length < 3)
                    ret.AddReturnedValue(system == EnSystem.Barcoding ? ReturnedState.Warning : ReturnedState.Error,
                        $"بارکد حداقل باید شامل سه حرف باشد\r\n" +
                        $"بارکد وارد شده:{BarCode}");

                if (system == EnSystem.Barcoding)
                {
                    // Only 13-character barcodes checked under Barcoding get the EAN-13
                    // check-digit test. The warning shows the expected digit and a corrected code
                    // made from the first 12 characters plus the computed check digit.
                    if ((BarCode?.Length ?? 0) == 13)
                        if (!BarCode.IsValidEAN13Barcode())
                            ret.AddWarning($"رقم انتهایی مجاز برای بارکد EAN13\r\n" +
                            $"{BarCode.Checksum_EAN13Barcode()} میباشد.\r\n" +
                            $"بارکد وارد شده: {BarCode}\r\n" +
                            $"مقدار صحیح بارکد: {BarCode.Substring(0, 12) + BarCode.Checksum_EAN13Barcode()} \r\n" +
                            "https://vendor.example/lastarticle/ean13-barcode");
                }


                if (CheckBarcode(BarCode) == "")
                    ret.AddReturnedValue(system == EnSystem.Barcoding ? ReturnedState.Warning : ReturnedState.Error,
                        $"در بارکد از حروف غیر مجاز استفاده شده\r\n" +
                        $"بارکد:{BarCode}");

                // The lookup passes tranName so it sees rows written earlier in the same
                // transaction. Only a New entity that finds an existing record is rejected, and
                // the message names the product linked to that existing record; edited entities
                // skip this check.
                var b = await GetAsync(ContextGuid, BarCode, token, tranName: tranName);
                if (ChangeStatus == EntityChangeSt.New && b != null)
                {
                    var prd = await b.GetProductAsync(system, tranName);
                    ret.AddError(system, "بارکد(" + BarCode + ") تکراری به کالای دیگری\r\n" +
                                                prd?.Name +
                                                "\r\nتخصیص داده شده است.");
                }
                // Barcoding also resolves a product by the barcode string and reports a conflict
                // when it belongs to a product other than PrdGuid.
                if (system == EnSystem.Barcoding)
                {
                    var p = await ProductCompactBusiness.GetAsync(ContextGuid, BarCode, system, true, tranName, null, token);
                    if (p != null)
                        if (p.Guid != PrdGuid)
                            await ret.AddErrorAsync(
                                $"بارکد({BarCode}) تکراری به کالای دیگری\r\n {p.Name}\r\n تخصیص داده شده است.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Aggregated errors are logged only for systems other than Barcoding.
                if (ret.HasError)
                    if (system != EnSystem.Barcoding)
                        Log.Error($"{nameof(BarcodeBusiness)} Validation Has Error:{ret.GetErrorMessage()}");
            }
            return ret;
        }
        /// <summary>
        /// Resolves the product referenced by PrdGuid within this instance's context.
        /// </summary>
        Task<ProductCompactBusiness> GetProductAsync(EnSystem system, string tranName, CancellationToken token = default)
        {
            return ProductCompactBusiness.GetAsync(ContextGuid, PrdGuid, system, tranName: tranName, token: token);
        }
        /// <summary>
        /// This semaphore is static with a count of 1, so it is shared by all instances and
        /// contexts in the process. SaveAsync and FillBarcodesAsync therefore never overlap.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// The steps run in this order: take the semaphore guard with a 60000 timeout, check
        /// cancellation, begin the owned transaction, validate, persist only when validation found
        /// no error, and end the transaction in finally.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem System, CancellationToken token = default, bool awaitOnSemaphore = true,
            short tryCount = 10, string tranName = "")
        {
            var callerClassName = nameof(BarcodeBusiness);
            var callerMethodName = nameof(SaveAsync);
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, $"{callerClassName}/{callerMethodName}", 60000, token))
                {
                    // Returning here leaves transactionHasBeenCreated false, so finally does not
                    // try to end a transaction that was never begun.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await CheckValidationAsync(System, token, tranName: tranName));
                    if (!ret.HasError)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IBarcode.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The single & on two bools evaluates both operands but yields the same result as
                // &&.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;

        }
        /// <summary>
        /// Builds an unsaved entity flagged New, with quantity 1, price 0 and CreateDate set to
        /// local now. BarCode is left unset, so the first assignment fixes it for good. PrdGuid and
        /// DepotGuid are applied only when supplied, and the result is returned as an
        /// already-completed task with no storage access.
        /// </summary>
        public static Task<BarcodeBusiness> GenerateNewWithDefaultsAsync(string contextGuid, EnSystem system, Guid? PrdGuid = null, string description = "",
            Guid? DepotGuid = null, string tranName = "")
        {
            try
            {
                var ret = new BarcodeBusiness(contextGuid)
                {
                    Description = description ?? "",
                    CreateDate = DateTime.Now,
                    ChangeStatus = EntityChangeSt.New,
                    Quantity = 1,

                };
                if (PrdGuid != null)
                    ret.PrdGuid = PrdGuid.Value;
                if (DepotGuid != null)
                    ret.DepotGuid = DepotGuid.Value;
                ret.Price = 0;
                ret.ChangeStatus = EntityChangeSt.New;
                return Task.FromResult(ret);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }
        public static async Task<ReturnedSaveFuncInfo> FillBarcodesAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            var callerClassName = nameof(BarcodeBusiness);
            var callerMethodName = nameof(FillBarcodesAsync);
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var res = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await _databaseSemaphore.GaurdAsync(true, $"{callerClassName}/{callerMethodName}", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();
                    if (autoTran)
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                    // If beginning the transaction reported an error, the method returns before
                    // the repository call. The flag stays false, so finally ends no transaction.
                    if (res.HasError)
                        return res;
                    transactionHasBeenCreated = true;
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.FillBarcodesAsync(token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }
            return res;

        }

    }
}
