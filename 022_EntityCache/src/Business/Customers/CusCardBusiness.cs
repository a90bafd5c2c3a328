/*
 * Holds one customer card and handles its lookup, validation, listing and persistence through the
 * cache repository of the context named by ContextGuid. SaveAsync serializes saves across all
 * instances with a static semaphore and can own a transaction on the accounting database manager.
 * For the CRM system it also sets the owning customer's server status to Update under the same
 * transaction name. SaveRangeAsync calls SaveAsync item by item and reports progress. The search
 * overload of GetAllAsync loads cards by status and narrows them in memory by each search term.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using Entities.Interfaces;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace EntityCache.Business.Customers
{
    public class CusCardBusiness : PacketParser.Entities.Serializable<CusCardBusiness>, ICusCard, PacketParser.Entities.Interfaces.IHasContext
    {
        /// <summary>
        /// Initial and maximum count are both 1, so only one SaveAsync across every CusCardBusiness
        /// instance holds it at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        //***********************************************
        #region Properties
        //***********************************************
        public Guid Guid { get; set; }

        public Guid CusGuid { get; set; }

        public string CardName { get; set; }

        public string CardNo { get; set; }

        // The card window's customer code, name and status note (as WebCusCard carries them); not stored.
        public string CusCode { get; set; }
        public string CusName { get; set; }
        public string STDesc { get; set; }

        public string Pass { get; set; }

        public string Description { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>
        /// These defaults are taken when the object is built, so a new card starts active, with
        /// start and expiry both at its creation time.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public bool Status { get; set; } = true;

        public DateTime DateStart { get; set; } = DateTime.Now;

        public DateTime DateExpire { get; set; } = DateTime.Now;

        /// <summary>
        /// Every repository call in the instance methods resolves its cache from
        /// ClsCache.GetCache(ContextGuid).
        /// </summary>
        public CusCardBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        static public Task<CusCardBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            var cacheManager = ClsCache.GetCache(contextGuid).CacheRepository;

            var res = cacheManager.ICusCard.GetAsync(guid, token, tranName);

            return res;
        }

        static public Task<CusCardBusiness> GetAsync(string contextGuid, string cardNumber, CancellationToken token = default, string tranName = "")
        {
            var cacheManager = ClsCache.GetCache(contextGuid).CacheRepository;

            var res = cacheManager.ICusCard.GetAsync(cardNumber, token, tranName);

            return res;
        }

        /// <summary>
        /// Saves items one after another, each through SaveAsync with its own semaphore wait; an
        /// empty tranName gives every item its own transaction, while a given name puts them all
        /// under that one.
        /// </summary>
        static public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<CusCardBusiness> items
            , bool send2server, Priority priority = Priority.Normal, short tryCount = 10, string tranName = ""
            , CancellationToken token = default, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo { };

            CancellationTokenSource invokeToken = new CancellationTokenSource();

            try
            {
                // Null or empty input returns an empty result, but finally still sends one
                // completion report with counts 0 and 0 when a callback is given.
                if (items?.Any() != true)
                {
                    return ret;
                }

                var current = 0;

                foreach (var item in items)
                {
                    current++;
                    ret.AddReturnedValue(await item.SaveAsync(system, token, true, tryCount, tranName));

                    if (percentCompleted != null)
                    {
                        // Each report cancels the token handed out with the previous report and
                        // issues a new one that cancels itself after 60 seconds. For three items
                        // the callback sees (3,1), (3,2) and (3,3) with card names, then a final
                        // (3,3,"").
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn = invokeToken.Token;

                        percentCompleted(new PercenteCompletedEventArgs(items.Count(), current, item.CardName, invokeTkn));
                    }
                }

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");

                ret.AddReturnedValue(e);

            }
            finally
            {
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    // The final report runs on the thread pool and is not awaited, so it can
                    // arrive after this method has returned.
                    Task.Run(() =>
                    {
                        percentCompleted(new PercenteCompletedEventArgs(items?.Count() ?? 0, items?.Count() ?? 0, "", invokeTkn));
                    });
                }
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default
            , bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call begins and resolves its own transaction; otherwise
            // the save joins the caller's transaction.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo { };
            var transactionHasBeenCreated = false;
            try
            {
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore
                    , "CusCardBusiness/SaveAsync", 60000, token);

                // When the guard's token is already cancelled, a cancellation error is returned
                // before any transaction is begun, and finally resolves nothing.
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName));
                }

                // Set whatever BeginTransactionAsync reported, so any error collected from here on
                // is handed to TransactionDestiny with HasError true.
                transactionHasBeenCreated = true;

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                    .CacheRepository.ICusCard.SaveAsync(this, tryCount, token, tranName));

                ret.throwExceptionIfError();

                //اگر هیچ خطایی وجود نداشت
                if (!ret.HasError && system == EnSystem.Crm)
                {
                    //automate change status
                    var _cus = await CusBusiness.GetAsync(ContextGuid, system, this.CusGuid, token: token, tranName: tranName);
                    // The customer update uses the card save's transaction name, so both belong to
                    // the same transaction.
                    await _cus.UpdateServerStatusAsync(ServerStatusForClient.Update, token: token, tranName: tranName);
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");

                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }

            return ret;

        }

        public Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system)
        {

            var ret = new ReturnedSaveFuncInfo { };

            try
            {
                // The two checks are independent, so a card with neither a number nor a name
                // collects two errors; the returned task is already completed.
                if (string.IsNullOrEmpty(CardNo))
                {
                    ret.AddError("پر کردن شماره کارت الزامی است ");
                }

                if (string.IsNullOrEmpty(CardName))
                {
                    ret.AddError("انتخاب طرف حساب الزامی است ");
                }
            }

            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return Task.FromResult(ret);
        }


        static public Task<IEnumerable<CusCardBusiness>> GetAllByCusGuidAsync(string contextGuid, Guid custGuid
            , bool? status = true, CancellationToken token = default, string tranName = "")
        {
            var cacheManager = ClsCache.GetCache(contextGuid);
            return cacheManager.CacheRepository.ICusCard.GetAllByCusGuidAsync(custGuid, status, token, tranName);
        }

        /// <summary>
        /// all items in database
        /// </summary>
        /// <returns>items in database</returns>
        static public Task<IEnumerable<CusCardBusiness>> GetAllAsync(string contextGuid, bool? status = true
            , CancellationToken token = default, string tranName = "")
        {
            var cacheManager = ClsCache.GetCache(contextGuid);
            return cacheManager.CacheRepository.ICusCard.GetAllAsync(status, token, tranName);
        }



        static public async Task<List<CusCardBusiness>> GetAllAsync(string contextGuid, string search, CancellationToken token, bool? status = true)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor(nameof(CusCardBusiness.GetAllAsync));

            try
            {
                // A null search becomes empty so the extension chain below is not called on null.
                if (string.IsNullOrEmpty(search))
                {
                    search = "";
                }

                var res = await GetAllAsync(contextGuid, status, token);

                await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);

                // Each distinct non-blank term adds another Where, so a card must match every
                // term, each in either CardNo or CardName. With terms "12" and "ab", card number
                // "5123" with name "abc" passes, but the same number with name "x" fails.
                foreach (var item in search!.FixString()?.RemoveCharactersForLinkSearch()?.SplitString()?.Distinct() ?? new List<string>())
                {
                    if (!string.IsNullOrEmpty(item?.Trim()))
                    {

                        res = res.Where(x => x.CardNo.ToString().Contains(item) ||
                                                  x.CardName.Contains(item));
                    }
                }


                // Sorting by CardNo applies only after all term filters; the Where clauses run
                // lazily when this ToList enumerates them.
                res = res?.OrderBy(o => o.CardNo)?.ToList();
                // A cancelled token yields null rather than a partial list, and an
                // OperationCanceledException also ends in null; other exceptions are logged and
                // rethrown.
                return token.IsCancellationRequested ? null : res?.ToList();
            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }

            return default;

        }


        /// <summary>
        /// Builds an unsaved card with a fresh Guid unless a non-empty guid is given. CusGuid is
        /// set only from a non-empty tafsilGuid, and the description passes through FixString.
        /// </summary>
        static public Task<CusCardBusiness> GenerateNewWithDefaultsAsync(string contextGuid, EnSystem system, Guid? tafsilGuid = null, string description = "", Guid? guid = null, string tranName = "")
        {
            try
            {
                var ret = new CusCardBusiness(contextGuid);


                if (tafsilGuid != null && tafsilGuid != Guid.Empty)
                {
                    ret.CusGuid = tafsilGuid.Value;
                }

                if (!string.IsNullOrEmpty(description))
                {
                    ret.Description = description.FixString();
                }

                if (guid != null && guid != Guid.Empty)
                {
                    ret.Guid = guid.Value;
                }
                else
                {
                    ret.Guid = Guid.NewGuid();
                }

                return Task.FromResult(ret);

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }

        #endregion

        #region MyRegion

        /// <summary>
        /// Delegates directly to the repository's model listing for the given context.
        /// </summary>
        static public Task<IEnumerable<CustomerCardModel>> GetAllModelAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            var cacheManager = ClsCache.GetCache(contextGuid).CacheRepository;
            return cacheManager.ICusCard.GetAllModelAsync(token, tranName);
        }

        #endregion
    }
}
