/*
 * Holds a customer card record and reads, saves, validates, searches and creates cards in a
 * context's cache repository. Reads and list calls go straight to the ICusCard repository of
 * ClsCache. SaveAsync holds a semaphore shared by every instance, runs inside its own or the
 * caller's transaction, and for accounting also marks the owning customer for resend.
 * SaveRangeAsync calls SaveAsync item by item and reports progress through an optional callback.
 * The search overload loads cards by status and keeps those whose number or name contains every
 * search word.
 */
using Entities.Interfaces;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Enums;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.DeliveryDetails;
using PacketParser.Entities.Interfaces.Events;
using PacketParser.EventArgs;
using Serilog;

namespace EntityCache.Business.Customers
{
    public class CusCardBusiness : Serializable<CusCardBusiness>, ICusCard
    {
        public Guid Guid { get; set; }

        public Guid CusGuid { get; set; }

        public string CardName { get; set; }

        public string CardNo { get; set; }

        public string Pass { get; set; }

        public string Description { get; set; }

        public string ContextGuid { get; set; }

        /// <summary>
        /// Modified, DateStart and DateExpire default to the time of construction, and Status
        /// defaults to true.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public bool Status { get; set; } = true;
        public DateTime DateStart { get; set; } = DateTime.Now;
        public DateTime DateExpire { get; set; } = DateTime.Now;
        public CusCardBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Static with a count of one, so only one SaveAsync across all instances and contexts
        /// holds it at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #region Read Data


        public static Task<CusCardBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {

            return ClsCache.GetCache(contextGuid).CacheRepository.ICusCard.GetAsync(guid, token, tranName);

        }

        public static Task<CusCardBusiness> GetAsync(string contextGuid, string cardNumber,
            CancellationToken token = default, string tranName = "")
        {

            return ClsCache.GetCache(contextGuid).CacheRepository.ICusCard.GetAsync(cardNumber, token, tranName);
        }

        #endregion
        #region Save Data
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<CusCardBusiness> items, bool send2server,
            Priority priority = Priority.Normal, short tryCount = 10, string tranName = "", CancellationToken token = default,
            Action<PercenteCompletedEventArgs> percentCompleted = null)
        {

            CancellationToken invokeTkn;
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                // A null or empty input returns an empty result, but finally still sends a final
                // progress report of 0 of 0.
                if (items?.Any() != true)
                {
                    return ret;
                }

                var current = 0;
                foreach (var item in items)
                {
                    current++;
                    // Each item's result is merged into ret, and a failed item does not stop the
                    // loop. With a tranName all items share the caller's transaction; without one,
                    // each item opens its own.
                    ret.AddReturnedValue(await item.SaveAsync(system, token, true, tryCount, tranName));

                    if (percentCompleted != null)
                    {
                        // The previous callback token is cancelled and a new one with a 60-second
                        // timeout is created. For example, with 3 items the callback receives (3,
                        // 2, name) after the second save.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn2 = invokeToken.Token;
                        percentCompleted?.Invoke(new PercenteCompletedEventArgs(items.Count(), current, item.CardName, invokeTkn2));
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
                    invokeTkn = invokeToken.Token;
                    // The final report runs on Task.Run without being awaited and gives total of
                    // total with an empty name. For example, 3 items give (3, 3, "").
                    Task.Run(() => percentCompleted(new PercenteCompletedEventArgs(
                        items?.Count() ?? 0, items?.Count() ?? 0, "", invokeTkn)));
                }
            }


            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, bool awaitOnSemaphore = true,
            short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // The shared semaphore is taken through the guard with a 60000 ms limit. If the
                // guard's token is cancelled, a cancellation error is returned and nothing is
                // saved.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore
                   , nameof(CusCardBusiness) + "/" + nameof(SaveAsync), 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    // The transaction is opened on AccDatabaseManager, unlike the file attachment
                    // save, which uses GlobalDatabaseManager.
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                            .BeginTransactionAsync(tranName, 60000));

                    transactionHasBeenCreated = true;

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICusCard.SaveAsync
                        (this, tryCount, token, tranName)
                        );
                    // Any exception raised here is caught below and recorded on ret, so finally
                    // sees the error.
                    ret.throwExceptionIfError();

                    // For accounting, the customer record named by CusGuid is loaded and set to
                    // FReSend within the same transaction.
                    if (ret.HasError == false && system == EnSystem.Accounting)
                    {
                        var tafsil = await CusBusiness.GetAsync(ContextGuid, system, CusGuid, token, tranName);
                        await tafsil.UpdateServerStatusAsync(ServerStatusForClient.FReSend, token, tranName);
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
                // Only a transaction this method began is ended here, with HasError deciding its
                // outcome.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName,
                        ret.HasError));
            }


            return ret;
        }



        #endregion

        #region Check Validation
        /// <summary>
        /// Both checks run, so an empty number and an empty name add two errors to the same result.
        /// The work is synchronous, so the result is wrapped in a completed task.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (string.IsNullOrEmpty(CardNo))
                {
                    ret.AddError("پر کردن شماره کارت الزامی است ");
                }
                if (string.IsNullOrEmpty(CardName))
                {
                    ret.AddError("انتخاب طرف حساب الزامی است ");
                }


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return Task.FromResult(ret);
        }
        #endregion
        #region Get Lists

        public static Task<IEnumerable<CusCardBusiness>> GetAllByCusGuidAsync(string contextGuid, Guid custGuid,
            bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICusCard.GetAllByCusGuidAsync
                (custGuid, status, token, tranName);
        }

        public static Task<IEnumerable<CusCardBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICusCard.GetAllAsync
                (status, token, tranName);
        }

        public static async Task<List<CusCardBusiness>> GetAllAsync(string contextGuid, string search, CancellationToken token, bool? status = true)
        {
            using var _ = new JaegerMonitor();
            try
            {
                // A null search becomes empty, which splits into no words, so every card with the
                // requested status is returned.
                search ??= "";
                var res = await GetAllAsync(contextGuid, status, token);
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                var fixedSearch = PacketParser.Text.FixString(search);
                // The fixed text is filtered against the given character list before being split
                // on the separator characters; duplicate words are dropped.
                var cleanedSearch = fixedSearch == null ? null : PacketParser.Utilities.RemoveCharactersForLinkSearch(fixedSearch,
                    "(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,");
                var words = cleanedSearch == null ? null : PacketParser.Text.SplitString(cleanedSearch,
                    " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.Distinct();
                foreach (var item in words ?? new List<string>())
                {
                    if (string.IsNullOrEmpty(item?.Trim()) == false)
                    {
                        // Each non-blank word narrows the deferred query further, so a card must
                        // match every word. For example, "12 ali" keeps only cards whose number or
                        // name contains "12" and whose number or name contains "ali".
                        res = res.Where(x =>
                             x.CardNo.ToString().Contains(item) ||
                             x.CardName.Contains(item)

                        );
                    }
                }

                // The filters and the sort by card number are run here.
                res = res?.OrderBy(o => o.CardNo)?.ToList();
                // A cancelled token returns null instead of the list, as does an
                // OperationCanceledException caught below.
                return token.IsCancellationRequested == false ? res?.ToList() : null;
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }


            return null;
        }

        /// <summary>
        /// A new card starts with the constructor defaults.
        /// </summary>
        public static Task<CusCardBusiness> GenerateNewWithDefaultsAsync(string contextGuid, EnSystem system,
            Guid? tafsilGuid = default, string description = "", Guid? guid = default, string tranName = "")
        {
            try
            {

                var ret = new CusCardBusiness(contextGuid);


                // CusGuid is set only for a non-empty tafsilGuid; a null or empty one leaves it as
                // Guid.Empty.
                if ((tafsilGuid ?? Guid.Empty) != Guid.Empty)
                    ret.CusGuid = tafsilGuid.Value;

                if (string.IsNullOrEmpty(description) == false)
                    ret.Description = Text.FixString(description);

                // A supplied non-empty guid is used as given; otherwise a new Guid is generated.
                if ((guid ?? Guid.Empty) != Guid.Empty)
                    ret.Guid = guid.Value;
                else
                    ret.Guid = Guid.NewGuid();

                return Task.FromResult(ret);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }


        }
        #endregion

        public static Task<IEnumerable<CustomerCardModel>> GetAllModelAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICusCard.GetAllModelAsync
                (token, tranName);
        }
    }
}
