/*
 * Wage rule object holding a price-or-percent value, a calculation method, a
 * MinTransaction..MaxTransaction range and a MasterType. Static reads and duplicate checks go
 * straight to the context's CacheRepository.Wage, found through ClsCache.GetCache(contextGuid).
 * SaveAsync runs under one process-wide semaphore and may open its own transaction. It validates
 * through CheckValidationAsync, writes through the repository and settles the transaction in a
 * finally block. SaveRangeAsync calls SaveAsync item by item and reports progress through an
 * optional callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;
using PacketParser.EventArgs;
using PacketParser.Filters.Khazane;
using Serilog;

namespace EntityCache.Business.Global
{
    public class WageBusiness : IWage
    {
        /// <summary>
        /// Static, so every WageBusiness save in the process, whatever its context, waits on this
        /// single slot; only one save runs at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public EnWageType Type { get; set; }

        public string TypeForDispaly => Type.GetDisplay<EnWageType>();
        public EnWageCalculationMethod CalculationMethod { get; set; }
        public string CalcutationMethodForDisplay => CalculationMethod.GetDisplay<EnWageCalculationMethod>();
        public decimal PriceOrPercent { get; set; }
        public string PriceOrPercentForDisplay
        {
            get
            {
                // Percent values go through double and have dots replaced with '/', so 2.5 shows
                // as "2/5" where the culture writes a dot. Every other method shows the value with
                // N0, rounded to whole units with group separators.
                if (this.CalculationMethod == EnWageCalculationMethod.percent) return ((double)this.PriceOrPercent).ToString().Replace(".", "/");
                else return this.PriceOrPercent.ToString("N0");
            }
        }
        public decimal MinTransaction { get; set; }
        public decimal MaxTransaction { get; set; }

        /// <summary>
        /// Defaults to the local time at construction.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public string ContextGuid { get; private set; }
        public bool Status { get; set; } = true;
        public EnKhazaneMaster MasterType { get; set; }
        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public bool IsChecked { get; set; }
        public Guid? ServerGuid { get; set; }
        #region --Constructor
        /// <summary>
        /// The context guid selects which ClsCache instance every repository and transaction call
        /// on this object uses; it cannot be changed from outside after construction.
        /// </summary>
        public WageBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }
        #endregion

        #region Method: GetAllAsync
        public static Task<IEnumerable<WageBusiness>> GetAllAsync(string contextGuid, WageFilter filter, CancellationToken token = default(CancellationToken),
            string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Wage.GetAllAsync(filter: filter, token: token, tranName: tranName);
        }
        #endregion
        #region --Method: 
        /// <summary>
        /// When tranName is empty, the method creates its own transaction named by a new GUID and
        /// settles it through ClsCache.TransactionDestiny. When a name is passed, the caller's
        /// transaction is used and left for the caller to finish. Validation errors and exceptions
        /// are merged into the returned ReturnedSaveFuncInfo rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool send2Server, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, string tranName = "", bool awaitOnSend = false)
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // Becomes true only when the caller asked for it and the context has BufferEnable
                // set.
                send2Server = send2Server && ClsCache.GetCache(this.ContextGuid).BufferEnable;
                // Waits on the shared semaphore with a 60000 timeout value and the caller's token;
                // disposing the guard at the end of the using block releases it.
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "WageBusiness/SaveAsync", 60000, new[] { token }))
                {
                    // Returns before any transaction is begun, and transactionHasBeenCreated is
                    // still false, so the finally block has nothing to settle.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    // Set even when the caller owns the transaction, but the finally block also
                    // checks autoTran, so only a self-opened transaction is settled here.
                    transactionHasBeenCreated = true;
                    // Passes tranName so the duplicate query runs inside the same transaction as
                    // the save; any collected error returns before the repository write.
                    ret.AddReturnedValue(await this.CheckValidationAsync(system, token, tranName));
                    if (ret.HasError)
                        return ret;
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.Wage.SaveAsync(this, 1, token, tranName));
                }
            }
            catch (Exception ext)
            {
                Log.Error(ext, "");
                ret.AddReturnedValue(ext);
            }
            finally
            {
                // Runs on success, validation failure and exception alike, passing ret.HasError so
                // the transaction's outcome follows the collected errors.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        /// <summary>
        /// Collects every problem rather than stopping at the first: an undefined Type adds an
        /// error and the overlap query still runs.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Saves from the Tablet system skip validation entirely.
                if (system == EnSystem.Tablet) return res;
                if (this.Type == EnWageType.undefined) res.AddError("نوع عملیات مشخص نشده است");
                var checkRes = await IsDuplicateCodeAsync(this.ContextGuid, this.MasterType, this.Type, this.MinTransaction,
                    this.MaxTransaction, Guid, CalculationMethod, token, tranName);
                res.AddReturnedValue(checkRes);
                // Matches carrying this wage's own Guid are ignored, so re-saving an existing wage
                // does not conflict with its stored copy.
                if (checkRes.value?.Any(p => p.Guid != this.Guid) == true)
                {
                    res.AddError(system, $"مبلغ حداقل یا حداکثر تراکنش {this.Name} با کارمزد دیگری همپوشانی دارد \r\nحداقل تراکنش:{this.MinTransaction}\r\nحداکثر تراکنش:{this.MaxTransaction}");
                    // Once a conflict is found, each non-null returned wage is added as its own
                    // error line with its guid, name and N0-formatted range.
                    foreach (var selCF in checkRes.value)
                    {
                        if (selCF != null)
                            res.AddError($"تداخل با کارمزد ({selCF.Guid})-({selCF.Name})-({selCF.MinTransaction.ToString("N0")}=>{selCF.MaxTransaction.ToString("N0")})");
                    }
                }
            }
            catch (Exception ext)
            {
                Log.Error(ext, "");
                res.AddReturnedValue(ext);
            }

            return res;
        }
        /// <summary>
        /// Saves each wage through its own SaveAsync call with no tranName, so every item gets a
        /// separate transaction and a failing item does not undo the others. All results accumulate
        /// in one returned object.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<WageBusiness> lst, bool send2Server, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                // Null or empty input returns at once, but the finally block still sends a 0-of-0
                // completion report when a callback is given.
                if (lst?.Any() != true) return ret;
                var current = 0;
                foreach (var item in lst)
                {
                    current++;
                    // Cancellation is checked before each item, so items already saved stay saved.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await item.SaveAsync(system, token, send2Server));
                    if (percentCompleted != null)
                    {
                        // Each report gets a new token source that cancels itself after 60
                        // seconds, and the previous one is cancelled first. For a list of three,
                        // the callback sees (3,1,name1), (3,2,name2) and (3,3,name3).
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60 * 1000);
                        var invokeTkn = invokeToken.Token;
                        percentCompleted(new PercenteCompletedEventArgs(lst.Count(), current, item.Name, invokeTkn));
                    }
                }
            }
            catch (Exception ext)
            {
                Log.Error(ext, "");
                ret.AddReturnedValue(ext);
            }
            finally
            {
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60 * 1000);
                    var invokeTkn = invokeToken.Token;
                    // The final report (count, count, empty name) is queued on the thread pool and
                    // not awaited, so it may run after this method returns. It is sent after an
                    // exception or cancellation too.
                    System.Threading.Tasks.Task.Run(() =>
                        percentCompleted(new
                            PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)));
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the wages the repository reports as conflicting for the given master, type,
        /// range and calculation method. CheckValidationAsync treats any result other than the wage
        /// itself as a conflict.
        /// </summary>
        public static Task<ReturnedSaveFuncInfoWithValue<List<WageBusiness>>> IsDuplicateCodeAsync(string contextGuid, EnKhazaneMaster master, EnWageType typeEnteghal, decimal minPrice, decimal maxPrice
            , Guid guid, EnWageCalculationMethod calcMethod, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Wage.IsDuplicateCodeAsync(master, typeEnteghal, minPrice, maxPrice
            , guid, calcMethod, token, tranName);
        }

        public static Task<WageBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Wage.GetAsync(guid, token, tranName);
        }
        public static Task<WageBusiness> GetByServerGuidAsync(string contextGuid, Guid serverGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return EntityCache.ClsCache.GetCache(contextGuid).CacheRepository.Wage.GetByServerGuidAsync(serverGuid, token, tranName);
        }
        #endregion
    }
}
