/*
 * Holds one instalment group (its debtor, accounts, cashier, totals and delivery state) and moves
 * it between the per-context cache repository, the accounting database and the server. Loads go
 * straight to the repository selected by ContextGuid. Saves and removals run inside a transaction
 * that the method opens and settles itself when no tranName is given, and joins otherwise.
 * UpdateSumAsync rebuilds Sum and Count from the stored instalments before saving, and
 * GetSanadCoverListAsync turns those instalments into balanced voucher rows. Send2ServerAsync maps
 * the group, sends it, waits for the reply and, on success, marks it delivered and saves it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Aghsat;
using Serilog;

namespace EntityCache.Business.Accounting.Aghsat
{
    public  class AghsatM_GroupBusiness : PacketParser.Entities.Serializable<AghsatM_GroupBusiness>, IAghsatM_Group, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IDeliverableEntity
    {

        public Guid Guid { get; set; }
        public bool Status { get; set; } = true;
        /// <summary>
        /// Total of the GetPrice values of the group's non-null instalments, rewritten by
        /// UpdateSumAsync; GetAllAsync sorts groups by it, largest first.
        /// </summary>
        public decimal Sum { get; set; } = 0;
        /// <summary>
        /// Number of non-null instalments counted by UpdateSumAsync.
        /// </summary>
        public int Count { get; set; } = 0;
        public DateTime Modified { get; set; }
        /// <summary>
        /// The debtor (detail account) of the instalments and the Moein their documents debit.
        /// </summary>
        public Guid TafsilGuid { get; set; }
        /// <summary>
        /// Guid.Empty counts as unset: GetMoeinGuidAsync then falls back to the Moein of the
        /// debtor's tafsil group.
        /// </summary>
        public Guid MoeinGuid { get; set; }
        public Guid CashierGuid { get; set; }
        /// <summary>
        /// Number of the document of the group's profit, when one was booked.
        /// </summary>
        public int? SanadNo { get; set; }
        public decimal ProfitSum { get; set; }
        /// <summary>
        /// The account the group's documents credit (the sale or the loan); null leaves it to the
        /// instalment settings.
        /// </summary>
        public Guid? CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        /// <summary>
        /// Set to Delivered by Send2ServerAsync, together with DeliveryDate, only after the server
        /// answers with a value.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// Return the stored values with no lookup, wrapped in completed tasks to fit the
        /// asynchronous interface members.
        /// </summary>
        public Task<Guid?> GetCreditMoeinGuidAsync(CancellationToken token = default, string tranName = "") => Task.FromResult(CreditMoeinGuid);
        public Task<Guid?> GetCreditTafsilGuidAsync(CancellationToken token = default, string tranName = "") => Task.FromResult(CreditTafsilGuid);
 
        /// <summary>
        /// Selects which ClsCache instance every lookup, save, removal and send of this group uses.
        /// </summary>
        public string ContextGuid { get; set; } = null;
        public AghsatM_GroupBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static Task<AghsatM_GroupBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // Reads one group by its key from the cache repository of the given context.
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatMGroupRepository?.GetAsync(guid, token, tranName);
        }

        public static async Task<IEnumerable<AghsatM_GroupBusiness>> GetAllAsync(string contextGuid, bool? status=true, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // The status filter is passed through unchanged (true by default) and the result
                // is ordered by Sum descending.
                return (await ClsCache.GetCache(contextGuid).CacheRepository.AghsatMGroupRepository?.GetAllAsync(status, token, tranName))
                        .OrderByDescending(p => p.Sum);
            }

            catch (Exception exception)
            {
                // Any failure is logged and turned into null, so callers must check for null
                // rather than for an empty sequence.
                Log.Error(exception, "");
                return null;
            }

        }
        /// <summary>
        /// Static with one slot, so it is shared by every instance in every context; guarded saves
        /// of any group run one at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #region SaveAsync

        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns the transaction: it makes a fresh name,
            // begins it, and settles it in finally; a supplied name joins the caller's
            // transaction, which the caller settles.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), PacketParser.Entities.ReturnedState.Success);
                // Stays false if BeginTransactionAsync throws, so finally then does not try to
                // settle a transaction that was never opened.
                transactionHasBeenCreated = true;

                using var _ = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, $"{nameof(AghsatM_GroupBusiness)}/{nameof(SaveAsync)}",
                    token: token);

                // Cancellation seen after the guard returns early with an error; finally still
                // runs and settles an owned transaction.
                if (_.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatMGroupRepository.SaveAsync(this, tryCount, token, tranName), PacketParser.Entities.ReturnedState.Success);

            }

            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }

            finally
            {

                // ret.HasError is passed along, so the transaction's outcome depends on whether
                // any error was collected above, including one from the repository save.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true), PacketParser.Entities.ReturnedState.Success);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            // Same transaction ownership as SaveAsync, but without the shared semaphore and
            // without a created flag, so finally settles the owned transaction whenever autoTran
            // is set.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), PacketParser.Entities.ReturnedState.Success);

                ret.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatMGroupRepository.RemoveAsync(Guid,
                        tryCount, token, tranName), PacketParser.Entities.ReturnedState.Success);
            }

            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }

            finally
            {

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true), PacketParser.Entities.ReturnedState.Success);

            }

            return ret;
        }
        /// <summary>
        /// The group's Moein, else the main Moein of the debtor's tafsil group.
        /// </summary>
        public async Task<Guid> GetMoeinGuidAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            // For example, with MoeinGuid empty the lookup goes tafsil, then its tafsil group,
            // then that group's Moein; a missing tafsil or group at either step yields Guid.Empty.
            if (MoeinGuid != Guid.Empty)
                return MoeinGuid;
            var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token);
            var tafsilGroup = tafsil == null ? null : await tafsil.GetTafsilGroupAsync(system, token, tranName);
            return tafsilGroup == null ? Guid.Empty : await tafsilGroup.GetMoeinGuidAsync(token, tranName);
        }

        /// <summary>
        /// The debtor's detail account (tafsil) of the group.
        /// </summary>
        public Task<TafsilBusiness> GetTafsilAsync(EnSystem system, CancellationToken token = default, string tranName = "")
            => TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token);

        /// <summary>
        /// The cashier who made the group.
        /// </summary>
        public Task<CashierBusiness> GetCashierAsync(CancellationToken token = default, string tranName = "")
            => CashierBusiness.GetAsync(ContextGuid, CashierGuid, token, tranName);

        /// <summary>
        /// Recounts Sum and Count from the group's stored instalments and stores them.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateSumAsync(CancellationToken token = default, string tranName = "")
        {
            // A null result or null entries count as no instalments, so an empty group ends with
            // Sum 0 and Count 0; instalments priced 100, 200 and 300 give Sum 600 and Count 3.
            var items = (await AghsatMBusiness.GetAllByGroupGuidAsync(ContextGuid, Guid, token, tranName))?.Where(q => q != null).ToList()
                        ?? new List<AghsatMBusiness>();
            Sum = items.Sum(q => q.GetPrice());
            Count = items.Count;
            Modified = DateTime.Now;
            // Saving with the passed tranName joins the caller's transaction when one is given;
            // otherwise SaveAsync opens its own.
            return await SaveAsync(token, true, 10, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, string tranName = "", bool invokePercentCompleted = true,
            bool updateSum = true, bool awaitOnSemaphore = true)
        {
            // Plain save first; the sums are recomputed only when it succeeded, and UpdateSumAsync
            // saves the group a second time.
            var ret = await SaveAsync(token, awaitOnSemaphore, 10, tranName);
            if (!ret.HasError && updateSum)
                ret.AddReturnedValue(await UpdateSumAsync(token, tranName));
            return ret;
        }

        /// <summary>
        /// The cover rows the group's instalments add to the voucher of its invoice: per
        /// instalment a debit row and a credit row of its price, the group's Moein and debtor on
        /// the debit side, the debtor's own Moein on the credit side, dated as the record says.
        /// </summary>
        public async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system, PacketParser.Records.Aghsat.AghsatMSanadRecord record,
            CancellationToken token, string tranName)
        {
            var list = new List<ViewSanadDetailCoverBusiness>();
            // The debit Moein may be the group's own MoeinGuid, while the credit Moein always
            // comes from the debtor's tafsil group; when MoeinGuid is empty both resolve to the
            // same account.
            var debitMoeinGuid = await GetMoeinGuidAsync(system, token, tranName);
            var tafsil = await GetTafsilAsync(system, token, tranName);
            var tafsilGroup = tafsil == null ? null : await tafsil.GetTafsilGroupAsync(system, token, tranName);
            var creditMoeinGuid = tafsilGroup == null ? Guid.Empty : await tafsilGroup.GetMoeinGuidAsync(token, tranName);
            var items = (await AghsatMBusiness.GetAllByGroupGuidAsync(ContextGuid, Guid, token, tranName))?.Where(q => q != null)
                        ?? Enumerable.Empty<AghsatMBusiness>();
            foreach (var item in items)
            {
                // Two rows per instalment: one with an instalment price of 500 gives Debit 500 /
                // Credit 0 and Debit 0 / Credit 500, so four instalments yield eight rows that net
                // to zero.
                foreach (var debitSide in new[] { true, false })
                {
                    // Each row gets a fresh Guid and points back to the instalment through
                    // DetailGuid and to this group through AsGuid; SanadNo falls back to 0, the
                    // date to now, and the voucher description to the instalment's own.
                    list.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                    {
                        DebitMoeinGuid = debitMoeinGuid,
                        DebitTafsilGuid = TafsilGuid,
                        CreditMoeinGuid = creditMoeinGuid,
                        CreditTafsilGuid = TafsilGuid,
                        Date = record?.DateM ?? DateTime.Now,
                        AsGuid = Guid,
                        AsType = DocumentDet.SaleAhsatMDetail,
                        AsTypeDocument = Document.SaleAhsatM,
                        Debit = debitSide ? item.GetPrice() : 0,
                        Credit = debitSide ? 0 : item.GetPrice(),
                        CashierGuid = CashierGuid,
                        SanadNo = SanadNo ?? 0,
                        Id2 = item.Id2,
                        SanadDesc = record?.Description ?? item.Description,
                        RDesc = item.Description,
                        DateMoaser = item.DateSarResid,
                        DetailGuid = item.Guid,
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Status = true
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// Forwards to RemoveAsync with 10 tries and the same token and transaction name.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, bool awaitOnSemaphore, CancellationToken token = default, string tranName = "")
            => RemoveAsync(10, token, tranName);

        /// <summary>
        /// Saves the groups one by one; with sendToServer each saved group is then sent, awaited
        /// unless doNotWait is set.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, Priority priority,
            IEnumerable<AghsatM_GroupBusiness> list, bool sendToServer = false, bool doNotWait = true)
        {
            var ret = new ReturnedSaveFuncInfo();
            // A null list or null entries are skipped; cancellation is checked before each group,
            // so groups already saved stay saved.
            foreach (var item in list?.Where(q => q != null) ?? Enumerable.Empty<AghsatM_GroupBusiness>())
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // An empty tranName gives each group its own transaction, so one failed group does
                // not undo the others; every result is gathered into ret.
                var saved = await item.SaveAsync(token, true, 10, "");
                ret.AddReturnedValue(saved);
                // Groups that failed to save are never sent, and nothing is sent unless
                // sendToServer is set.
                if (saved.HasError || !sendToServer)
                    continue;
                if (doNotWait)
                    _ = Task.Run(() => item.Send2ServerAsync(token, system, priority));
                else
                    ret.AddReturnedValue(await item.Send2ServerAsync(token, system, priority));
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // With buffering off, the method returns an empty result at once and nothing is
                // sent or changed.
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                    return ret;
                var web = await Mapping.BusinessMappers.Accounting.Aghsat.AghsatMGroupMapper.Instance.MapAsync(ContextGuid, this, new WebAghsatMGroup(), "", token);
                var paks = WebAghsatMGroup.GenerateSaveRequest(new List<WebAghsatMGroup> { web });
                // The waiter is keyed by this group's Guid, set up before the packets go out, and
                // disposed when the method ends.
                using var waiter = new PacketParser.TransferLayer.Waiters.Accounting.Hesab.AghsatMGroupWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, token);
                _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                // Sending runs on a separate task while this await holds the method until the
                // waiter yields a save response.
                var response = await waiter.WaitForSaveResponse("AghsatMGroupWaiter");
                ret.AddReturnedValue(response);
                // Only a reply with no collected error and a non-null value marks the group
                // delivered and stamps DeliveryDate, then stores that change in its own
                // transaction.
                if (!ret.HasError && response?.value != null)
                {
                    ServerStatus = ServerStatusForClient.Delivered;
                    DeliveryDate = DateTime.Now;
                    ret.AddReturnedValue(await SaveAsync(token, true, 10, ""));
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in the result without being logged, while other
                // exceptions are logged as well.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion

    }
}
