/*
 * Stores barcode entities tied to a product and a depot. Static helpers read them from the
 * per-context cache repository and write them under a shared database semaphore and a transaction.
 * Reads go straight to ClsCache.GetCache(contextGuid).CacheRepository.IBarcode. Removals and saves
 * begin their own transaction when tranName is empty and close it through
 * ClsCache.TransactionDestiny, passing ret.HasError. SaveBarcodes replaces a product's barcodes by
 * removing them and calling SaveRangeAsync, which calls SaveAsync for each barcode, which runs
 * CheckValidationAsync before the repository save. Inner calls receive the outer tranName and
 * awaitOnSemaphore false, so they join the open transaction and do not wait again on the one-slot
 * semaphore.
 */
using EntityCache.Mapping.BusinessMappers;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// Holds one barcode row. ContextGuid selects which ClsCache instance the instance methods use,
    /// and ChangeStatus tells validation whether the row is new.
    /// </summary>
    public class BarcodeBusiness : Serializable<BarcodeBusiness>, IBarcode, IHasContext, IHasChangeStatus
    {
        private string _barCode;
        private string _name;
        private string _description;
        private Guid? _depotGuid;

        public string BarCode
        {
            get => _barCode;
            set
            {
                // The barcode can be set only once: after it holds a non-empty value, only the
                // same value is accepted. For example, "123" followed by "456" throws, while a
                // null or empty field may take any value.
                if (!String.IsNullOrEmpty(_barCode) && _barCode != value)
                    throw new Exception("Change barcode value is not valid!");

                // Null is stored as an empty string, so after any assignment the getter never
                // returns null. Other values are stored as returned by FixString.
                _barCode = value?.FixString() ?? "";
            }
        }

        public DateTime CreateDate { get; set; }
        public short DepotId { get; set; }

        public string Description
        {
            get => _description;
            set => _description = value?.FixString() ?? "";
        }

        public DateTime ExpireDate { get; set; }

        public string Name
        {
            get => _name;
            set => _name = value?.FixString() ?? "";
        }

        public decimal Price { get; set; }
        public EnPriceType PriceType { get; set; }
        public decimal Quantity { get; set; }
        public Guid? PriceTypeGuid { get; set; }
        public BarcodePriceType Type { get; set; }
        /// <summary>
        /// Both Guid.Empty and null read back as null, so setting Guid.Empty and then reading the
        /// property gives null.
        /// </summary>
        public Guid? DepotGuid { get => (_depotGuid ?? Guid.Empty) == Guid.Empty ? null : _depotGuid; set => _depotGuid = value; }
        public Guid PrdGuid { get; set; }
        public Guid Guid { get; set; }
        public short Ordinal { get; set; }
        public string ContextGuid { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }

        /// <summary>
        /// Binds the instance to a cache context. CheckValidationAsync, SaveAsync and
        /// GetProductAsync all resolve the cache through this value.
        /// </summary>
        public BarcodeBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Uses the contextGuid argument, not the instance's ContextGuid, and passes status to the
        /// repository unchanged.
        /// </summary>
        public Task<int> DbCountAsync(string contextGuid, bool? status = null, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.DbCountAsync(status, token, tranName);
        }

        /// <summary>
        /// The barcodes whose sequence conflicts with another product's (data check 52).
        /// </summary>
        public static Task<IEnumerable<PacketParser.BusinessLayer.Models.Product.BarcodeModel>> GetAllConflictsAsync(string contextGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.GetAllConflictsAsync(token, tranName);

        public static Task<IEnumerable<BarcodeBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.GetAllAsync(token, tranName);
        }

        /// <summary>
        /// Loads all barcodes, then narrows them once per search word. Each word must appear in
        /// BarCode or in Name, using case-sensitive Contains. For example, "ab 12" keeps only rows
        /// where both "ab" and "12" appear.
        /// </summary>
        public static async Task<IEnumerable<BarcodeBusiness>> GetAllAsync(string contextGuid, string Searchtext, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var res = await ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.GetAllAsync(token, tranName);
                if (String.IsNullOrEmpty(Searchtext))
                    return res;

                // Words are split on spaces, slashes, brackets, line breaks, tabs and punctuation,
                // including Arabic-script punctuation.
                foreach (var item in Searchtext.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                {
                    // Where is deferred, so the filters run when the caller enumerates the result,
                    // after this try block has already returned.
                    res = res
                        .Where(p => p.BarCode.Contains(item) ||
                        p.Name.Contains(item)
                        );
                }
                return res;
            }
            catch (Exception ex)
            {
                // Logs with an empty message and rethrows, so callers still receive the original
                // exception.
                Log.Error(ex, "");
                throw;
            }
        }

        public static Task<BarcodeBusiness> GetAsync(string contextGuid, string barcode, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.GetAsync(barcode, token, tranName);
        }

        public static Task<List<BarcodeBusiness>> GetByPrdGuidAsync(string contextGuid, List<Guid> prdGuid, CancellationToken token, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.GetByPrdGuidAsync(prdGuid, token, tranName);
        }

        /// <summary>
        /// Removes every barcode of one product under _databaseSemaphore. With an empty tranName it
        /// makes a fresh transaction name, begins that transaction once inside the guard, and hands
        /// it to TransactionDestiny in finally. A caller that passes its own tranName keeps control
        /// of its transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid prdGuid, CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            // Records the last step reached, so the error log shows where an exception happened: 1
            // before the guard, 3 during the repository call, 4 after it.
            int line = 1;
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var disposableSemaphore = await PacketParser.Utilities.GaurdAsync(
                    _databaseSemaphore
                    , awaitOnSemaphore
                    , functionName: "BarcodeBusiness/RemoveAsync"
                    , token: token))
                {
                    // Returns a cancellation error before any database work. The finally block
                    // still runs for an automatic transaction.
                    if (disposableSemaphore.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    line = 3;
                    ret.AddReturnedValue(
                            await ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.RemoveAsyncByPrdGuid(prdGuid, tryCount, tranName, token));


                    line = 4;
                }
            }
            catch (Exception ex)
            {
                // Besides the step, the log records whether the repository's DatabaseManager is
                // null.
                Log.Error(ex, $"The Error Log iS Line :{line},DatabaseManager is :{ClsCache.GetCache(contextGuid).CacheRepository.DatabaseManager == null}");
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
        /// Removes rows for one barcode string. Unlike the product overload, it takes no semaphore;
        /// it only begins its own transaction when tranName is empty.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, string barcode, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.RemoveAsync(barcode, tryCount, tranName, token));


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
        /// Removes the barcodes of a list of product guids in one repository call, inside the
        /// caller's transaction or a new one. No semaphore is taken.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(string contextGuid, List<Guid> prdGuid, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).CacheRepository.IBarcode.RemoveRangeAsync(prdGuid, tryCount, tranName, token));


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
        /// Replaces each WebProduct's barcodes: it removes the old rows for prd.Guid, maps
        /// PrdBarcode to BarcodeBusiness items, stamps them with the product guid, and saves them.
        /// The whole loop shares one transaction, so TransactionDestiny decides the batch's outcome
        /// from the accumulated ret.HasError.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveBarcodes(EnSystem system, string contextGuid, IEnumerable<WebProduct> entityList, CancellationToken token, bool awaitOnSemaphore = true, string tranName = "")
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(SaveBarcodes));
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Tracks progress for the error log: 1 after the transaction begins, 2 to 8 inside the
            // loop.
            int line = 0;

            try
            {
                // The using var is scoped to the try block. The semaphore is held across every
                // product and released before finally calls TransactionDestiny.
                using var disposableSemaphore = await PacketParser.Utilities.GaurdAsync(
                    _databaseSemaphore
                    , awaitOnSemaphore
                    , functionName: "BarcodeBusiness/SaveBarcodes"
                    , token: token);
                if (disposableSemaphore.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                line = 1;

                foreach (var prd in entityList)
                {
                    if (disposableSemaphore.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    line = 2;
                    // Passes awaitOnSemaphore false because this method already holds the one-slot
                    // _databaseSemaphore. Passing tranName keeps the removal inside the batch
                    // transaction.
                    ret.AddReturnedValue(await RemoveAsync(contextGuid, prd.Guid, token, awaitOnSemaphore: false, tranName: tranName));

                    line = 3;
                    // ret accumulates every result, so this check also stops the loop on an error
                    // left by the previous product's SaveRangeAsync.
                    if (ret.HasError)
                        return ret;

                    line = 4;
                    // Products whose PrdBarcode is null or empty only have their old barcodes
                    // removed.
                    if (prd.PrdBarcode?.Count > 0)
                    {
                        if (disposableSemaphore.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        line = 5;
                        var barcodes = await BarcodeMapper.Instance.MapListAsync(contextGuid, prd.PrdBarcode, token: token);
                        line = 6;
                        foreach (var barcode in barcodes)
                        {
                            if (disposableSemaphore.Token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();
                            line = 7;
                            // Every mapped barcode gets the owning product's guid, overwriting
                            // what the mapper set, so the PrdGuid check in validation sees this
                            // product.
                            barcode.PrdGuid = prd.Guid;
                        }
                        line = 8;
                        // This check uses the caller's token, while the other checks in the loop
                        // use disposableSemaphore.Token.
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        // Saves with the guard's token, no progress callback, no second semaphore
                        // wait, and the shared transaction.
                        ret.AddReturnedValue(
                        await SaveRangeAsync(
                            system
                            , disposableSemaphore.Token
                            , barcodes
                            , awaitOnSemaphore: false
                            , tranName: tranName
                            , percentCompleted: null));
                    }
                }


            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{line}");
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
        /// Saves barcodes in list order through SaveAsync and adds every result to ret without
        /// stopping, so one failing barcode does not prevent later ones from being attempted. A
        /// null or empty list returns an empty result, but finally still reports 0 of 0 when a
        /// callback is given.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem System, CancellationToken token, List<BarcodeBusiness> barcodes, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "", Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            CancellationTokenSource invokeToken = new CancellationTokenSource();
            try
            {
                if (barcodes?.Any() != true)
                    return ret;
                int current = 0;
                foreach (var barcode in barcodes)
                {
                    // current is 1-based. With 4 barcodes, the event after the second save reports
                    // total 4, current 2 and that barcode's text.
                    current++;
                    ret.AddReturnedValue(await barcode.SaveAsync(System, token, awaitOnSemaphore, tryCount, tranName));

                    if (percentCompleted != null)
                    {
                        // Cancels the previous event's token before making a fresh one. Each token
                        // also cancels itself after 60000 ms, so a listener still handling an
                        // older event can see it is stale.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn = invokeToken.Token;
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(barcodes.Count(), current, barcode.BarCode, invokeTkn));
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
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    // Raises a final event with current equal to total and an empty barcode on the
                    // thread pool, without awaiting it. The method can return before the listener
                    // runs.
                    _ = Task.Run(() => percentCompleted?.Invoke(new PercenteCompletedEventArgs(barcodes?.Count() ?? 0, barcodes?.Count() ?? 0, "", invokeTkn)));
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns input unchanged when every character is an uppercase A-Z letter, a digit, or
        /// '/', and returns an empty string otherwise. For example, "AB/12" is returned, while
        /// "ab12" and "A-1" give "". Because .NET \d matches any Unicode decimal digit, non-Latin
        /// digits also pass. An empty input skips the loop and is returned as is.
        /// </summary>
        public static string CheckBarcode(string input)
        {
            using (new JaegerMonitor(nameof(CheckBarcode)))
            {
                try
                {
                    for (int i = 0; i < input.Length; i++)
                    {
                        Regex rx = new Regex("[A-Z]");
                        Regex rx1 = new Regex("[\\d]");
                        var m = rx1.Match(input[i].ToString());
                        var m1 = rx.Match(input[i].ToString());
                        if (!m.Success && !m1.Success)
                        {
                            if (input[i].ToString() != "/")
                            {
                                return "";
                            }
                        }
                    }
                    return input;
                }
                catch (Exception ex)
                {
                    // A null input fails on input.Length; the exception is logged here and
                    // rethrown.
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Collects every problem instead of stopping at the first. It checks for a missing
        /// product, a quantity that is not above zero, a barcode shorter than 3 characters,
        /// disallowed characters, and a barcode that already exists when this row is New. For
        /// AccClient, the length and character problems are only warnings, and a 13-character code
        /// with a wrong EAN-13 check digit adds a warning. Other systems report those problems as
        /// errors and skip the EAN-13 check.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (this.PrdGuid == Guid.Empty)
                    ret.AddError(system, $"کالایی به این بارکد اختصاص نیافته است");
                if (this.Quantity <= 0)
                    ret.AddError(system, $"تعداد بارکد صفر یا پایین تر از صفر است لطفا تعداد را مشخص کنید");
                if (this.DepotGuid == Guid.Empty)
                    ret.AddError(system, $"انبار انتخاب نشده");
                if (BarCode.Length < 3)
                    ret.AddReturnedValue(system == EnSystem.AccClient ? ReturnedState.Warning : ReturnedState.Error, $"بارکد حداقل باید شامل سه حرف باشد\r\nبارکد وارد شده:{BarCode}");
                if (system == EnSystem.AccClient)
                {
                    if (BarCode?.Length == 13 && !BarCode.IsValidEAN13Barcode())
                    {
                        // The message shows the expected check digit and a corrected code made of
                        // the first 12 characters plus that digit.
                        ret.AddWarning("رقم انتهایی مجاز برای بارکد EAN13\r\n" +
                            $"{BarCode.Checksum_EAN13Barcode()} میباشد.\r\n" +
                            $"بارکد وارد شده: {BarCode}\r\n" +
                            $"مقدار صحیح بارکد: {BarCode.Substring(0, 12)}{BarCode.Checksum_EAN13Barcode()} \r\n" +
                            "https://barcode-help.example/lastarticle/ean13-barcode");
                    }
                }
                if (CheckBarcode(BarCode) == "")
                    ret.AddReturnedValue(system == EnSystem.AccClient ? ReturnedState.Warning : ReturnedState.Error, $"در بارکد از حروف غیر مجاز استفاده شده\r\nبارکد:{BarCode}");
                // Looks up an existing row with the same barcode inside the same transaction. Only
                // a New entity treats a match as a duplicate, so an edited row that finds itself
                // is not an error.
                var _barcodeByBarcode = await GetAsync(this.ContextGuid, this.BarCode, token, tranName);
                if (ChangeStatus == EntityChangeSt.New && _barcodeByBarcode != null)
                {
                    // Loads the product that owns the existing barcode so the message can name it.
                    // If prd1 is null, the name is left blank.
                    var prd1 = await _barcodeByBarcode.GetProductAsync(system, tranName);
                    ret.AddError(system, "بارکد(" + this.BarCode + ") تکراری به کالای دیگری\r\n" + prd1?.Name + "\r\nتخصیص داده شده است.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // For non-client systems, also logs the collected error messages. This runs even
                // when an exception is rethrown, with ret holding only what was added before the
                // exception.
                if (ret.HasError && system != EnSystem.AccClient)
                    Log.Error("BarcodeBusiness Validation Has Error:" + ret.GetErrorMessage());
            }

            return ret;
        }

        /// <summary>
        /// Loads the compact product for PrdGuid with price calculation skipped. The caller here
        /// uses only its Name.
        /// </summary>
        private Task<ProductCompactBusiness> GetProductAsync(EnSystem system, string tranName, CancellationToken token = default)
        {
            return ProductCompactBusiness.GetAsync(this.ContextGuid
                , this.PrdGuid
                , system
                , token: token
                , tranName: tranName
                , ignorePriceCalculation: true);
        }

        /// <summary>
        /// Validates and then writes this barcode. It takes the semaphore unless awaitOnSemaphore
        /// is false, begins its own transaction when tranName is empty, and calls the repository
        /// save only if validation added no error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem System, CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            bool autoTran = String.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = global::System.Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Stays false when the guard throws or the method returns early on cancellation, so
            // finally never closes a transaction that was never begun.
            bool transactionHasBeenCreated = false;

            try
            {
                using var disposableSemaphore = await PacketParser.Utilities.GaurdAsync(
                _databaseSemaphore
                , awaitOnSemaphore
                , functionName: "BarcodeBusiness/SaveAsync"
                , token: token);
                if (disposableSemaphore.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                transactionHasBeenCreated = true;

                ret.AddReturnedValue(await CheckValidationAsync(System, token, tranName));

                if (!ret.HasError)
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.IBarcode.SaveAsync(this, tryCount, token, tranName));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // With bool operands, & evaluates both sides and gives the same result as &&.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError, true));
            }
            return ret;

        }

        /// <summary>
        /// Builds an unsaved New barcode with quantity 1, price 0, creation time now and expiry 50
        /// years ahead. It does no database access, so the returned task is already completed.
        /// BarCode is left unset, so it can still be assigned once. A null description becomes an
        /// empty string.
        /// </summary>
        public static Task<BarcodeBusiness> GenerateNewWithDefaultsAsync(string contextGuid, EnSystem system, Guid? PrdGuid = null, string description = "", Guid? DepotGuid = null, string tranName = "")
        {
            try
            {
                var ret = new BarcodeBusiness(contextGuid)
                {
                    Description = description ?? "",
                    CreateDate = DateTime.Now,
                    ChangeStatus = EntityChangeSt.New,
                    Quantity = 1
                };
                if (PrdGuid != null)
                    ret.PrdGuid = (Guid)PrdGuid;
                if (DepotGuid != null)
                    ret.DepotGuid = DepotGuid;
                ret.ExpireDate = DateTime.Now.AddYears(50);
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

        /// <summary>
        /// A single slot shared by every instance and every cache context, so guarded barcode saves
        /// and removals run one at a time across all contexts. SemaphoreSlim is not reentrant, so
        /// nested calls made while the slot is held pass awaitOnSemaphore false.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
