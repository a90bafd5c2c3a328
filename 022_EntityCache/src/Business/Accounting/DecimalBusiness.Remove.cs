/*
 * Holds a named record with a country, a last price and change timestamps, and saves or removes it
 * through the repository of the cache chosen by ContextGuid. SaveAsync runs under a guard on one
 * static semaphore, opens its own transaction when no tranName is given, and validates, which may
 * rename the record to avoid a name/country clash. It then stamps LastUpdate when tracked fields
 * changed, saves, and writes a DecimalUpdatesBusiness history row when the price moved.
 * SaveRangeAsync calls SaveAsync for each item in turn and reports progress. Errors are collected
 * in a ReturnedSaveFuncInfo instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using Serilog;

namespace EntityCache.Business.Accounting
{
    public class DecimalBusiness : IDecimal
    {
        #region  Public Properties

        public Guid Guid { get; set; }

        public string Name { get; set; }
        public string Country { get; set; }

        public string NameForDisplay { get { return Name + " (" + Country + ")"; } }
        public string Description { get; set; }

        public bool Status { get; set; }

        public string Abstract { get; set; }

        /// <summary>
        /// Defaults to construction time, but SaveAsync overwrites it with the current time before
        /// validation runs.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public DateTime LastUpdate { get; set; }
        /// <summary>
        /// LastUpdate is set only by SaveAsync, and only when Name, Country, LastPrice or Abstract
        /// differ from the stored record.
        /// </summary>
        public string LastUpdateSh { get { return Calendar.MiladiToShamsi(LastUpdate); } }
        public decimal LastPrice { get; set; }
        public Int16 IconIndex { get; set; }
        public string NameCountry => Name ?? "-" + Country;

        public string ContextGuid { get; set; }

        #endregion
        /// <summary>
        /// A single slot shared by every instance in every context, so guarded saves of this type
        /// run one at a time; RemoveAsync does not take it.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #region  Constructor
        public DecimalBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion

        #region  Public Functions
        /// <summary>
        /// An empty tranName makes the method open and finish its own transaction; a non-empty one
        /// means the caller owns the transaction and must finish it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "", short autoFixTryCount = 0)
        {
            var autoTran = String.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // The guard is given a 60-second timeout, and cancellation is read from the token
                // on the returned object rather than from the caller's token.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, nameof(DecimalBusiness) + "/" + nameof(SaveAsync), 60 * 1000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await (ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName,timeoutMs:60*1000)));

                    // Set only after the begin step, so an early cancelled return or a guard
                    // failure never reaches TransactionDestiny in the finally block.
                    transactionHasBeenCreated = true;

                    Modified = DateTime.Now;

                    // Validation may append underscores to Name; throwExceptionIfError jumps to
                    // the catch block, so nothing is saved and the transaction is finished with an
                    // error.
                    ret.AddReturnedValue(await CheckValidationAsync(system, autoFixTryCount, token: token, tranName: tranName));
                    ret.throwExceptionIfError();

                    // Reads the stored row inside the same transaction before saving, so the
                    // comparisons below see the previous values.
                    var old = await (ClsCache.GetCache(ContextGuid).CacheRepository.DecimalRepository.GetFromDatabaseAsync(Guid, token, tranName));
                    // A new record (old is null) leaves LastUpdate unchanged.
                    if (old != null)
                        if (old.Name != Name || old.Country!=Country || old.LastPrice != LastPrice || old.Abstract != Abstract)
                            LastUpdate = DateTime.Now;

                    ret.AddReturnedValue(await (ClsCache.GetCache(ContextGuid).CacheRepository.DecimalRepository.SaveAsync(this, tryCount, token, tranName)));

                    // Command-line saves never write price history.
                    if (ret.HasError || system == EnSystem.CommandlineApplication)
                        return ret;

                    // For a new record, old?.LastPrice is null, which never equals a price, so
                    // saving a new record at price 5 still writes a history row.
                    if (old?.LastPrice == LastPrice)
                        return ret;

                    var decimalUpdate = new DecimalUpdatesBusiness(ContextGuid)
                    {
                        DateM = DateTime.Now,
                        DecimalGuid = Guid,
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = LastPrice,
                        Status = true,
                    };

                    // Uses the same tranName, so the history row commits or rolls back together
                    // with this record; the history type guards with its own separate semaphore.
                    ret.AddReturnedValue(await decimalUpdate.SaveAsync(token, awaitOnSemaphore: awaitOnSemaphore, tryCount: tryCount, tranName: tranName));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and stored in ret, so callers detect failure through
                // ret.HasError.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);

            }
            finally
            {
                // Passes ret.HasError so the transaction's outcome follows the errors collected
                // during the whole save.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await (ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError)));
            }

            return ret;
        }

        public static Task<DecimalBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.DecimalRepository.GetAsync(guid, token, tranName);

        public static Task<IEnumerable<DecimalBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default(CancellationToken), string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.DecimalRepository.GetAllAsync(status, token, tranName);

        /// <summary>
        /// Uses the same transaction handling as SaveAsync, but takes no semaphore, runs no
        /// validation and writes no history.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var autoTran = String.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await (ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, timeoutMs: 60 * 1000)));

                ret.AddReturnedValue(await (ClsCache.GetCache(ContextGuid).CacheRepository.DecimalRepository.RemoveAsync(Guid, tryCount, token, tranName)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs even when the begin step itself threw, because no creation flag is checked
                // here.
                if (autoTran)
                    ret.AddReturnedValue(await (ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError)));
            }
            return ret;
        }

        /// <summary>
        /// Items are saved one after another with autoFixTryCount 10, so up to ten underscores may
        /// be added to a clashing name. A failing item does not stop the loop. An empty tranName
        /// gives each item its own transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<DecimalBusiness> lst, short tryCount = 10, string tranName = "", Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            // Each progress call gets a fresh 60-second token and the previous one is cancelled,
            // so a handler still busy with the last report sees cancellation.
            CancellationTokenSource invokeToken = new CancellationTokenSource();
            try
            {
                if (lst == null || !lst.Any())
                    return ret;
                var current = 0;
                foreach (var item in lst)
                {

                    current++;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await (item.SaveAsync(system, token, tryCount: tryCount, tranName: tranName, autoFixTryCount: 10)));
                    if (percentCompleted != null)
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60 * 1000);
                        var invokeTkn = invokeToken.Token;

                        // lst.Count() enumerates the sequence again on every report.
                        percentCompleted(new PercenteCompletedEventArgs(lst.Count(), current, item.Name, invokeTkn));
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
                // Always sends a final complete report (count, count, empty name), even after an
                // error or for an empty list (0, 0). It is started with Task.Run and not awaited.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60 * 1000);
                    var invokeTkn = invokeToken.Token;

                    Task.Run(() => percentCompleted(new PercenteCompletedEventArgs((lst == null ? 0 : lst.Count()), (lst == null ? 0 : lst.Count()), "", invokeTkn)));
                }
            }
            return ret;
        }

        #endregion

        #region  Private Functions

        /// <summary>
        /// Error checks add to ret. The auto-fix looks up the name/country pair and, if another
        /// Guid owns it, appends "_" and recurses with one try fewer. For example, "X" with two
        /// tries becomes "X_", and then "X__" if that is also taken, where the count reaches 0 and
        /// fixing stops.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, short autoFixTryCount, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                #region Errors

                if (String.IsNullOrEmpty(Name))
                    ret.AddError(system, "نام ارز پر نشده", nameof(Name));

                // SaveAsync sets Modified just before this, so the check matters mainly for other
                // callers.
                if (Modified > DateTime.Now)
                    ret.AddError(system,
                        $"زمان آخرین تغییر({Modified}) از زمان فعلی({DateTime.Now}) بزرگتر است");

                // Compares only years: in year N, a Modified in year N-11 fails and one in year
                // N-10 passes.
                if (Modified.Year < DateTime.Now.Year - 10)
                    ret.AddError(system, $"زمان آخرین تغییر({Modified}) نامعتبر است", nameof(Modified));

                #endregion

                #region AutoFix

                // Auto-fix is skipped when the system is ReportExcelTableConvertToJson.
                if (autoFixTryCount > 0 && system != EnSystem.ReportExcelTableConvertToJson)
                {
                    var old = await GetAsync(ContextGuid,Name, Country, token, tranName);
                    if (old != null && old.Guid != Guid)
                    {
                        Name += "_";
                        ret.AddReturnedValue(await (CheckValidationAsync(system, (short)(autoFixTryCount-1), token, tranName)));
                        return ret;
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Check duplicate data in database
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="name"></param>
        /// <param name="country"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static Task<DecimalBusiness> GetAsync(string contextGuid, string name, string country, CancellationToken token = default(CancellationToken), string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.DecimalRepository.GetAsync(name, country, token, tranName);

        /// <summary>
        /// Builds the object synchronously and wraps it in a completed task. An empty or null guid
        /// gets a new Guid, and the description is passed through FixString.
        /// </summary>
        public static Task<DecimalBusiness> GenerateNewWithDefaultsAsync(string contextGuid, string description = "", Guid? guid = null)
        {
            try
            {
                var val = new DecimalBusiness(contextGuid);

                if (!String.IsNullOrEmpty(description))
                    val.Description = description.FixString();
                if (guid != null && guid != Guid.Empty)
                    val.Guid = guid.Value;
                else
                    val.Guid = Guid.NewGuid();

                return Task.FromResult(val);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion
    }
}
