/*
 * Models one resid document bound to a per-context cache selected by ContextGuid, with permission
 * checks, lazy links to a reception and a sales order, and a save that runs in a transaction.
 * GetFactoryAsync builds a new instance stamped with the current cashier and a sanad status. The
 * Set*Async methods then resolve the referenced unit, tafsil and product. GetReceptionAsync and
 * GetOrderAsync load or build the linked documents and record their guids. SaveAsync validates,
 * saves or removes those linked documents, and saves the resid through ResidRepository, with a
 * static semaphore shared across all instances. After a successful save it may send an SMS.
 */
using PacketParser.Entities.Interfaces.Accounting;
using ClientHubCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Report;
using PacketParser;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Core;
using PacketParser.DataLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Messages;
using PacketParser.Messages.Accounting;
using PacketParser.Messages.Help;
using PacketParser.Settings.Accounting;

namespace EntityCache.Business.Accounting
{
    public class ResidBusiness : IResid
    {
        /// <summary>
        /// Static with a count of 1, so at most one SaveAsync across every instance and every
        /// context holds it at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public long ID2 { get; set; }
        public bool Status { get; set; } = true;
        /// <summary>
        /// Issue date. CheckValidationAsync tests it against the fiscal year range and the delivery
        /// window, and GetReceptionAsync copies it onto a new reception.
        /// </summary>
        public DateTime DateM { get; set; } = DateTime.Now;
        public string Description { get; set; }
        public PrdVahedBusiness ProductVahed { get; private set; }
        public Guid? GuidVahed => _vahedGuid;
        public string? VahedName => ProductVahed?.Name ?? "";
        public decimal Price { get; set; }
        /// <summary>
        /// The getter does not return _qt as stored. It passes the value's string form through
        /// ParseToDecimal with a zero default and 3 as the last argument. The setter stores the raw
        /// value.
        /// </summary>
        public decimal Qt { get => PacketParser.Utilities.ParseToDecimal(_qt.ToString(), decimal.Zero, 3); set => _qt = value; }
        public decimal Mandeh { get; set; }
        public ProductCompactBusiness Prd { get; private set; }
        public string PrdModel { get; set; }
        public string PrdColor { get; set; }
        public string PrdSerial { get; set; }
        public TafsilBusiness Tafsil { get; private set; }
        public Guid? TafsilGuid => _tafsilGuid;
        public string? TafsilName => Tafsil?.Name ?? "";
        public string? Problems { get; set; }
        public string? Darkhast { get; set; }
        /// <summary>
        /// Delivery date, checked against the window derived from DateM and ResidMaxDays in
        /// CheckValidationAsync.
        /// </summary>
        public DateTime Date1 { get; set; } = DateTime.Now;
        public DateTime Date2 { get; set; } = DateTime.Now;
        public bool IsChecked { get; set; } = true;
        public string Date1Sh => Calendar.MiladiToShamsi(this.Date1);
        /// <summary>
        /// Hour and minute are not zero-padded, so 9:05 renders as "9:5".
        /// </summary>
        public string Time1 => Date1.Hour.ToString() + ":" + Date1.Minute.ToString();
        public string PrdName => Prd?.Name ?? "";
        public string PrdCode => Prd?.Code?.ToString() ?? "";
        /// <summary>
        /// Every cache, repository and transaction lookup in this class goes through
        /// ClsCache.GetCache with this value.
        /// </summary>
        public string ContextGuid { get; set; }
        /// <summary>
        /// Sanad status. It drives permission lookups, ID2 allocation, the status applied on save
        /// and the SMS settings.
        /// </summary>
        public short StatusId { get; set; }
        public Guid? CashierGuid { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public Guid? OrderGuid { get; set; }
        public string? Reserve { get; set; }
        public Document AsType => Document.Resid;
        public EntityChangeSt ChangeStatus { get; set; }
        /// <summary>
        /// Explicit interface member that reports a null CashierGuid as Guid.Empty.
        /// </summary>
        Guid IHasSanadStatusReport.CashierGuid => CashierGuid ?? Guid.Empty;

        /// <summary>
        /// Backing fields for the Set*Async methods. A Guid.Empty argument is stored as null, so
        /// "no reference" has a single representation.
        /// </summary>
        private decimal _qt;
        private Guid? _prdGuid;
        private Guid? _tafsilGuid;
        private Guid? _vahedGuid;

        /// <summary>
        /// Filled lazily by GetReceptionAsync and GetOrderAsync. SaveAsync saves them, or clears
        /// them and removes their stored copies.
        /// </summary>
        private ReceptionBusiness _reception;
        private OrderBusiness _order;

        /// <summary>
        /// New instances start as Created. Outside the assembly, GetFactoryAsync is the way in.
        /// </summary>
        internal ResidBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
            this.ChangeStatus = EntityChangeSt.Created;
        }

        /// <summary>
        /// The cashier guid must be set before ApplySanadStatusIdAsync runs, because the status is
        /// applied to this prepared instance. Failures are logged and rethrown.
        /// </summary>
        public static async Task<ResidBusiness?> GetFactoryAsync(string contextGuid)
        {
            try
            {
                var res = new ResidBusiness(contextGuid)
                {
                    CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid)
                };

                await SanadStatusReportBusiness.ApplySanadStatusIdAsync(contextGuid, res);

                return res;
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Insert is allowed when the user has Resid_Insert and either no SanadStatusAccess entry
        /// matches StatusId or the matching entry has Add. SingleOrDefault throws if two entries
        /// share the StatusId, and that exception is logged and rethrown.
        /// </summary>
        public async Task<bool> CanInsertAsync(CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
                var sanedStatus = user.UserAccess.Resid.SanadStatusAccess
                    .SingleOrDefault(q => q.StatusId == this.StatusId);
                var sanedStatusAccess = sanedStatus == null || sanedStatus.Add;

                return user.UserAccess.Resid.Resid_Insert && sanedStatusAccess;
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); throw; }
        }
        /// <summary>
        /// Delete needs either the full delete right, or the self-delete right when this resid's
        /// CashierGuid equals the current cashier's guid. In both cases the status entry, if one
        /// exists, must also allow Delete.
        /// </summary>
        public async Task<bool> CanDeleteAsync(CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
                var sanedStatus = user.UserAccess.Resid.SanadStatusAccess
                    .SingleOrDefault(q => q.StatusId == this.StatusId);
                var sanedStatusAccess = sanedStatus == null || sanedStatus.Delete;

                return (user.UserAccess.Resid.Resid_Delete || (user.UserAccess.Resid.Resid_Delete_Self && this.CashierGuid == cashier.Guid)) && sanedStatusAccess;
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); throw; }
        }
        /// <summary>
        /// Same rule shape as CanDeleteAsync, using the update rights and the status entry's Edit
        /// flag. This method also passes tranName to the cashier lookup.
        /// </summary>
        public async Task<bool> CanUpdateAsync(CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, tranName);
                var user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
                var sanedStatus = user.UserAccess.Resid.SanadStatusAccess
                    .SingleOrDefault(q => q.StatusId == this.StatusId);
                var sanedStatusAccess = sanedStatus == null || sanedStatus.Edit;

                return (user.UserAccess.Resid.Resid_Update || (user.UserAccess.Resid.Resid_Update_Self && cashier.Guid == this.CashierGuid)) && sanedStatusAccess;
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Only a non-empty guid reloads ProductVahed. Passing null or Guid.Empty clears GuidVahed
        /// but leaves the previously loaded ProductVahed in place. Lookup failures are logged and
        /// swallowed.
        /// </summary>
        public async Task SetGuidVahedAsync(Guid? value)
        {
            try
            {
                _vahedGuid = value;
                if (_vahedGuid == Guid.Empty) _vahedGuid = null;
                if ((GuidVahed ?? Guid.Empty) != Guid.Empty)
                    this.ProductVahed = await PrdVahedBusiness.GetAsync(ContextGuid, GuidVahed.Value);

            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }
        /// <summary>
        /// Same pattern as SetGuidVahedAsync. The tafsil is fetched for the given system, and
        /// failures are swallowed.
        /// </summary>
        public async Task SetTafsilGuidAsync(Guid? value, EnSystem system)
        {
            try
            {
                _tafsilGuid = value;
                if (_tafsilGuid == Guid.Empty) _tafsilGuid = null;
                if ((TafsilGuid ?? Guid.Empty) != Guid.Empty)
                    this.Tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid.Value);
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }
        public Guid? GetPrdGuid() => _prdGuid;
        /// <summary>
        /// Same normalisation. The product is loaded through ProductCompactBusiness.GetAsync, and
        /// errors are only logged.
        /// </summary>
        public async Task SetPrdGuidAsync(Guid? value, EnSystem system, CancellationToken token = default)
        {
            try
            {
                _prdGuid = value;
                if (_prdGuid == Guid.Empty) _prdGuid = null;
                if (_prdGuid != null)
                    this.Prd = await ProductCompactBusiness.GetAsync(ContextGuid, _prdGuid.Value, system, null, "", token, true);
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }
        /// <summary>
        /// Returns the cached reception, loads it by ReceptionGuid, or builds a new unsaved one for
        /// this resid's tafsil. Persisting it is left to SaveAsync. Any exception other than
        /// ThreadAbortException is logged, and whatever _reception holds at that moment is
        /// returned, possibly null.
        /// </summary>
        public async Task<ReceptionBusiness?> GetReceptionAsync(EnSystem system = EnSystem.Accounting, string tranName = "",
            bool fromDatabase = false, CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();
            if (string.IsNullOrEmpty(ContextGuid))
                throw new ArgumentException("ContextGuid is null or empty!");
            try
            {
                // The cashier desk system never gets a reception, and neither does a resid with no
                // tafsil.
                if ((system == EnSystem.CasherDesk || (this.TafsilGuid ?? Guid.Empty) == Guid.Empty))
                    return null;

                var cache = ClsCache.GetCache(this.ContextGuid);

                // A SqlServer-backed cache forces database reads whatever the caller passed.
                if (cache.Source == ENSource.SqlServer)
                    fromDatabase = true;

                if (this._reception == null)
                {
                    if ((ReceptionGuid ?? Guid.Empty) != Guid.Empty)
                        this._reception = await ReceptionBusiness.GetAsync(ContextGuid, ReceptionGuid.Value, system, fromDatabase: fromDatabase, token: token, tranName: tranName);
                }

                if (this._reception == null)
                {
                    if ((CashierGuid ?? Guid.Empty) == Guid.Empty)
                        CashierGuid = CashierBusiness.GetCurrentCashierGuid(this.ContextGuid);

                    // The new reception's description embeds ID2, so a number is allocated for
                    // this status first if the resid has none yet.
                    if (this.ID2 <= 0)
                        this.ID2 = await NextId2Async(ContextGuid, (int)StatusId, token, tranName);

                    // UserGuid uses CashierGuid.Value, which the preceding step has tried to fill
                    // from the current cashier.
                    this._reception = new ReceptionBusiness(this.ContextGuid, null)
                    {
                        UserGuid = CashierGuid.Value,
                        IsTemp = false,
                        Date = this.DateM,
                        Description = $"پیش دریافت بابت رسید شماره ({this.ID2})",
                        Status = this.Status,
                        ChangeStatus = EntityChangeSt.Created
                    };

                    // The tafsil is set only after construction because it is applied through an
                    // async setter.
                    await _reception.SetTafsilGuidAsync(this.TafsilGuid.Value, system, token, tranName);

                    // Recording the guid means later calls, and the saved resid, point at this
                    // reception.
                    ReceptionGuid = _reception.Guid;
                }

            }
            catch (System.Threading.ThreadAbortException) { throw; }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
            return _reception;
        }
        /// <summary>
        /// Mirrors GetReceptionAsync for a sales order. A new order is generated with defaults for
        /// the tafsil. If a product is set, it gets one detail line carrying the product, Qt and
        /// Price.
        /// </summary>
        public async Task<OrderBusiness?> GetOrderAsync(EnSystem system = EnSystem.Accounting, string tranName = "",
            bool fromDatabase = false, CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();
            if (string.IsNullOrEmpty(ContextGuid))
                throw new ArgumentException("ContextGuid is null or empty!");
            try
            {
                if ((system == EnSystem.CasherDesk || (this.TafsilGuid ?? Guid.Empty) == Guid.Empty))
                    return null;

                var cache = ClsCache.GetCache(ContextGuid);

                if (cache.Source == ENSource.SqlServer)
                    fromDatabase = true;

                if (this._order == null)
                {
                    if ((OrderGuid ?? Guid.Empty) != Guid.Empty)
                        this._order = await OrderBusiness.GetAsync(ContextGuid, OrderGuid.Value, Document.SalesOrder, fromDatabase: fromDatabase, token: token, tranName: tranName);
                }

                if (this._order == null)
                {
                    if ((CashierGuid ?? Guid.Empty) == Guid.Empty)
                        CashierGuid = CashierBusiness.GetCurrentCashierGuid(this.ContextGuid);

                    if (this.ID2 <= 0)
                        this.ID2 = await NextId2Async(ContextGuid, (int)StatusId, token, tranName);

                    _order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.SalesOrder, cache.Source, TafsilGuid, "", null, true, true, tranName, token);

                    // The reception is linked only if it is already cached. Call GetReceptionAsync
                    // before this method for the new order to carry the reception.
                    if (_reception != null)
                        _order.SetReception(_reception);

                    // Without a product guid the new order stays without detail lines, so its Sum
                    // is likely 0. SaveAsync would then drop it.
                    if (_prdGuid != null && _prdGuid != Guid.Empty)
                    {
                        var orderDetail = await OrderDetailBusiness.OrderDetailFactoryAsync(ContextGuid, _order, token, tranName);

                        await orderDetail.SetProductGuidAsync(system, _prdGuid.Value, true, tranName, token);
                        await orderDetail.SetQuantityAsync(system, Qt, token, tranName);
                        await orderDetail.SetPriceAsync(system, Price, token, tranName);

                        await _order.AddDetAsync(orderDetail, system, true, token);
                    }

                    OrderGuid = _order.Guid;

                }

            }
            catch (System.Threading.ThreadAbortException) { throw; }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
            return _order;
        }
        /// <summary>
        /// ID2 numbering is kept per status by ResidRepository.GetNextId2Async.
        /// </summary>
        public static Task<long> NextId2Async(string contextGuid, int? statusId, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ResidRepository.GetNextId2Async(statusId, token, tranName);

        /// <summary>
        /// The checked cast throws OverflowException when the repository returns a number above
        /// int.MaxValue.
        /// </summary>
        public async Task<int> NextId2Async(short? statusId, CancellationToken token = default, string tranName = "")
            => checked((int)(await ResidBusiness.NextId2Async(ContextGuid, statusId == null ? (int?)null : (int)statusId.Value, token, tranName)));
        /// <summary>
        /// The cast selects the guid-keyed GetAsync of the generic repository interface rather than
        /// the ID2 overload.
        /// </summary>
        public static Task<ResidBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ((EntityCache.Core.IRepository<ResidBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.ResidRepository).GetAsync(guid, token, tranName);
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short autoFixTryCount = 0, IMessageSender? messageSender = null,
            CancellationToken token = default, EnSystem system = EnSystem.Accounting, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns the transaction. It creates a name, begins
            // the transaction and decides commit or rollback in finally. A supplied name joins the
            // caller's transaction and leaves that decision to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // Waits for the shared semaphore with a 60000 value and a label for this method.
                // The guard's token is checked next so a cancelled wait returns before any work.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "ResiedBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // Set even when the transaction is not owned here. The finally block also
                    // requires autoTran before closing anything.
                    transactionHasBeenCreated = true;

                    // Validation can change ID2 when autoFixTryCount allows, so it runs before
                    // anything is written.
                    ret.AddReturnedValue(await this.CheckValidationAsync(system, false, autoFixTryCount, token, tranName));
                    if (ret.HasError)
                        return ret;

                    // Linked documents are handled only outside the cashier desk system, matching
                    // GetReceptionAsync and GetOrderAsync returning null there.
                    if (system != EnSystem.CasherDesk)
                    {
                        // A reception known only by guid is reloaded from the database so its Sum
                        // can be tested.
                        if (_reception == null && (ReceptionGuid ?? Guid.Empty) != Guid.Empty)
                            _reception = await ReceptionBusiness.GetAsync(ContextGuid, ReceptionGuid.Value, system, fromDatabase: true, token: token, tranName: tranName);
                        // A missing reception or one summing to 0 or less is detached. If a stored
                        // copy exists, the resid is saved without the link first, then that
                        // reception is removed, so the stored resid never points at a removed
                        // reception.
                        if ((_reception?.Sum ?? 0) <= 0)
                        {
                            ReceptionBusiness receptionOnDb = null;
                            if ((ReceptionGuid ?? Guid.Empty) != Guid.Empty)
                                receptionOnDb = await ReceptionBusiness.GetAsync(ContextGuid, ReceptionGuid.Value, system, fromDatabase: true, token: token, tranName: tranName);

                            ReceptionGuid = null;
                            _reception = null;

                            if (receptionOnDb != null)
                            {
                                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ResidRepository.SaveAsync(this, tryCount, token, tranName));
                                if (ret.HasError)
                                    return ret;

                                ret.AddReturnedValue(await receptionOnDb.RemoveAsync(system, false, tryCount, token, tranName));
                            }
                        }
                        else
                        {
                            // The reception is saved under the same tranName, so it shares this
                            // resid's transaction outcome.
                            _reception.SetId2(0, token);
                            ret.AddReturnedValue(await _reception.SaveAsync(system, true, awaitOnSemaphore: true, tryCount: tryCount, tranName: tranName, token: token));
                        }

                        // An order with Sum 0 or less, or one never loaded into _order, takes this
                        // branch. Its guid is cleared and any stored copy is removed, after the
                        // resid is saved without the link.
                        if ((_order?.Sum ?? 0) <= 0)
                        {
                            OrderBusiness orderOnDb = null;
                            if ((OrderGuid ?? Guid.Empty) != Guid.Empty)
                                orderOnDb = await OrderBusiness.GetAsync(ContextGuid, OrderGuid.Value, Document.SalesOrder, fromDatabase: true, token: token, tranName: tranName);

                            OrderGuid = null;
                            _order = null;

                            if (orderOnDb != null)
                            {
                                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ResidRepository.SaveAsync(this, tryCount, token, tranName));
                                if (ret.HasError)
                                    return ret;

                                ret.AddReturnedValue(await orderOnDb.RemoveAsync(system, new OrderRemoveFilter(true), tryCount, tranName, token));
                            }
                        }
                        else
                        {
                            _order.SetId2(0, CancellationToken.None);
                            ret.AddReturnedValue(await _order.SaveAsync(system, autoCommitTransaction: true, awaitOnSemaphore: true, tranName: tranName, token: token));
                        }
                    }

                    // Errors from the linked saves or removals stop the save before the status is
                    // applied and the resid is written.
                    if (ret.HasError)
                        return ret;

                    // The status is applied immediately before the final write, so the stored
                    // StatusId reflects this save.
                    await SanadStatusReportBusiness.ApplySanadStatusIdAsync(ContextGuid, this, system, token, tranName);
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ResidRepository.SaveAsync(this, tryCount, token, tranName));

                }
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            finally
            {
                // Commits or rolls back according to ret.HasError. Because this runs in finally,
                // the early returns above also pass through it.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));

                // The SMS is attempted only for an error-free save with a sender supplied, after
                // the transaction has been resolved.
                if (!ret.HasError && messageSender != null)
                    await SendMessageAsync(messageSender);
            }
            return ret;
        }
        /// <summary>
        /// Exits quietly when there is no positive status or no tafsil. It also exits when the
        /// status has SMS turned off, when the filled message is empty, when the send status is
        /// SelfSms, or when RunAfterInitializeProgram is false. The send runs through Task.Run
        /// without being awaited, so its failures are not seen here. Other errors are logged and
        /// swallowed.
        /// </summary>
        private async Task SendMessageAsync(IMessageSender messageSender)
        {
            try
            {
                if (StatusId <= 0 || TafsilGuid == null || TafsilGuid == Guid.Empty)
                    return;

                var status = await SanadStatusReportBusiness.GetAsync(ContextGuid, this.StatusId);
                if (status?.MetaData?.SmsManager?.IsSendSms != true)
                    return;
                var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var message = status.MetaData.SmsManager.MessagePattern;
                message = await FillSsmsParametersAsync(message, status.Name);

                if (string.IsNullOrEmpty(message) || status.MetaData.SmsManager.SendStatus == PayamakSendStatus.SelfSms ||
                    !settings.Payamak.RunAfterInitializeProgram)
                    return;

                var tafsilNumbers = await TafsilNumberBusiness.GetAsync(this.ContextGuid, this.TafsilGuid.Value);
                // Each tafsil number is formatted with NumberForDisplay and the results are
                // comma-joined, so two numbers give "first,second".
                var mobiles = string.Join(",", (tafsilNumbers != null ? tafsilNumbers.Select(p => p.NumberForDisplay()) : null));

                _ = Task.Run(() => messageSender.SendSmsAsync(status.MetaData.SmsManager.SendStatus,
                    settings.Payamak.Account_ID, message, mobiles));

            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        /// <summary>
        /// Each bracketed placeholder found in the pattern is replaced everywhere it occurs. The
        /// values used are the tafsil name (empty if not loaded), ID2, the status name, and the
        /// company title, telephone and mobile from local settings. Errors are logged and rethrown
        /// to SendMessageAsync.
        /// </summary>
        private async Task<string> FillSsmsParametersAsync(string message, string statusName)
        {
            try
            {
                var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                if (message.Contains("[نام مشتری]"))
                    message = message.Replace("[نام مشتری]", this.Tafsil?.Name ?? "");
                if (message.Contains("[شماره رسید]"))
                    message = message.Replace("[شماره رسید]", this.ID2.ToString());
                if (message.Contains("[نام وضعیت]"))
                    message = message.Replace("[نام وضعیت]", statusName);
                if (message.Contains("[نام شرکت]"))
                    message = message.Replace("[نام شرکت]", settings.CompanyInfo.CompanyTitle);
                if (message.Contains("[تلفن]"))
                    message = message.Replace("[تلفن]", settings.CompanyInfo.Telephone);
                if (message.Contains("[همراه]"))
                    message = message.Replace("[همراه]", settings.CompanyInfo.Mobile);

                return message;
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Uses the same transaction ownership rule as SaveAsync, but takes no semaphore, runs no
        /// validation and does not touch the linked reception or order.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid, Guid guid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {

            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ResidRepository.RemoveAsync(guid, tryCount, token, tranName));
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }
        public static Task<ResidBusiness> GetAsync(string contextGuid, long Id2, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ResidRepository.GetAsync(Id2, token, tranName);
        /// <summary>
        /// When the filter names a group, results are narrowed to products related to that group.
        /// If the group has no relations, the list is left unfiltered rather than emptied. The
        /// current user's status visibility is applied last.
        /// </summary>
        public static async Task<List<ResidCompactBusiness>> GetAllAsync(string contextGuid, ResidFilter filter, CancellationToken token, string tranName = "")
        {
            try
            {
                IEnumerable<ResidCompactBusiness> list = await ClsCache.GetCache(contextGuid).CacheRepository.ResidRepository.GetAllCompactAsync(filter, token, tranName);

                if ((filter?.GroupGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var tafsilGroup = await EntityCache.Business.Accounting.Selection.ProductGroupRelationBusiness
                        .GetAllAsync(contextGuid, null, filter.GroupGuid.Value, token, tranName);

                    var validProductGuids = tafsilGroup?.Select(q => q.ProductGuid)?.ToList();
                    if (validProductGuids?.Any() == true)
                        list = list?.Where(q => validProductGuids.Contains(q.ProductGuid));
                }

                return await ResidBusiness.ApplyAccessAsync(contextGuid, list, token);
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Drops items whose StatusId appears among the user's entries with Show false. Items with
        /// StatusId 0 or below are always kept. Null input returns null and empty input returns an
        /// empty list. The lazy Where runs at ToList.
        /// </summary>
        private static async Task<List<ResidCompactBusiness>?> ApplyAccessAsync(string contextGuid, IEnumerable<ResidCompactBusiness>? items, CancellationToken token = default)
        {
            try
            {
                var user = await (await CashierBusiness.GetCurrentCashierAsync(contextGuid, token)).GetUserAsync(token);
                var illegalStatus = user.UserAccess.Resid.SanadStatusAccess?.Where(q => q.Show == false)?.Select(q => q.StatusId);

                if (items?.Any() == true)
                {
                    if (illegalStatus?.Any() == true)
                        items = items.Where(q => illegalStatus.Contains((int)q.StatusId) == false || q.StatusId <= 0);
                }

                return items?.ToList();
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Items are saved one by one, each in its own transaction because no tranName is passed.
        /// Errors accumulate and the loop continues. On cancellation, items already saved stay
        /// saved.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<ResidBusiness>? list, short autoFixTryCount, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (list?.Any() != true)
                    return ret;

                foreach (var item in list)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await item.SaveAsync(autoFixTryCount, null, token, system));
                }
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            return ret;
        }

        /// <summary>
        /// Finds the resid whose ReceptionGuid matches.
        /// </summary>
        public static Task<ResidBusiness> GetByReceptionGuidAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ResidRepository.GetByReceptionGuidAsync(guid, token, tranName);
        public static Task<ResidBusiness> GetByOrderGuidAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ResidRepository.GetByOrderGuidAsync(guid, token, tranName);

        /// <summary>
        /// Another stored resid with the same ID2 but a different Guid is a duplicate. With
        /// autoFixTryCount 2, the method allocates a new ID2 and rechecks with 1, then again with
        /// 0. A third clash adds the duplicate error. The date checks apply only to the accounting
        /// system and non-delete calls.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction, short autoFixTryCount, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {

                var resOnDb = await GetAsync(ContextGuid, ID2, token, tranName);
                if (resOnDb != null && resOnDb.Guid != Guid)
                {
                    if (autoFixTryCount > 0)
                    {
                        this.ID2 = await NextId2Async(ContextGuid, (int)StatusId, token, tranName);
                        autoFixTryCount--;
                        res.AddReturnedValue(await CheckValidationAsync(system, isDeleteAction, autoFixTryCount, token, tranName));
                    }
                    else
                        res.AddError($"شماره رسید {this.ID2} تکراری می باشد");
                }

                if (system == EnSystem.Accounting && !isDeleteAction)
                {
                    var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                    var maliYearStart = settings.MaliYearSettings.MaliyearStart;
                    var maliYearEnd = settings.MaliYearSettings.MaliyearEnd;
                    // The delivery cutoff is the end of day DateM plus ResidMaxDays. An issue on
                    // day 10 at 14:00 with 3 days gives a cutoff of day 13 at 23:59:59.
                    var maxSendResidTime = this.DateM.AddDays(settings.DateAndTimePriod.ResidMaxDays);
                    maxSendResidTime = new DateTime(maxSendResidTime.Year, maxSendResidTime.Month, maxSendResidTime.Day, 23, 59, 59);

                    if (this.DateM < maliYearStart || this.DateM > maliYearEnd)
                        res.AddError(system, $"تاریخ صدور رسید({Calendar.MiladiToShamsi(this.DateM)})\r\n در بازه مجاز({Calendar.MiladiToShamsi(maliYearStart)} تا {Calendar.MiladiToShamsi(maliYearEnd)}) نیست.");
                    // With that example and a non-negative day count: a Date1 on day 14 is after
                    // the cutoff and fails; day 12 passes; day 9 is before DateM and under the
                    // cutoff, so it fails; any time on day 10 passes.
                    if ((Date1.Date < DateM.Date && Date1 < maxSendResidTime)
                        || (Date1.Date > DateM.Date && Date1 > maxSendResidTime))
                        res.AddError(system, $"حداکثر روز مجاز جهت تحویل کالا {settings.DateAndTimePriod.ResidMaxDays} روز پس از تاریخ صدور {Calendar.MiladiToShamsi(this.DateM)} می باشد");
                }
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); res.AddReturnedValue(ex); }
            return res;
        }

        public static Task<List<string>> GetSuggestionListAsync(string contextGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ResidRepository.GetSuggestionListAsync(token, tranName);

        /// <summary>
        /// Sets ID2 without any check. SaveAsync's validation can still replace it on a clash.
        /// </summary>
        public void SetId2(int value, CancellationToken token)
        {
            this.ID2 = value;
        }
    }
}
