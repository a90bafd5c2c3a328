/*
 * Keeps currency and gold price entries for one cache context: it validates and saves them to the
 * accounting database, logs a price-history row when a price changes, and pulls new prices from a
 * server hub. SaveAsync is the central path, used by SaveRangeAsync for batches and by
 * SaveFromServerAsync for hub pushes. SaveAsync takes a static semaphore, opens or joins a named
 * transaction, validates, saves through the context's repository and, on a client, adds a
 * price-update record. HandleServerEvent must be called before hub data reaches
 * SaveFromServerAsync.
 */
using ClientHub.AccountingHubs;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Entities.GoldAndCurrency;
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace EntityCache.Business.Accounting
{
    public class DecimalBusiness : IDecimal, PacketParser.Entities.Interfaces.IHasContext
    {
        /// <summary>
        /// Static, so one save runs at a time across every instance and every context in the
        /// process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Raised once per hub batch by SaveFromServerAsync on the instance that EventManager
        /// returns; handlers return a Task.
        /// </summary>
        public event Func<object, System.EventArgs, Task> OnItemSaved;

        #region Properties

        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Country { get; set; }
        public string NameForDisplay => string.IsNullOrEmpty(Country) ? Name : $"{Name} ({Country})";
        public string Description { get; set; }
        public bool Status { get; set; }
        public string Abstract { get; set; }
        public DateTime LastUpdate { get; set; }
        public string LastUpdateSh => Calendar.MiladiToShamsi(LastUpdate);

        /// <summary>
        /// Only the second is zero-padded, so 9:05:07 shows as "9:5:07".
        /// </summary>
        public string Time => $"{LastUpdate.Hour}:{LastUpdate.Minute}:{(LastUpdate.Second >= 10 ? (object)LastUpdate.Second : $"0{LastUpdate.Second}")}";

        public decimal LastPrice { get; set; }
        public short IconIndex { get; set; }
        public string NameCountry => Name ?? "-" + Country;

        public string ContextGuid { get; set; }
        public string Symbol { get; set; }
        public bool IsChecked { get; set; }

        [System.Text.Json.Serialization.JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public DecimalBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.DecimalBusiness;

        public DateTime Modified { get; set; } = DateTime.Now;
        #endregion

        public DecimalBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Pass an empty tranName to let this call own its transaction; a non-empty name joins the
        /// caller's transaction, and the caller must then commit or roll it back.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "", short autoFixTryCount = 0)
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "DecimalBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                    // With an own transaction, the name is a fresh GUID string, and the begin
                    // result is merged into ret with the Default state.
                    if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Default);

                    transactionHasBeenCreated = true;
                    // Set just before validation, so the future-date check in CheckValidationAsync
                    // compares against a slightly later clock.
                    Modified = DateTime.Now;

                    // Validation can rename this item (duplicate auto-fix) before it is saved; any
                    // error throws into the catch below and rolls back an own transaction.
                    ret.AddReturnedValue(await CheckValidationAsync(system, autoFixTryCount, token, tranName));
                    ret.throwExceptionIfError();

                    var oldData = await ClsCache.GetCache(ContextGuid).CacheRepository.DecimalRepository.GetFromDatabaseAsync(Guid, token, tranName);
                    // LastUpdate is only refreshed when an existing row differs in Name, Country,
                    // LastPrice or Abstract; a new row keeps whatever LastUpdate the caller set.
                    if (oldData != null)
                    {
                        if (oldData.Name != Name ||
                            oldData.Country != Country ||
                            oldData.LastPrice != LastPrice ||
                            oldData.Abstract != Abstract)
                        {
                            LastUpdate = DateTime.Now;
                        }
                    }
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.DecimalRepository.SaveAsync(this, tryCount, token, tranName));
                    // A server save stops here and never writes price history.
                    if (ret.HasError || system == EnSystem.Server) return ret;

                    // اگر قیمت تغییری نکرده برگردان
                    if (oldData?.LastPrice == LastPrice) return ret;

                    // Reached for a new item too: when oldData is null, the nullable comparison
                    // above is false, so the first price is logged.
                    DecimalUpdatesBusiness check = new DecimalUpdatesBusiness(ContextGuid)
                    {
                        DateM = DateTime.Now,
                        DecimalGuid = Guid,
                        Guid = System.Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Price = LastPrice,
                        Status = true
                    };

                    // Saved under the same transaction name, so the history row commits or rolls
                    // back together with this item.
                    ret.AddReturnedValue(await check.SaveAsync(token, awaitOnSemaphore, tryCount, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Commits or rolls back only a transaction this call began, chosen by whether any
                // error was collected, including an exception.
                if (autoTran && transactionHasBeenCreated) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError), ReturnedState.Default);
            }
            return ret;
        }

        public static Task<DecimalBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.DecimalRepository.GetAsync(guid, token, tranName);
        }

        public static Task<IEnumerable<DecimalBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.DecimalRepository.GetAllAsync(status, token, tranName);
        }

        /// <summary>
        /// Items are saved one after another, with duplicate auto-fix enabled. With an empty
        /// tranName each item gets its own transaction, so an earlier item stays saved if a later
        /// one fails.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<DecimalBusiness> lst, short tryCount = 10, string tranName = "", Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                if (lst == null || !lst.Any()) return ret;

                var current = 0;
                foreach (var item in lst)
                {
                    current++;
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                    ret.AddReturnedValue(await item.SaveAsync(system, token, tryCount: tryCount, tranName: tranName, autoFixTryCount: 10));
                    if (percentCompleted != null)
                    {
                        // Each progress report gets a new 60-second token, and the previous
                        // report's token is cancelled.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn = invokeToken.Token;

                        // lst.Count() enumerates the sequence again for every item.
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
                // Runs even for a null or empty list, so a final report is still sent (0 of 0). It
                // runs on the thread pool and is not awaited.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    
                    Task.Run(() => percentCompleted(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)));
                }
            }
            return ret;
        }

        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, short autoFixTryCount, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(Name)) ret.AddError(system, "نام ارز پر نشده", nameof(Name));
                if (Modified > DateTime.Now) ret.AddError(system, $"زمان آخرین تغییر({Modified}) از زمان فعلی({DateTime.Now}) بزرگتر است");
                // Example: in 2025, a Modified value in 2014 is rejected, while 2015 passes.
                if (Modified.Year < DateTime.Now.Year - 10) ret.AddError(system, $"زمان آخرین تغییر({Modified}) نامعتبر است", nameof(Modified));

                // Skipped on the web system. Another record with the same Name and Country but a
                // different Guid gets an underscore appended, then validation runs again. With
                // autoFixTryCount 2, "Coin" can become "Coin_" and then "Coin__". Once the count
                // reaches zero, a duplicate is no longer checked.
                if (autoFixTryCount > 0 && system != EnSystem.Web)
                {
                    var t = await GetAsync(ContextGuid, Name, Country, token, tranName);
                    if (t != null && t.Guid != Guid)
                    {
                        Name = $"{Name}_";
                        ret.AddReturnedValue(await CheckValidationAsync(system, --autoFixTryCount, token, tranName));
                        return ret;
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

        public static Task<DecimalBusiness> GetAsync(string contextGuid, string name, string country,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.DecimalRepository.GetAsync(name, country, token, tranName);
        }

        public static Task<DecimalBusiness> GetAsync(string contextGuid, string slug, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.DecimalRepository.GetAsync(slug, token, tranName);
        }

        /// <summary>
        /// Runs synchronously and wraps the result; an empty or missing guid is replaced with a new
        /// one. Nothing is saved here.
        /// </summary>
        public static Task<DecimalBusiness> GenerateNewWithDefaultsAsync(string contextGuid, string description = "", Guid? guid = default)
        {
            try
            {
                var ret = new DecimalBusiness(contextGuid);
                if (!string.IsNullOrEmpty(description)) ret.Description = Text.FixString(description);

                if ((guid ?? Guid.Empty) != Guid.Empty) ret.Guid = guid.Value;
                else ret.Guid = Guid.NewGuid();

                return Task.FromResult(ret);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Does nothing if the context has no hub instance. Each call adds the handlers again, so
        /// calling it twice makes every push run SaveFromServerAsync twice.
        /// </summary>
        public void HandleServerEvent()
        {
            try
            {
                GoldAndCurrencyHubInstances instances = GoldAndCurrencyHubInstances.GetInstance(ContextGuid);
                if (instances?.GoldAndCurrency == null) return;

                instances.GoldAndCurrency.OnLogin += GoldAndCurrency_OnLogin;
                instances.GoldAndCurrency.DataRecieved += GoldAndCurrency_DataRecieved;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private CancellationTokenSource _saveToken;
        /// <summary>
        /// A null item in the list maps to an empty Namad, price 0 and the current time. An empty
        /// Namad matches no entry, because only entries with a Symbol are compared.
        /// </summary>
        private Task GoldAndCurrency_DataRecieved(List<WebGoldAndCurrencyDetail> e)
        {
            return SaveFromServerAsync(e?.Select(q => new GoldAndCurrencyRecord { Namad = q?.Namad ?? "", Price = q?.Price ?? 0, DateM = q?.InsertDate ??
                                                                                                                                           DateTime.Now }));
        }

        /// <summary>
        /// The login report is mapped the same way as DataRecieved, so both feed the same debounced
        /// save.
        /// </summary>
        private Task GoldAndCurrency_OnLogin(List<WebGoldAndCurrencyReport> e)
        {
            return SaveFromServerAsync(e?.Select(q => new GoldAndCurrencyRecord { Namad = q?.Namad ?? "", Price = q?.Price ?? 0, DateM = q?.InsertDate ??
                                                                                                                                          DateTime.Now }));
        }

        /// <summary>
        /// Debounced per instance: each call cancels the previous call's token and waits 5 seconds.
        /// When pushes come in quickly, only the last batch in that window is applied. The token
        /// also expires after 60 seconds.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveFromServerAsync(IEnumerable<GoldAndCurrencyRecord> data)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                _saveToken?.Cancel();
                _saveToken = new CancellationTokenSource(60000);
                var token = _saveToken.Token;
                await Task.Delay(5000);
                if (token.IsCancellationRequested) return res;
                if (data == null || !data.Any() || ClsCache.GetCache(ContextGuid)?.CacheRepository?.DecimalRepository == null || token.IsCancellationRequested) return res;

                // Reads only entries with status true (the GetAllAsync default), and keeps only
                // those with a Symbol, since hub records are matched by symbol.
                var dbData = await GetAllAsync(ContextGuid);
                dbData = dbData?.Where(q => !string.IsNullOrEmpty(q.Symbol));
                if (dbData == null || !dbData.Any() || token.IsCancellationRequested) return res;

                foreach (var dbItem in dbData)
                {
                    if (token.IsCancellationRequested) return res;

                    // Matches the first hub record whose Namad equals the Symbol. Entries with no
                    // match, or with an unchanged price, are left alone.
                    var inData = data.FirstOrDefault(q => q.Namad == dbItem.Symbol);
                    if (inData != default && inData.Price != dbItem.LastPrice)
                    {
                        dbItem.LastPrice = inData.Price;
                        dbItem.LastUpdate = inData.DateM;
                        // Saved as a client outside any caller transaction, so each changed entry
                        // gets its own transaction and a price-history row. The hub's insert date
                        // becomes LastUpdate, but SaveAsync sets it to the current time again when
                        // the price differs from the stored row.
                        res.AddReturnedValue(await dbItem.SaveAsync(EnSystem.Client, default));
                    }
                }

                // Raised once per batch, after all matched entries have been processed, even if
                // none changed.
                if (EventManager != null) PacketParser.Utilities.RaiseEvent(EventManager.OnItemSaved, this, System.EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
