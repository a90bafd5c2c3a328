/*
 * Wage rule object implementing IWage and IHasContext: a price-or-percent amount with a
 * calculation method, a MinTransaction..MaxTransaction range, a master type and a status flag,
 * bound to one cache context for its whole life. Reads and duplicate lookups forward directly to
 * ClsCache.GetCache(contextGuid).CacheRepository.Wage. SaveAsync serialises writes on a static
 * semaphore, opens a transaction when none is supplied, checks for overlaps and then saves.
 * SaveRangeAsync loops over a list calling SaveAsync and reports progress through a callback.
 */
using EntityCache.Utilities;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using PacketParser.EventArgs;
using PacketParser.Filters.Khazane;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace EntityCache.Business.Global
{
    public class WageBusiness : IWage, PacketParser.Entities.Interfaces.IHasContext
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public EnWageType Type { get; set; }
        public string TypeForDispaly { get => Type.GetDisplay(); }
        public EnWageCalculationMethod CalculationMethod { get; set; }
        public string CalcutationMethodForDisplay { get => CalculationMethod.GetDisplay(); }
        public decimal PriceOrPercent { get; set; }
        public string PriceOrPercentForDisplay
        {
            get
            {
                // Only the Price method gets N0 formatting, so 1500000 becomes "1,500,000" under a
                // culture with comma grouping. Every other method shows the raw decimal with dots
                // turned into '/', so 2.50 shows as "2/50" because decimal keeps trailing zeros.
                if (CalculationMethod == EnWageCalculationMethod.Price)
                    return PriceOrPercent.ToString("N0");
                return PriceOrPercent.ToString().Replace(".", "/");
            }
        }
        public decimal MinTransaction { get; set; }
        public decimal MaxTransaction { get; set; }
        public string ContextGuid { get; private set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public EnKhazaneMaster MasterType { get; set; }
        [JsonIgnore]
        [XmlIgnore]
        public bool IsChecked { get; set; }
        public Guid? ServerGuid { get; set; }

        /// <summary>
        /// Every cache, repository and transaction call on the instance resolves through this
        /// context guid.
        /// </summary>
        public WageBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static Task<IEnumerable<WageBusiness>> GetAllAsync(string contextGuid, WageFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Wage.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// Shared by all instances and contexts, so wage saves are processed one at a time per
        /// process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Every parameter has a default, so a bare SaveAsync() saves under EnSystem.Accounting
        /// inside its own transaction. Passing a tranName enlists the save in the caller's
        /// transaction, which this method neither begins nor settles.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system = EnSystem.Accounting, CancellationToken token = default, bool send2Server = false, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, string tranName = "", bool awaitOnSend = false)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                send2Server = send2Server && ClsCache.GetCache(this.ContextGuid).BufferEnable;
                // Acquires the semaphore through the guard helper with the caller's token. The
                // guard's own Token is checked next, and leaving the using block releases the
                // slot.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "WageBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await this.CheckValidationAsync(system, token, tranName));
                    // Any error gathered so far, from beginning the transaction or from
                    // validation, stops the method before the repository save.
                    if (ret.HasError)
                        return ret;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Wage.SaveAsync(this, 1, token, tranName));
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            finally
            {
                // Only a transaction this call opened is settled, with ret.HasError deciding its
                // outcome, whether the method ended normally, returned early or caught an
                // exception.
                if (autoTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns an empty result for Admin. Otherwise it reports a missing Type and any other
        /// wage the repository flags for the same master type, type, range and calculation method.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (system == EnSystem.Admin)
                    return res;
                // A None type records an error but does not stop the overlap query, so both
                // problems can appear together.
                if (this.Type == EnWageType.None)
                    res.AddError("نوع عملیات مشخص نشده است");

                var anyWageIsDup = await IsDuplicateCodeAsync(ContextGuid, MasterType, Type, MinTransaction, MaxTransaction, Guid, CalculationMethod, token, tranName);
                res.AddReturnedValue(anyWageIsDup);
                // Entries with this wage's own Guid are skipped, which lets an existing wage be
                // re-saved without clashing with its stored copy.
                if (anyWageIsDup.value?.Any(p => p.Guid != Guid) == true)
                {
                    res.AddError(system, $"مبلغ حداقل یا حداکثر تراکنش {Name} با کارمزد دیگری همپوشانی دارد \r\n" +
                        $"حداقل تراکنش:{MinTransaction}\r\n" +
                        $"حداکثر تراکنش:{MaxTransaction}");
                    // Each non-null entry in the repository result is added as a separate error
                    // line with its guid, name and N0-formatted range.
                    foreach (var item in anyWageIsDup.value)
                    {
                        if (item != null)
                            res.AddError($"تداخل با کارمزد ({item.Guid})-({item.Name})-({item.MinTransaction.ToString("N0")}=>{item.MaxTransaction.ToString("N0")})");
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                res.AddReturnedValue(exc);
            }
            return res;
        }


        /// <summary>
        /// Saves every wage in sequence, each in its own SaveAsync transaction, so earlier items
        /// stay saved if a later one fails or the token is cancelled. All results are merged into
        /// one ReturnedSaveFuncInfo.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<WageBusiness> lst, bool send2Server, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                // A null or empty list exits here, but the finally block still runs.
                if (lst?.Any() != true)
                    return ret;
                var current = 0;
                foreach (var item in lst)
                {
                    current++;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await item.SaveAsync(system, token, send2Server));
                    if (percentCompleted != null)
                    {
                        invokeToken?.Cancel();
                        // Each report gets a fresh one-minute token, and the previous one is
                        // cancelled first. The callback receives the total, the position and the
                        // item name, so for five wages the positions run from 1 to 5.
                        invokeToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                        var invokeTkn = invokeToken.Token;
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(lst.Count(), current, item.Name, invokeTkn));
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            finally
            {
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                    var invokeTkn = invokeToken.Token;
                    // Completion report with position equal to the total (0 and 0 for a null list)
                    // and an empty name. It is not awaited, so it may reach the callback after the
                    // method returns.
                    Task.Run(() =>
                    {
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn));
                    });
                }
            }
            return ret;
        }

        public static Task<WageBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Wage.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Looks up by ServerGuid rather than the local Guid.
        /// </summary>
        public static Task<WageBusiness> GetByServerGuidAsync(string contextGuid, Guid serverGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Wage.GetByServerGuidAsync(serverGuid, token, tranName);
        }

        /// <summary>
        /// Forwards to the repository. CheckValidationAsync passes the wage's own Guid and range
        /// here and treats any returned wage with a different Guid as a conflict.
        /// </summary>
        public static Task<ReturnedSaveFuncInfoWithValue<List<WageBusiness>>> IsDuplicateCodeAsync(string contextGuid, EnKhazaneMaster master, EnWageType typeEnteghal, decimal minPrice, decimal maxPrice, Guid guid, EnWageCalculationMethod calcMethod, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Wage.IsDuplicateCodeAsync(master, typeEnteghal, minPrice, maxPrice, guid, calcMethod, token, tranName);
        }
    }
}
