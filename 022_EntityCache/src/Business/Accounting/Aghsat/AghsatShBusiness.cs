/*
 * Holds one installment record in a cache selected by ContextGuid: a price, a due date, a party
 * (tafsil) account and an optional linked payment, and it keeps that party's installment sum in
 * step with it. SaveAsync validates the record, holds a static semaphore, opens a transaction
 * unless the caller names one, and adjusts the party's installment sum around the repository
 * write. It then marks the party and the account as needing sending and afterwards pushes the
 * record to the server through Send2ServerAsync, which waits for the reply and stores it with
 * SetSaveResultAsync. CalculatePardakhtAsync spreads one payment over the party's unpaid
 * installments, splitting the last one reached. Setting PardakhtGuid starts a background load of
 * the payment report that feeds PardakhtDateSh and PardakhtSum.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.Filters.Khazane;
using PacketParser.Records;
using PacketParser.Settings.Accounting;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using PacketParser.TransferLayer.Waiters.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Interfaces.Sync;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.EventArgs;

namespace EntityCache.Business.Accounting.Aghsat
{
    /// <summary>
    /// Only PardakhtDateSh and PardakhtSum raise PropertyChanged, both from the PardakhtGuid setter
    /// and from GetPardakhtAsync; plain properties change silently.
    /// </summary>
    public class AghsatShBusiness : Core.BaseBusiness<AghsatShBusiness>, PacketParser.Entities.IAghsatShakhsi, INotifyPropertyChanged, IDeliverableEntity
    {
        #region propertis     
        /// <summary>
        /// Every repository, settings and database call below resolves its cache through
        /// ClsCache.GetCache(ContextGuid), so this must be set before any other member is used; the
        /// constructor sets it.
        /// </summary>
        public override string ContextGuid { get; set; }

        [JsonIgnore]
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        public Guid Guid { get; set; }
        public string Description { get; set; }
        public EnAghsatShStatus St { get; set; }
        public int ID2 { get; set; }
        [JsonIgnore]
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid UserGuid { get; set; }

        /// <summary>
        /// Null means no payment is linked; the setter never stores Guid.Empty and turns it into
        /// null instead, so HasValue checks elsewhere can stand for "paid".
        /// </summary>
        private Guid? pardakhtGuid;
        /// <summary>
        /// Cached report of the linked payment, filled by GetPardakhtAsync on a background task; it
        /// may lag behind PardakhtGuid until that load finishes.
        /// </summary>
        private PardakhtReportBusiness? _payment;
        /// <summary>
        /// Whether this has a value decides whether SaveAsync and RemoveAsync count the price in
        /// the party's installment sum, so changing it before a save changes the sum update.
        /// </summary>
        public Guid? PardakhtGuid
        {
            get => pardakhtGuid;
            set
            {
                try
                {
                    // Null and Guid.Empty are folded together, so assigning null over null, Empty
                    // over null, or the same Guid again is a no-op with no reload and no events.
                    if ((pardakhtGuid ?? Guid.Empty) == (value ?? Guid.Empty))
                        return;

                    if ((value ?? Guid.Empty) == Guid.Empty)
                    {
                        pardakhtGuid = null;
                        _payment = null;
                        // Events are raised only when there is a subscriber and a UI invoker is
                        // registered, and they are marshalled to the UI thread for bindings.
                        if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                        {
                            UiInvokerHolder.Instance.RunOnUiThread(() =>
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PardakhtDateSh)));
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PardakhtSum)));
                            });
                        }

                        return;
                    }

                    // The new Guid is stored before the fetch starts because GetPardakhtAsync
                    // reads the property, not a parameter.
                    pardakhtGuid = value.Value;
                    // Cancelling the previous source makes an older fetch that has not yet reached
                    // its first check return without touching _payment; one already inside
                    // GetReportAsync receives the cancelled token.
                    _pardakhtToken?.Cancel();
                    _pardakhtToken = new();
                    var token = _pardakhtToken.Token;

                    // Fire-and-forget: the setter returns at once, so right after it PardakhtSum
                    // still shows the previous payment, or 0, until the fetch ends and raises its
                    // events.
                    Task.Run(() => GetPardakhtAsync(token));
                }
                catch (Exception ex)
                {
                    // Errors here are logged and dropped so an assignment, including one from
                    // deserialization or binding, never throws.
                    Log.Error(ex, "");
                }
            }
        }

        public decimal Price { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public ENSource Source { get; set; }
        /// <summary>
        /// Both fall back to an empty string and 0 while no payment report is loaded or none is
        /// linked.
        /// </summary>
        public string PardakhtDateSh => _payment?.DateSh ?? "";
        public decimal PardakhtSum => _payment?.Sum ?? 0;
        public string StatusName => PacketParser.Utilities.GetDisplay(St);

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Creation-time defaults: the record and modification dates are now, and the due date one
        /// calendar month later.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public DateTime DateSarResid { get; set; } = DateTime.Now.AddMonths(1);
        /// <summary>
        /// Formatted with MiladiToCalture, while DateSh uses MiladiToShamsi; GetAllAsync searches
        /// and sorts on this string.
        /// </summary>
        public string DateSarresidSh => Calendar.MiladiToCalture(DateSarResid);
        public DateTime DateM { get; set; } = DateTime.Now;
        public string FullName { get; set; }

        public PardakhtChequeShMetaData MetaData { get; set; }

        public DateTime? DateUtc { get; set; }

        [JsonIgnore]
        public bool IsChecked { get; set; }

        #endregion propertis

        #region properties

        /// <summary>
        /// Per-instance gate so only one Send2ServerAsync of this object runs at a time; saves use
        /// the static _databaseSemaphore instead.
        /// </summary>
        private readonly SemaphoreSlim _sendToServerSemaphore = new(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call after cancelling the old one, and passed to the
        /// semaphore guard, so a later send of the same object cancels the token an earlier waiting
        /// send was given.
        /// </summary>
        private CancellationTokenSource? _sendToken = new();
        /// <summary>
        /// Replaced each time PardakhtGuid gets a non-empty value; only its token is handed to the
        /// background fetch.
        /// </summary>
        private CancellationTokenSource? _pardakhtToken = new();

        #endregion properties

        #region builder

        /// <summary>
        /// New objects start as EntityChangeSt.New; SaveAsync only does the old-price add-back when
        /// the status is Edited.
        /// </summary>
        public AghsatShBusiness(string contextGuid)
        {
            try
            {
                ContextGuid = contextGuid;
                ChangeStatus = EntityChangeSt.New;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Loads the report for the current PardakhtGuid into _payment and returns it. On a
        /// cancelled token or any exception it returns null, so callers such as RemoveAsync cannot
        /// tell a failure from having no payment.
        /// </summary>
        public async Task<PardakhtReportBusiness?> GetPardakhtAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (token.IsCancellationRequested)
                    return null;

                // When no payment is linked, _payment is left as it is rather than reset; the
                // setter clears it itself when the Guid is removed.
                if (PardakhtGuid != null)
                    _payment = await PardakhtBusiness.GetReportAsync(ContextGuid, PardakhtGuid ?? Guid.Empty, token, tranName);

                // Raised even when nothing was loaded, so bound views refresh after every call.
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                {

                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PardakhtDateSh)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PardakhtSum)));
                    });

                }

                return _payment;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        #endregion

        #region CRUD

        /// <summary>
        /// Both lookups go through the cache repository; GetFromDatabaseAsync is the one SaveAsync
        /// uses to read the stored copy.
        /// </summary>
        public static Task<AghsatShBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.GetAsync(guid, token, tranName);
        }

        public static Task<AghsatShBusiness> GetAsync(string contextGuid, int id2, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.GetAsync(id2, token, tranName);
        }

        #endregion CRUD

        #region validations

        /// <summary>
        /// Collects problems into the result instead of throwing; only SaveAsync with
        /// Client_And_Server turns them into an exception. An empty TafsilGuid ends the checks at
        /// once, and every other failure adds an error and lets the remaining checks run.
        /// isDeleteAction only skips the Client2 due-date range check.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction, string tranName = "",
            CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Zero and negative prices are rejected, but the checks go on so all messages come
                // back together.
                if (Price <= 0)
                    ret.AddError(system, "مبلغ قسط پرداختنی معتبر نمی باشد");

                if (TafsilGuid == Guid.Empty)
                    return ret.AddError(system, "طرف حساب قسط پرداختنی معتبر نمی باشد!");

                if (await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token) == null)
                    ret.AddError(system, "طرف حساب قسط دریافتنی یافت نشد");

                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token);
                var moein = await MoeinBusiness.GetAsync(ContextGuid, MoeinGuid, tranName, token);

                // The user is resolved through CashierBusiness, so UserGuid must name a cashier.
                var user = await CashierBusiness.GetAsync(ContextGuid, UserGuid, token, tranName);

                if (tafsil == null)
                    ret.AddError(
                        $"حساب تفصیلی با شناسه({TafsilGuid}) در سیستم یافت نشد.");

                if (moein == null)
                    ret.AddError(
                        $"حساب معین با شناسه({MoeinGuid}) در سیستم یافت نشد.");

                if (user == null)
                    ret.AddError(
                        $"کاربر با شناسه({UserGuid}) در سیستم یافت نشد.");

                // Only Client2 saves check the due date against the cheque and installment period
                // from local settings; other systems accept any date.
                if (system == EnSystem.Client2)
                {
                    if (!isDeleteAction)
                    {
                        AccGlobalSettings settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                        DateTime minDate = settings.DateAndTimePriod.ChequeAndInstallmentStartDate;
                        DateTime maxDate = settings.DateAndTimePriod.ChequeAndInstallmentEndDate;

                        // Both bounds are inclusive and full DateTime values are compared. If
                        // maxDate is stored at midnight, a due date at 10:00 on that same day is
                        // outside the range and fails.
                        if (DateSarResid < minDate || DateSarResid > maxDate)
                            ret.AddError(system,
                                $"شماره {ID2}" +
                                $"\r\n تاریخ سررسید({Calendar.MiladiToShamsi(DateSarResid)})" +
                                $"\r\n در بازه مجاز({Calendar.MiladiToShamsi(minDate)} تا {Calendar.MiladiToShamsi(maxDate)}) نیست.");
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is stored in the result rather than rethrown, so callers always
                // get a ReturnedSaveFuncInfo back.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// tryCount goes to the repository writes, awaitOnSemaphore to the database guard, and
        /// await4send chooses between awaiting Send2ServerAsync and running it in the background.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, Priority priority = Priority.A, bool sendToServer = true,
            bool awaitOnSemaphore = true, bool await4send = false, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns the transaction: it names one with a fresh
            // Guid, begins it, and settles it in finally. A caller-supplied name leaves begin and
            // settle to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            // Validation runs before the semaphore and before any transaction begins, so its reads
            // use no transaction name when this call owns the transaction.
            ReturnedSaveFuncInfo ret = await CheckValidationAsync(system, false, autoTran ? "" : tranName, token);
            var transactionHasBeenCreated = false;
            var cache = ClsCache.GetCache(ContextGuid);
            try
            {
                // For Client_And_Server, validation errors throw into the catch below before the
                // transaction flag is set, so finally settles no transaction. Other systems carry
                // the errors on and stop at the HasError check.
                if (system == EnSystem.Client_And_Server)
                    ret.throwExceptionIfError();

                // Sending also requires the cache buffer to be enabled, whatever the caller asked
                // for.
                sendToServer = sendToServer && cache.BufferEnable;

                // Static, so saves of all installment objects in the process run one at a time,
                // with a 6000 timeout and the caller's token handed to the guard.
                using var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, nameof(AghsatShBusiness) + "/" + nameof(SaveAsync), 6000, token);
                // Returning here happens before the flag below is set, so finally does not settle
                // a transaction that was never begun.
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                // Set once the guard has been passed, so finally settles the transaction from this
                // point on.
                transactionHasBeenCreated = true;

                // On an update, the price of the stored copy is added back to the party's
                // installment sum first, unless that copy had a payment linked. The current price
                // is subtracted again further down, but only while no payment is linked. The
                // Server side never touches the sum.
                if (ChangeStatus == EntityChangeSt.Edited && system != EnSystem.Server && cache.Source == ENSource.Fenteno)
                {
                    var oldItem = await GetFromDatabaseAsync(ContextGuid, Guid, token, tranName);
                    if (oldItem != null && !oldItem.PardakhtGuid.HasValue)
                    ret.AddReturnedValue(await TafsilBusiness.UpdateSumAghsatAsync(ContextGuid, TafsilGuid, oldItem.Price, tryCount, token, tranName));
                }

                // This return comes after the add-back above may already be written; when this
                // call owns the transaction, finally passes HasError to TransactionDestiny with
                // the transaction.
                if (ret.HasError)
                    return ret;

                // Only this path marks the installment itself as needing sending; other systems
                // save it with whatever ServerStatus it already has.
                if (system == EnSystem.Client_And_Server && cache.Source == ENSource.Fenteno)
                    ServerStatus = ServerStatusForClient.NeedToSend;

                // The party and its account are flagged NeedToSend in the same transaction as the
                // installment, so the background resend of those groups picks them up.
                ret.AddReturnedValue(await TafsilBusiness.UpdateServerStatusAsync(ContextGuid, TafsilGuid, ServerStatusForClient.NeedToSend, token,
                    tranName));
                ret.AddReturnedValue(await ClsCache
                    .GetCache(ContextGuid).CacheRepository.Account.UpdateServerStatusAsync(TafsilGuid, ServerStatusForClient.NeedToSend, token, tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatShRepository.SaveAsync(this, tryCount, token, tranName));

                // A failed repository write skips the sum subtraction, so only the add-back
                // remains for the transaction settlement to handle.
                if (ret.HasError)
                    return ret;

                // Worked example with the add-back above: editing an unpaid installment from 100
                // to 150 adds 100 back and subtracts 150, a net change of -50. Linking a payment
                // in the same edit adds 100 back and subtracts nothing, so the installment leaves
                // the party's sum.
                if (system != EnSystem.Server)
                {
                    if (!PardakhtGuid.HasValue && cache.Source == ENSource.Fenteno)
                        ret.AddReturnedValue(
                            await TafsilBusiness.UpdateSumAghsatAsync(ContextGuid, TafsilGuid, -Price, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The transaction is settled here only when this call began it; with a caller's
                // transaction name nothing is committed or rolled back here.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(
                        ContextGuid, tranName, ret.HasError));

                // On failure the whole entity is written to the log as JSON next to the error
                // text.
                if (ret.HasError)
                    LogError(ret);

                // sendToServer was already combined with BufferEnable. The background variant
                // discards its result, so send errors then only reach the log.
                if (!ret.HasError && sendToServer)
                {
                    if (await4send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                        Task.Run(() => Send2ServerAsync(token, system, priority));
                }
                

                // This resend of ledger, sub-ledger, party and account rows starts whenever the
                // buffer is enabled for a Fenteno source outside the Server system, even after a
                // failed save.
                if (ClsCache.GetCache(ContextGuid).BufferEnable)
                {
                    if (cache.Source == ENSource.Fenteno && system != EnSystem.Server)
                        Task.Run(() => SendEntitiesToServerAsync(token));
                }

                if (!ret.HasError)
                {
                    // Only Client2 saves raise the saved event, and only when no error was
                    // collected.
                    if (system == EnSystem.Client2)
                        ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.AghsatSh.RaiseGhestSaved(this, EventArgs.Empty);
                }
            }

            return ret;
        }

        #region util

        /// <summary>
        /// Waits 500 ms, then resends the four related groups in parallel; the delay does not watch
        /// the token, and the first failure is logged and not returned.
        /// </summary>
        private async Task SendEntitiesToServerAsync(CancellationToken token = default)
        {
            using JaegerMonitor monotor = new ();
            try
            {
                await Task.Delay(500);

                await Task.WhenAll(
                    KolBusiness.ResendNotSents(ContextGuid, token),
                    MoeinBusiness.ResendNotSentsAsync(ContextGuid, token),
                    TafsilBusiness.ResendNotSentsAsync(ContextGuid, token),
                    AccountBusiness.ResendNotSentsAsync(ContextGuid, EnSystem.None, token: token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared by every instance, which is what serializes SaveAsync across objects; RemoveAsync
        /// and SetSaveResultAsync do not take it.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new(1, 1);

        private void LogError(ReturnedSaveFuncInfo ret)
        {
            try
            {
                // Serialization can fail on its own, so it is inside the try and its error is
                // logged separately.
                var jsonFata = this.ToStringJson();
                Log.Error($"خطا در ذخیره قسط شخصی\r\n{ret.ErrorMessage}\r\nJsonFata=>\r\n{jsonFata}");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion util    

        /// <summary>
        /// Deletes the row, then optionally the linked payment, then restores the party's sum, all
        /// under one transaction name; an early failure stops the later steps.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, bool removePayment, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(
                            tranName));

                // Passes 1 as the try count.
                ret.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatShRepository.RemoveAsync(Guid, 1, token, tranName));

                if (ret.HasError)
                    return ret;

                // GetPardakhtAsync reloads the report through the current PardakhtGuid and
                // replaces _payment; a null result, including one from an error inside it, skips
                // the payment removal silently.
                if (removePayment)
                {
                    var payment = await GetPardakhtAsync(token, tranName);
                    if (payment != null)
                        ret.AddReturnedValue(await payment.RemoveAsync(system, token, tranName));
                }

                // This adds the price back to the party's installment sum. It is the reverse of
                // the subtraction SaveAsync makes for an unpaid installment, so it runs only
                // when no payment is linked.
                if (!PardakhtGuid.HasValue)
                    ret.AddReturnedValue(await TafsilBusiness.UpdateSumAghsatAsync(ContextGuid, TafsilGuid, Price, 1, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Gives the next ID2 from the repository; AddNewGhestAsync uses it to number the remainder
        /// installments it creates.
        /// </summary>
        public static Task<int> NextId2Async(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.NextId2Async(token, tranName);
        }

        #endregion validations

        /// <summary>
        /// The reports' form, naming the part that asks; every part reads the same instalments.
        /// </summary>
        public static Task<List<AghsatShBusiness>> GetAllAsync(string contextGuid, EnSystem system, AghsatShFilter filter, CancellationToken token = default, string tranName = "")
            => GetAllAsync(contextGuid, filter, token, tranName);

        /// <summary>
        /// The repository applies the filter, then the search text is split into words. Every word
        /// must match one of due date, ID2, name, description or price, so the words combine with
        /// AND and the fields with OR. For "1402 500", an item survives only if some field matches
        /// "1402" and some field matches "500".
        /// </summary>
        public static async Task<List<AghsatShBusiness>> GetAllAsync(string contextGuid, AghsatShFilter filter, CancellationToken token = default, string tranName = "")
        {
            using JaegerMonitor monitor = new();
            try
            {
                // A null search string becomes empty so Text.SplitString always gets a string.
                if (string.IsNullOrEmpty(filter.SearchString))
                    filter.SearchString = "";

                var lstAghsat = await ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository
                    .GetAllAsync(filter, token, tranName);

                var words = Text.SplitString(filter.SearchString);
                // The Where calls build up lazily and run in ToList. Each lambda keeps its own
                // word because a foreach variable is fresh on every iteration.
                if (words?.Count > 0)
                    foreach (var item in words)
                        if (!string.IsNullOrEmpty(item?.Trim()))
                            lstAghsat = lstAghsat?.Where(x => Text.StringComparisons(x.DateSarresidSh, item!, StringComparison.OrdinalIgnoreCase)
                                                              || Text.StringComparisons(x.ID2, item!, StringComparison.OrdinalIgnoreCase)
                                                              || (!string.IsNullOrEmpty(x.FullName) && Text.StringComparisons(x.FullName, item!, StringComparison.OrdinalIgnoreCase))
                                                              || (!string.IsNullOrEmpty(x.Description) && Text.StringComparisons(x.Description, item!, StringComparison.OrdinalIgnoreCase))
                                                              || Text.StringComparisons(x.Price.ToString(), item!, StringComparison.OrdinalIgnoreCase)
                            );


                // Sorted by the formatted due-date string, so the order is textual order of that
                // text, not a comparison of DateSarResid values.
                lstAghsat = lstAghsat?.OrderBy(o => o.DateSarresidSh);

                // Returns null if the repository returned null, rather than an empty list.
                return lstAghsat?.ToList();
            }
            catch (OperationCanceledException)
            {
                // Unlike the save methods, this rethrows both cancellation and other failures
                // instead of folding them into a result.
                throw;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Saves the items one after another with the same tranName; with an empty name each
        /// SaveAsync opens and settles its own transaction, so items saved before a failure stay
        /// saved.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, Priority priority,
            List<AghsatShBusiness> lst, bool sendToServer, bool awaitOnSend = false, short tryCount = 10, string tranName = ""
            , Action<PercenteCompletedEventArgs>? percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                // Covers a null list as well as an empty one; finally still reports completion as
                // 0 of 0.
                if (lst?.Any() != true)
                    return ret;
                var current = 0;
                foreach (var item in lst)
                {
                    current++;
                    // A null item throws into the catch, which stops the loop; earlier items are
                    // not undone.
                    if (item == null)
                        throw new NullReferenceException("list contains null items!");

                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // Always waits on the database semaphore, so items queue behind any other save
                    // in progress.
                    ret.AddReturnedValue(await item.SaveAsync(system, token, priority, sendToServer, true, awaitOnSend, tryCount, tranName));

                    // Each progress report gets a fresh 60-second token and the previous one is
                    // cancelled, so a handler can drop work for a report that has been superseded.
                    if (percentCompleted != null)
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60 * 1000);
                        var invokeTkn = invokeToken.Token;

                        percentCompleted.Invoke(new PercenteCompletedEventArgs(lst.Count(), current, item.ID2.ToString(), invokeTkn));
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
                // The final report runs on the thread pool with current equal to the total, even
                // after an error or cancellation, so a progress display always closes.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60 * 1000);
                    var invokeTkn = invokeToken.Token;
                    Task.Run(() => { percentCompleted.Invoke(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)); });
                }
            }

            return ret;
        }

        /// <summary>
        /// Exposes the repository as the delivery interface used by the base class.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.AghsatShRepository;
        }

        /// <summary>
        /// Stores the server's save response through the repository, opening its own transaction
        /// when no name is given. A cancellation is swallowed without adding an error, so the
        /// transaction is then settled as if the call succeeded.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatShRepository.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException) { }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Maps into a new web item through the shared mapper; Send2ServerAsync does the same
        /// mapping inline.
        /// </summary>
        public Task<WebAghsatShakhsi> ToWebItemAsync(CancellationToken token = default)
        {
            return EntityCache.Mapping.BusinessMappers.Accounting.Aghsat.AghsatShMapper.Instance.MapAsync(ContextGuid, this, new WebAghsatShakhsi(), token: token);
        }
        /// <summary>
        /// Deletes the rows with the given Guids in one repository call, passing 3 as its second
        /// argument.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> DeleteRangeAsync(string contextGuid, List<Guid> eConnectionData, CancellationToken token = default)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.DeleteRangeAsync(eConnectionData,3, token);
        }

        #region send to server

        /// <summary>
        /// Sends this one installment and waits for the server's answer, then stores that answer
        /// through SetSaveResultAsync in a transaction of its own.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.A)
        {
            using JaegerMonitor monitor = new();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A new call cancels the token of any earlier send of this object before taking
                // the per-instance semaphore, with a 60000 timeout.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var syncToken = _sendToken.Token;
                using var dis = await _sendToServerSemaphore.GaurdAsync(true, "AghsatMBusiness/Send2ServerAsync", 60000, token, syncToken);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                List<WebAghsatShakhsi> lst = new();
                lst.Add(await EntityCache.Mapping.BusinessMappers.Accounting.Aghsat.AghsatShMapper.Instance.MapAsync(ContextGuid, this, new WebAghsatShakhsi(), token: token));
                // The packet always holds a single-item list, built from the mapping of this
                // object.
                var pak = WebAghsatShakhsi.GenerateSaveRequest(lst, 0);

                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // The waiter is set up with this Guid before the packet is queued, so it already
                // exists when the response arrives; it waits up to 5 * 60 * 1000 = 300000 ms.
                using var waiter = new AghsatShWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 5 * 60 * 1000);
                // Queued on the thread pool without awaiting; only the waiter's response decides
                // success.
                _ = Task.Run(() => ClsCache.GetCache(ContextGuid)
                    .SendData(pak, priority), token);

                var sendResult = await waiter.WaitForSaveResponse("AghsatShBusinessWaiter");
                ret.AddReturnedValue(sendResult);

                // The result is stored only when the wait produced no error and returned a value;
                // SetSaveResultAsync gets no transaction name, so it opens its own.
                if (!ret.HasError)
                    if (sendResult?.value != null)
                        ret.AddReturnedValue(await SetSaveResultAsync(sendResult.value, token));
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// An empty Guid returns null without a repository call; ResendNotSentsAsync and SaveAsync
        /// read stored rows through this method.
        /// </summary>
        public static Task<AghsatShBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return guid == Guid.Empty 
                ? Task.FromResult<AghsatShBusiness>(null) 
                : ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// The instance overload ignores this object and forwards to the static resend for the
        /// given context.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }

        #endregion

        /// <summary>
        /// Builds a fixed text for the status and adds the description on a new line when there is
        /// one; any status other than the three listed throws after being logged.
        /// </summary>
        internal Task<string> GetUiDescriptionAsync()
        {
            try
            {
                switch (St)
                {
                    case EnAghsatShStatus.Payed:
                        return Task.FromResult("اقساط شخصی پرداخت شده" + (string.IsNullOrEmpty(Description) ? "" : ("\r\n" + Description)));
                    case EnAghsatShStatus.NotPayed:
                        return Task.FromResult("اقساط شخصی پرداخت نشده" + (string.IsNullOrEmpty(Description) ? "" : ("\r\n" + Description)));
                    case EnAghsatShStatus.Removed:
                        return Task.FromResult("اقساط شخصی ابطال شده" + (string.IsNullOrEmpty(Description) ? "" : ("\r\n" + Description)));
                    default:
                        throw new NotImplementedException($"chequeSh status is not valid. {this.Status}");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Resends every installment the repository lists as not sent, reporting progress through
        /// the cache's GhestSh sync object when there is one. It needs BufferCancellationToken on
        /// the cache, loads each row from the database, skips rows already Sent or ServerSaved, and
        /// runs at most maxParalelTask sends at once. number marks how far the run got and appears
        /// in the error log.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default, string tranName = "", short maxParalelTask = 20)
        {
            using JaegerMonitor monitor = new();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var number = 0;
                var clientCount = new ReturnedSaveFuncInfo();
                // Each step tolerates a missing cache or sync object, so progress reporting is
                // optional.
                ISendData2Server temp = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.GhestSh;
                try
                {
                    if (temp != null)
                    {
                        temp.ShortMessage = "در حال ارسال اقساط شخصی";
                        temp.Status = SyncStatus.Sending;
                        temp.FinalStatus = clientCount;
                        temp.Group = SyncPart.TafsilSanad1;
                    }
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // A null buffer token is treated as the cache being offline, and the run ends
                    // with an error before anything is read.
                    if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                        return ret.AddError(EnSystem.Client_And_Server, "کش آنلاین نیست!!!!");

                    number = 50;
                    if (ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository == null)
                        throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.AghsatShRepository is null");
                    number = 51;
                    // A null list from the repository becomes an empty list.
                    List<Guid> lst = await ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.GetAllNotSentAsync(token, tranName) ?? new();

                    number = 52;
                    if (temp != null)
                        temp.TotalCount = lst?.Count ?? 0;
                    number = 6;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // With nothing to send, the run ends with an information entry and the sync
                    // object is marked done in finally.
                    if (lst?.Any() != true)
                    {
                        ret.AddInformation($"اقساط شخصی سینک هستند تعداد اقساط شخصی سینک شده:{lst?.Count ?? 0}");
                        return ret;
                    }

                    var waitingList = new List<Task<ReturnedSaveFuncInfo>>();
                    var counter = 0;
                    if (lst?.Any() == true)
                        foreach (var guid in lst)
                        {
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();

                            counter++;
                            var obj = await GetFromDatabaseAsync(contextGuid, guid, token, tranName);
                            if (temp != null)
                            {
                                temp.ShortMessage = $"اقساط شخصی {obj.FullName}-{obj.Price:N0}";
                                temp.Count = counter;
                            }

                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();

                            // The status is read again from the database because an earlier task
                            // may already have delivered this row.
                            if (obj.ServerStatus == ServerStatusForClient.Sent ||
                                obj.ServerStatus == ServerStatusForClient.ServerSaved)
                            {
                                ret.AddInformation("current status on database is delivered!" +
                                                   "\r\nEntityType: AghsatSh " +
                                                   $"\r\nEntityGuid:{obj?.Guid ?? Guid.Empty}");
                                continue; //Check If Entity Has Not Been Saved By Another Task Created Earlier
                            }

                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();

                            // Each send runs as Client_And_Server on the thread pool.
                            waitingList.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.Client_And_Server), token));
                            // Bounded concurrency: with maxParalelTask 20 and 50 rows, adding the
                            // 20th task waits for one to finish and removes it, so at most 20 run
                            // at once; the rest are awaited after the loop.
                            if (waitingList.Count >= maxParalelTask)
                            {
                                var runningTask = await Task.WhenAny(waitingList);
                                var wResult1 = await runningTask;
                                ret.AddReturnedValue(wResult1);
                                waitingList.Remove(runningTask);
                            }

                        }

                    // Awaits the sends still running and adds all of their results.
                    var wResult = await Task.WhenAll(waitingList);
                    ret.AddReturnedValue(wResult);

                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    number = 21;
                    waitingList = null;
                }
                catch (Exception exp)
                {
                    Log.Error(exp, $"Line:{number}//ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository null:{ClsCache.GetCache(contextGuid)?.CacheRepository?.AghsatShRepository == null}");
                    ret.AddReturnedValue(exp);
                }
                finally
                {
                    // Runs on the early returns too, so a cancelled or failed run ends with the
                    // sync object marked failed and a successful one marked done.
                    if (temp != null)
                        if (ret.HasError)
                        {
                            temp.ShortMessage = "با شکست مواجه شد";
                            temp.Status = SyncStatus.Failed;
                        }
                        else
                        {
                            temp.ShortMessage = "با موفقیت انجام شد.";
                            temp.Status = SyncStatus.Done;
                        }
                }

                return ret;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>A new instalment for the accounting system (the main window's New instalment items).</summary>
        public static Task<AghsatShBusiness> GenerateNewWithDefaultsAsync(string contextGuid)
            => GenerateNewWithDefaultsAsync(contextGuid, EnSystem.Accounting);

        /// <summary>
        /// Builds an unsaved installment with source, current cashier and price (0 when none is
        /// given). A non-empty party Guid also sets MoeinGuid from that party's group; ID2 is not
        /// set here.
        /// </summary>
        public static async Task<AghsatShBusiness> GenerateNewWithDefaultsAsync(string contextGuid,
            EnSystem system, Guid? tafsilGuid = null, Guid? guid = null, decimal? price = null, string description = "", CancellationToken token = default, string tranName = "")
        {
            try
            {
                var ret = new AghsatShBusiness(contextGuid)
                {
                    ChangeStatus = EntityChangeSt.New,
                    Source = ClsCache.GetCache(contextGuid).Source,
                    UserGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                    Price = price ?? 0
                };

                // The party is looked up with no token or transaction name, and its group supplies
                // MoeinPardakhtGuid as the sub-ledger.
                if ((tafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    ret.TafsilGuid = tafsilGuid.Value;
                    var tafsil = await TafsilBusiness.GetAsync(contextGuid, system, tafsilGuid.Value);
                    ret.MoeinGuid = (await tafsil.GetTafsilGroupAsync(system, token, tranName)).MoeinPardakhtGuid;

                }

                // Only a non-empty description is cleaned with Text.FixString; otherwise
                // Description stays null.
                if (!string.IsNullOrEmpty(description))
                    ret.Description = Text.FixString(description);

                // Keeps a caller-supplied Guid so the record can be matched with one created
                // elsewhere; an empty or missing one gets a fresh Guid.
                if ((guid ?? Guid.Empty) != Guid.Empty)
                    ret.Guid = guid.Value;
                else
                    ret.Guid = Guid.NewGuid();

                return ret;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Report and summary queries go straight to the repository with no changes here.
        /// </summary>
        public static Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(string contextGuid, BedehiTalabReportFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.GetAllReportAsync(filter, token, tranName);
        }

        public static Task<List<AghsatSHSummaryViewModel>> GetSummaryAsync(string contextGuid, DateTime? date1 = null, DateTime? date2 = null, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.GetSummaryAsync(date1, date2, token, tranName);
        }

        /// <summary>
        /// Applies one payment to an installment and, when it exceeds that installment, to the
        /// party's other unpaid installments in GetAllAsync order. The nested saves get tranName;
        /// when it is empty, each opens and settles its own transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CalculatePardakhtAsync(string contextGuid, Guid pardakhtGuid, Guid qestGuid, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // A missing installment or payment ends the call with an empty result and no
                // error.
                var qest = await GetAsync(contextGuid, qestGuid, token, tranName);
                if (qest == null)
                    return res;

                var qestPrice = qest.Price;

                var pardakht = await PardakhtBusiness.GetAsync(contextGuid, pardakhtGuid, true, token, tranName);
                if (pardakht == null)
                    return res;

                var pardakhtSum = pardakht.Sum;

                var filter = new AghsatShFilter()
                {
                    TafsilGuid = qest.TafsilGuid,
                    Status = EnAghsatShStatus.NotPayed
                };
                var lstAghsat = await GetAllAsync(contextGuid, filter, token, tranName);
                // The installment being paid is removed so the loop does not reach it twice.
                lstAghsat?.RemoveAll(x => x.Guid == qest.Guid);
                var currentGhestGuid = qest.Guid;

                var prevPrice = 0M;
                AghsatShBusiness? current;

                // Worked example: installment 100, payment 250, unpaid list [A 100, B 100]. The
                // loop links the installment and leaves 150, then links A and leaves 50; 50 is not
                // above B's 100, so the loop stops. B is then linked with price 50, and a new
                // installment of 50 is created.
                if (pardakhtSum - qestPrice > 0)
                {
                    // The loop runs only while the remainder is larger than the next price; a
                    // remainder exactly equal to it leaves the loop and is applied below, with no
                    // new installment since the difference is 0.
                    while (pardakhtSum > prevPrice)
                    {
                        res.AddReturnedValue(await ElamPardakhtAsync(contextGuid, currentGhestGuid, pardakht.Guid, token, tranName));
                        // The price is read again after the save that linked the payment.
                        pardakhtSum -= (await GetAsync(contextGuid, currentGhestGuid)).Price;
                        // Takes the first remaining item; list order comes from GetAllAsync, that
                        // is, the due-date text.
                        current = lstAghsat?.Take(1).FirstOrDefault();

                        if (current == null)
                        {
                            currentGhestGuid = Guid.Empty;
                            break;
                        }

                        // prevPrice keeps the price of the installment that will be linked next.
                        lstAghsat.Remove(current);
                        prevPrice = current.Price;
                        currentGhestGuid = current.Guid;
                    }

                    // What is left after the loop goes to the last installment taken. That
                    // installment's price becomes the leftover, and a new installment is created
                    // priced at its old price minus the leftover, when that is above zero. When
                    // the list ran out, currentGhestGuid is empty and nothing more is written.
                    if (pardakhtSum > 0 && currentGhestGuid!=Guid.Empty) // تقسیط آخر از همیشه جدید است و یا از اقساط  بعدی استفاده می شود
                    {
                        res.AddReturnedValue(await ElamPardakhtGuidAsync(contextGuid, currentGhestGuid, pardakht.Guid, pardakhtSum, token, tranName));
                        if (prevPrice - pardakhtSum > 0)
                            res.AddReturnedValue(await AddNewGhestAsync(contextGuid, currentGhestGuid, prevPrice - pardakhtSum, token, tranName));
                    }
                }
                else if (pardakhtSum - qestPrice < 0)// پرداخت مقداری کم تر از تقسیط
                {
                    // Underpayment: installment 100 and payment 60 link it with price 60, and a
                    // new installment of 40 is created. AddNewGhestAsync then reads the already
                    // saved copy for its due date and ID2.
                    res.AddReturnedValue(await ElamPardakhtGuidAsync(contextGuid, qest.Guid, pardakht.Guid, pardakhtSum, token, tranName));
                    res.AddReturnedValue(await AddNewGhestAsync(contextGuid, qest.Guid, qestPrice - pardakhtSum, token, tranName));
                }
                else
                {
                    // An exact payment only links the payment, and the price stays as it is.
                    qest.PardakhtGuid = pardakht.Guid; //تقسیط و پرداخت مقدار برابر
                    res.AddReturnedValue(await qest.SaveAsync(EnSystem.Client2, token, tranName: tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Loads the installment and the payment, links the payment's Guid and saves it as Client2.
        /// Setting PardakhtGuid also starts the background report load; a missing row or payment
        /// ends in a logged exception added to the result.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> ElamPardakhtAsync(string contextGuid, Guid guid, Guid pardakhtGuid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var cls = await GetAsync(contextGuid, guid, token, tranName);

                var pardakht = await PardakhtBusiness.GetAsync(contextGuid, pardakhtGuid, true, token,
                    tranName);

                cls.PardakhtGuid = pardakht.Guid;
                res.AddReturnedValue(await cls.SaveAsync(EnSystem.Client2, token, tranName: tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Unlike ElamPardakhtAsync, this neither loads the payment nor checks it; it links the
        /// Guid and overwrites Price with r, the amount this payment covers.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ElamPardakhtGuidAsync(string contextGuid, Guid guid, Guid pardakhtGuid, decimal r, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var cls = await GetAsync(contextGuid, guid, token, tranName);

                cls.PardakhtGuid = pardakhtGuid;
                cls.Price = r;
                res.AddReturnedValue(await cls.SaveAsync(EnSystem.Client2, token, tranName: tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Creates and saves a new unpaid installment of amount p for the same party, user and due
        /// date as the given one. Its description names the given installment's ID2, and it gets a
        /// fresh Guid and the next ID2.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> AddNewGhestAsync(string contextGuid, Guid guid, decimal p, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var cls = await GetAsync(contextGuid, guid, token, tranName);

                var cls2 = new AghsatShBusiness(contextGuid)
                {
                    DateM = DateTime.Now.Date,
                    DateSarResid = cls.DateSarResid,
                    Description = $"{cls.Description} باقیمانده قسط شماره ی {cls.ID2}",
                    TafsilGuid = cls.TafsilGuid,
                    ID2 = await NextId2Async(contextGuid, token, tranName),
                    Price = p,
                    Guid = Guid.NewGuid(),
                    UserGuid = cls.UserGuid,
                    MoeinGuid = (await (await TafsilBusiness.GetAsync(contextGuid, EnSystem.Client2, cls.TafsilGuid)).GetTafsilGroupAsync(EnSystem.Client2, token, tranName)).MoeinPardakhtGuid
                };
                res.AddReturnedValue(await cls2.SaveAsync(EnSystem.Client2, token, tranName: tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return res;
        }

        #region SMS

        /// <summary>
        /// Returns a new list of four placeholder records on each call, each constructed with true.
        /// </summary>
        public static List<SmsTemplateRecord> GetSmsTemplateList()
        {
            return new List<SmsTemplateRecord>
            {
                new("[گیرنده]", true),
                new("[شماره قسط]", true),
                new("[تاریخ قسط]", true),
                new("[مبلغ قسط]", true),
            };
        }

        #endregion
    }
}
