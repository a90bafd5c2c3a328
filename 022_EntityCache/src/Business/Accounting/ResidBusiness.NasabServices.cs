/*
 * Holds one receipt record for a given context, with its unit, account and product, and keeps it
 * in step with a linked pre-payment reception and sell order. Guid setters load the matching
 * business objects. GetReceptionAsync and GetOrderAsync each load the linked document or build a
 * new one and cache it on the instance. SaveAsync validates the receipt number and saves or drops
 * the reception depending on its sum, inside one shared lock and, unless a transaction name is
 * given, its own transaction. It saves the record last and then may send a status SMS. Static
 * helpers read, filter, remove and bulk-save records through the context's cached repository.
 */
using EntityCache.Business.Report;
using PacketParser;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// A receipt entity that also serves as its own business layer: instance methods act on this
    /// record, and static methods act on the repository of the context named by a context key
    /// string.
    /// </summary>
    public class ResidBusiness : IResid, IHasContext, IHasSanadStatusReport
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public long ID2 { get; set; }
        public bool Status { get; set; } = true;
        public DateTime DateM { get; set; } = DateTime.Now;
        public DateTime Date1 { get; set; } = DateTime.Now;
        public DateTime Date2 { get; set; } = DateTime.Now;
        public string Description { get; set; }
        public PrdVahedBusiness ProductVahed { get; private set; }
        /// <summary>
        /// Written only through SetGuidVahedAsync or the explicit IResid setter; the public
        /// GuidVahed property has no setter.
        /// </summary>
        private Guid? _vahedGuid;
        public Guid? GuidVahed
        {
            get
            {
                return _vahedGuid;
            }
        }
        public string VahedName
        {
            get
            {
                return this.ProductVahed?.Name ?? "";
            }
        }
        public decimal Price { get; set; }
        private decimal _qt = decimal.Zero;
        /// <summary>
        /// The setter stores the raw value, but every read passes it through ParseToDecimal with a
        /// zero fallback and the argument 3, so any normalising of the quantity happens on the way
        /// out.
        /// </summary>
        public decimal Qt
        {
            get
            {
                return PacketParser.Utilities.ParseToDecimal((this._qt).ToString(), decimal.Zero, 3);
            }
            set
            {
                this._qt = value;
            }
        }
        public decimal Mandeh { get; set; }
        public ProductCompactBusiness Prd { get; private set; }
        public string PrdModel { get; set; }
        public string PrdColor { get; set; }
        public string PrdSerial { get; set; }
        public TafsilBusiness Tafsil { get; private set; }
        private Guid? _tafsilGuid;
        public Guid? TafsilGuid
        {
            get
            {
                return _tafsilGuid;
            }
        }
        public string TafsilName
        {
            get
            {
                return this.Tafsil?.Name ?? "";
            }
        }
        public string Problems { get; set; }
        public string Darkhast { get; set; }
        public bool IsChecked { get; set; } = true;
        /// <summary>
        /// Converts Date1 from the Gregorian calendar to the Shamsi (Persian solar) calendar
        /// through the Calendar helper.
        /// </summary>
        public string Date1Sh
        {
            get
            {
                return Calendar.MiladiToShamsi(Date1);
            }
        }
        /// <summary>
        /// Hour and minute are not zero-padded, so a Date1 of 09:05 gives "9:5".
        /// </summary>
        public string Time1
        {
            get
            {
                return $"{Date1.Hour}:{Date1.Minute}";
            }
        }
        public string PrdName
        {
            get
            {
                return this.Prd?.Name ?? "";
            }
        }
        public string PrdCode
        {
            get
            {
                // When Prd is null the whole chain is null and the empty string is returned;
                // otherwise Code is turned into its string form.
                return this.Prd?.Code.ToString() ?? "";
            }
        }
        public Guid PrdGroupGuid
        {
            get
            {
                return this.Prd?.GuidGroup ?? Guid.Empty;
            }
        }
        public string ContextGuid { get; set; }
        public short StatusId { get; set; }
        public Guid? CashierGuid { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public Guid? OrderGuid { get; set; }
        public string Reserve { get; set; }
        public ResidState State { get; set; }
        public decimal Beyane { get; set; }
        public Guid? Nasab1Guid { get; set; }
        public Guid? Nasab2Guid { get; set; }
        public Guid? Nasab3Guid { get; set; }
        public Guid? Nasab4Guid { get; set; }
        public Guid? Service1Guid { get; set; }
        public Guid? Service2Guid { get; set; }
        public Guid? Service3Guid { get; set; }
        public Guid? Service4Guid { get; set; }
        public decimal Service1Price { get; set; }
        public decimal Service2Price { get; set; }
        public decimal Service3Price { get; set; }
        public decimal Service4Price { get; set; }
        public float Service1Percent { get; set; }
        public float Service2Percent { get; set; }
        public float Service3Percent { get; set; }
        public float Service4Percent { get; set; }
        public Guid? FactorGuid { get; set; }
        // Plain stores for the interface; SetGuidVahedAsync and SetTafsilGuidAsync also load the unit and account.
        Guid? IResid.GuidVahed { get => _vahedGuid; set => _vahedGuid = value; }
        Guid? IResid.TafsilGuid { get => _tafsilGuid; set => _tafsilGuid = value; }
        public Document AsType => Document.Resid;
        public EntityChangeSt ChangeStatus { get; set; }
        /// <summary>
        /// The report interface needs a non-nullable cashier, so a missing cashier is reported as
        /// Guid.Empty.
        /// </summary>
        Guid IHasSanadStatusReport.CashierGuid => CashierGuid ?? Guid.Empty;
        /// <summary>
        /// Cached linked reception, filled by GetReceptionAsync or SaveAsync; SaveAsync clears it
        /// when the reception sum is zero or less.
        /// </summary>
        private ReceptionBusiness _reception;
        /// <summary>
        /// Cached linked order, filled by GetOrderAsync and reused on later calls.
        /// </summary>
        private OrderBusiness _order;
        /// <summary>
        /// Static, so a single permit is shared by every instance in the process and saves of
        /// different receipts run one at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #region  Constructor
        /// <summary>
        /// New instances are marked New so the repository treats their first save as an insert.
        /// </summary>
        public ResidBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
            this.ChangeStatus = EntityChangeSt.New;
        }
        #endregion
        #region Get Factory Methods
        /// <summary>
        /// Creates a new receipt stamped with the current cashier, then lets the status report
        /// business assign a starting StatusId for the Accounting system; errors are logged and
        /// rethrown.
        /// </summary>
        public static async Task<ResidBusiness> GetFactoryAsync(string contextGuid)
        {
            try
            {
                var business = new ResidBusiness(contextGuid)
                {
                    CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                };
                await SanadStatusReportBusiness.ApplySanadStatusIdAsync(contextGuid, business, EnSystem.Accounting);
                return business;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion
        #region 
        /// <summary>
        /// Grants insert only when the user has the general insert right and the status-level rule
        /// allows adding. When no status entry matches StatusId, the status check passes, so a user
        /// with insert rights and no entry for status 5 may insert.
        /// </summary>
        public async Task<bool> CanInsertAsync(CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, token);
                var user = await cashier?.GetUserAsync(token, tranName);
                // SingleOrDefault expects at most one access entry per status id.
                var access = user.UserAccess.Resid.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                bool hasAccessByStatusId = access is null || access.Add;
                return user.UserAccess.Resid.Resid_Insert && hasAccessByStatusId;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// Delete needs either the general delete right, or the own-records delete right with this
        /// receipt's cashier equal to the current cashier; the status-level Delete flag must also
        /// allow it, or be absent.
        /// </summary>
        public async Task<bool> CanDeleteAsync(CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, token);
                var user = await cashier?.GetUserAsync(token, tranName);
                var access = user.UserAccess.Resid.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                bool hasAccessByStatusId = access is null || access.Delete;
                bool hasAccessToDeletDoc = (user.UserAccess.Resid.Resid_Delete || (user.UserAccess.Resid.Resid_Delete_Self && this.CashierGuid == cashier.Guid)) ? true : false;
                return hasAccessToDeletDoc && hasAccessByStatusId;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// Same shape as CanDeleteAsync but using the update rights and the status entry's Edit
        /// flag.
        /// </summary>
        public async Task<bool> CanUpdateAsync(CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, token, tranName);
                UserAccBusiness user = await cashier?.GetUserAsync(token, tranName);
                var access = user.UserAccess.Resid.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                bool hasAccessByStatusId = access is null || access.Edit;
                bool hasAccessToDeletDoc = (user.UserAccess.Resid.Resid_Update || (user.UserAccess.Resid.Resid_Update_Self && cashier.Guid == this.CashierGuid)) ? true : false;
                return hasAccessToDeletDoc && hasAccessByStatusId;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// Guid.Empty is stored as null, and the unit object is loaded only for a real guid.
        /// Failures are logged and swallowed, so the guid stays set even if loading the unit fails.
        /// </summary>
        public async Task SetGuidVahedAsync(Guid? value)
        {
            try
            {
                _vahedGuid = value;
                if (_vahedGuid == Guid.Empty)
                    _vahedGuid = null;
                if ((this.GuidVahed ?? Guid.Empty) != Guid.Empty)
                    ProductVahed = await PrdVahedBusiness.GetAsync(ContextGuid, this.GuidVahed.Value);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Mirrors SetGuidVahedAsync for the account, loading TafsilBusiness for the given system;
        /// Tafsil supplies TafsilName and the customer name used in SMS text.
        /// </summary>
        public async Task SetTafsilGuidAsync(Guid? value, EnSystem system)
        {
            try
            {
                _tafsilGuid = value;
                if (_tafsilGuid == Guid.Empty)
                    _tafsilGuid = null;
                if ((_tafsilGuid ?? Guid.Empty) != Guid.Empty)
                    Tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, this.TafsilGuid.Value);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        public Guid? GetPrdGuid()
        {
            return _prdGuid;
        }
        /// <summary>
        /// Normalises Guid.Empty to null and loads the compact product only for a real guid;
        /// GetOrderAsync later reads _prdGuid to decide whether to add an order line.
        /// </summary>
        public async Task SetPrdGuidAsync(Guid? value, EnSystem system, CancellationToken token = default)
        {
            try
            {
                _prdGuid = value;
                if (_prdGuid == Guid.Empty)
                    _prdGuid = null;
                if (_prdGuid.HasValue)
                    Prd = await ProductCompactBusiness.GetAsync(
                          ContextGuid,
                          _prdGuid.Value,
                          system,
                          token: token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        private Guid? _prdGuid;
        /// <summary>
        /// Returns the linked reception, loading it by ReceptionGuid or creating a new one on first
        /// use, and caches it in _reception. Outside the Cashier system a receipt without an
        /// account gets null.
        /// </summary>
        public async Task<ReceptionBusiness> GetReceptionAsync(
            EnSystem system = EnSystem.Shop,
            string tranName = "",
            bool fromDatabase = false,
            CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();
            if (string.IsNullOrEmpty(ContextGuid))
                throw new ArgumentException($"{nameof(ContextGuid)} is null or empty!");
            try
            {
                if (system != EnSystem.Cashier && (this.TafsilGuid ?? Guid.Empty) == Guid.Empty)
                    return null;
                // When the context cache itself reads from the database, fromDatabase is forced on
                // regardless of the argument.
                var cache = ClsCache.GetCache(ContextGuid);
                if (cache.Source == ENSource.DataBase)
                    fromDatabase = true;
                if (this._reception is null)
                {
                    if ((this.ReceptionGuid ?? Guid.Empty) != Guid.Empty)
                        _reception = await ReceptionBusiness.GetAsync(
                                     ContextGuid,
                                     this.ReceptionGuid.Value,
                                     system,
                                     fromDatabase: fromDatabase,
                                     token: token,
                                     tranName: tranName);
                }
                // No existing reception was found, so a new one is built; it needs a cashier and a
                // receipt number because both go into its fields.
                if (_reception is null)
                {
                    if ((this.CashierGuid ?? Guid.Empty) == Guid.Empty)
                        this.CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                    // A receipt number is reserved here if none exists yet, so the reception
                    // description can embed ID2.
                    if (this.ID2 <= 0)
                        this.ID2 = await NextId2Async(ContextGuid, token, tranName);

                    this._reception = new ReceptionBusiness(ContextGuid, null)
                    {
                        UserGuid = this.CashierGuid.Value,
                        IsTemp = false,
                        Date = DateM,
                        Description = $"پیش دریافت بابت رسید شماره ({this.ID2})",
                        Status = Status,
                        ChangeStatus = EntityChangeSt.New,
                    };
                    await _reception.SetTafsilGuidAsync(TafsilGuid.Value, system, token: token, tranName: tranName);
                    // Links the receipt to the new reception now; the reception itself is only
                    // written when SaveAsync runs.
                    ReceptionGuid = _reception.Guid;
                }

            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Clearing the cache means a later call tries to load or build the reception again
                // instead of reusing a half-built one.
                _reception = null;
            }
            return _reception;
        }
        /// <summary>
        /// Returns the linked sell order, loading it by OrderGuid or generating a new one with
        /// defaults for this account, and caches it in _order.
        /// </summary>
        public async Task<OrderBusiness> GetOrderAsync(
            EnSystem system = EnSystem.Shop,
            string tranName = "",
            bool fromDatabase = false,
            CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();
            if (string.IsNullOrEmpty(ContextGuid))
                throw new ArgumentException($"{nameof(ContextGuid)} is null or empty!");
            try
            {
                if (system != EnSystem.Cashier && (this.TafsilGuid ?? Guid.Empty) == Guid.Empty)
                    return null;
                var cache = ClsCache.GetCache(ContextGuid);
                if (cache.Source == ENSource.DataBase)
                    fromDatabase = true;
                if (this._order is null)
                {
                    if ((this.OrderGuid ?? Guid.Empty) != Guid.Empty)
                        _order = await OrderBusiness.GetAsync(
                                     ContextGuid,
                                     this.OrderGuid.Value,
                                     factorType: Document.Sell,
                                     token: token,
                                     tranName: tranName);
                }
                if (_order is null)
                {
                    if ((this.CashierGuid ?? Guid.Empty) == Guid.Empty)
                        this.CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                    if (this.ID2 <= 0)
                        this.ID2 = await NextId2Async(ContextGuid, token, tranName);

                    this._order = await OrderBusiness.GenerateNewWithDefaultsAsync(
                         ContextGuid,
                         system,
                         Document.Sell,
                         cache.Source,
                         this.TafsilGuid,
                         "",
                         null,
                         tranName: tranName,
                         token: token);

                    // The reception is attached only if it is already cached, so calling
                    // GetReceptionAsync before this method links the two documents.
                    if (this._reception is not null)
                        _order.SetReception(this._reception);

                    // When a product is set, the new order gets exactly one detail line built from
                    // the product, Qt and Price, applied in that order.
                    if ((_prdGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        var orderDetail = await OrderDetailBusiness.OrderDetailFactoryAsync(ContextGuid, _order, token, tranName);
                        await orderDetail.SetProductGuidAsync(_prdGuid.Value, system, true, tranName: tranName, token: token);
                        await orderDetail.SetQuantityAsync(system, this.Qt, token: token, tranName: tranName);
                        await orderDetail.SetPriceAsync(system, this.Price, token: token, tranName: tranName);
                        _order.AddDet(orderDetail, system, token: token);
                    }
                    OrderGuid = _order.Guid;
                }

            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return _order;
        }
        /// <summary>
        /// Asks the context's receipt repository for the next free receipt number.
        /// </summary>
        public static Task<long> NextId2Async(
                                string contextGuid,
                                CancellationToken token = default,
                                string tranName = "") =>
                                ClsCache.GetCache(contextGuid)
                                    .CacheRepository.ResidRepository
                                    .GetNextId2Async(token, tranName);
        /// <summary>
        /// Loads a full receipt by its guid from the context's repository.
        /// </summary>
        public static Task<ResidBusiness> GetAsync(
                                string contextGuid,
                                Guid guid,
                                CancellationToken token = default,
                                string tranName = "") =>
                                ClsCache.GetCache(contextGuid)
                                        .CacheRepository.ResidRepository
                                        .GetAsync(guid, token: token, tranName: tranName);
        /// <summary>
        /// Saves the receipt and its reception as one unit of work and returns the collected
        /// results and errors. An empty tranName starts a private transaction that is settled in
        /// finally; a non-empty one joins the caller's transaction and leaves settling to the
        /// caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(IMessageSender messageSender = null,
            CancellationToken token = default,
            EnSystem system = EnSystem.Shop,
            bool awaitOnSemaphore = true,
            short tryCount = 10,
            string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // Waits on the shared static semaphore, the label and the 60000 value being passed
                // along to GaurdAsync; the guard is disposed when the try block ends, releasing
                // the lock.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "ResiedBusiness/SaveAsync", 60000, token);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache
                        .GetCache(this.ContextGuid).AccDatabaseManager
                        .BeginTransactionAsync(tranName));
                // Set even when joining an outer transaction, but finally only acts on it together
                // with autoTran.
                transactionHasBeenCreated = true;
                // Rejects a receipt number already used by another record before anything is
                // written.
                ret.AddReturnedValue(await CheckValidationAsync(token, tranName));
                if (ret.HasError)
                    return ret;
                // Receptions are handled only outside the Cashier system; Cashier saves go
                // straight to the status and record steps.
                if (system != EnSystem.Cashier)
                {
                    if (this._reception is null && (this.ReceptionGuid ?? Guid.Empty) != Guid.Empty)
                        this._reception = await ReceptionBusiness.GetAsync(
                            ContextGuid,
                            this.ReceptionGuid.Value,
                            system,
                            fromDatabase: true,
                            token: token,
                            tranName: tranName);
                    // A reception with a positive sum is kept and saved; a missing or zero sum
                    // means no pre-payment, so any linked reception is dropped.
                    decimal sum = this._reception?.Sum ?? decimal.Zero;
                    if (sum <= decimal.Zero)
                    {
                        ReceptionBusiness receptionOnDb = null;
                        if ((this.ReceptionGuid ?? Guid.Empty) != Guid.Empty)
                            receptionOnDb = await ReceptionBusiness.GetAsync(
                                ContextGuid,
                                this.ReceptionGuid ?? Guid.Empty,
                                system,
                                fromDatabase: true,
                                token: token,
                                tranName: tranName);

                        // The link is cleared before the record is saved, so the stored receipt no
                        // longer points at the reception removed next.
                        this.ReceptionGuid = null;
                        this._reception = null;

                        if (receptionOnDb is not null)
                        {
                            // The record is saved here before the reception is removed, and saved
                            // again at the end. For example, with a zero sum and reception G still
                            // stored, ReceptionGuid becomes null, the receipt is saved, G is
                            // removed, then the receipt is saved once more.
                            ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid)
                                .CacheRepository.ResidRepository.SaveAsync(this, tryCount, token, tranName));
                            if (ret.HasError)
                                return ret;
                            ret.AddReturnedValue(await receptionOnDb.RemoveAsync(
                                system: system,
                                tryCount: tryCount,
                                token: token,
                                tranName: tranName));
                        }
                    }
                    else
                    {
                        // The reception's own number is reset to zero before its save.
                        _reception.SetId2(0, token);
                        ret.AddReturnedValue(
                            await _reception.SaveAsync(
                                system: system,
                                sendToServer: true,
                                timeout: 60 * 1000,
                                tryCount: tryCount,
                                tranName: tranName,
                                token: token,
                                messageSender: null));
                    }

                }
                // Stops before the record is saved if the reception save or removal reported an
                // error.
                if (ret.HasError)
                    return ret;
                // The status id is applied just before the record is written so the stored row
                // carries it.
                await SanadStatusReportBusiness.ApplySanadStatusIdAsync(ContextGuid, this, system, token, tranName);
                ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid)
                        .CacheRepository.ResidRepository.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Settles the private transaction using ret.HasError, so any error collected above
                // leads TransactionDestiny to a failed outcome.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(
                        ContextGuid, tranName, ret.HasError, true));
                // The SMS goes out only after the transaction has been settled, and only if
                // nothing failed, so customers are never told about a change that was rolled back.
                // Any exception in SendMessageAsync is logged there and does not change the result.
                if (!ret.HasError && messageSender is not null)
                {
                    await SendMessageAsync(messageSender);
                }
            }
            return ret;
        }
        /// <summary>
        /// Sends the status SMS for this receipt when the status has SMS enabled, the pattern fills
        /// to non-empty text, its send mode is not Disable and the local setting allows it. The
        /// send runs on Task.Run without being awaited, so its failures are not caught here and
        /// SaveAsync does not wait for it.
        /// </summary>
        private async Task SendMessageAsync(IMessageSender messageSender)
        {
            try
            {
                // Without a status or an account there is neither a pattern nor a recipient.
                if (StatusId <= 0 || (TafsilGuid ?? Guid.Empty) == Guid.Empty)
                    return;
                var status = await SanadStatusReportBusiness.GetAsync(ContextGuid, StatusId);
                if (!(status?.MetaData?.SmsManager?.IsSendSms ?? false))
                    return;
                var settings = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid);
                var message = status.MetaData.SmsManager.MessagePattern;
                message = await FillSsmsParametersAsync(message, status.Name);
                if (string.IsNullOrEmpty(message) || status.MetaData.SmsManager.SendStatus == PayamakSendStatus.Disable || !settings.Payamak.RunAfterInitializeProgram)
                    return;
                var targets = await TafsilNumberBusiness.GetAsync(ContextGuid, TafsilGuid.Value);
                // All numbers stored for the account are joined into one comma-separated recipient
                // string.
                var mobiles = string.Join(",",
                    targets?.Select(p => p.NumberForDisplay()));
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                Task.Run(() => messageSender.SendSmsAsync(status.MetaData.SmsManager.SendStatus,
                    settings.Payamak.Account_ID,
                    message, mobiles));
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Replaces each of six bracketed tokens, when present, by the account name, ID2, the
        /// status name, and the company title, telephone and mobile from local settings. Errors are
        /// rethrown and then caught by SendMessageAsync.
        /// </summary>
        private async Task<string> FillSsmsParametersAsync(string message, string statusName)
        {
            try
            {
                var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                if (message.Contains("[نام مشتری]"))
                    message = message.Replace("[نام مشتری]", Tafsil?.Name ?? "");
                if (message.Contains("[شماره رسید]"))
                    message = message.Replace("[شماره رسید]", ID2.ToString());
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
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        /// <summary>
        /// Removes a receipt by guid through the repository, in its own transaction when tranName
        /// is empty. It does not take the shared save semaphore and does not touch the linked
        /// reception or order.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid,
                    Guid guid,
                    short tryCount = 10,
                    CancellationToken token = default,
                    string tranName = "")
        {

            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache
                        .GetCache(contextGuid).AccDatabaseManager
                        .BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                                                   .CacheRepository.ResidRepository
                                                   .RemoveAsync(guid, tryCount, token, tranName));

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
        /// Returns every receipt stored under the given receipt number, for example to look for
        /// duplicates.
        /// </summary>
        public static Task<List<ResidBusiness>> GetResidsById2Async(string contextGuid, long Id2, string tranName = "") =>
                                ClsCache.GetCache(contextGuid)
                                        .CacheRepository.ResidRepository
                                        .GetResidsById2Async(Id2, tranName);
        /// <summary>
        /// Loads a single receipt by its receipt number; CheckValidationAsync uses this overload.
        /// </summary>
        public static Task<ResidBusiness> GetAsync(string contextGuid, long Id2, CancellationToken token = default, string tranName = "") =>
                                ClsCache.GetCache(contextGuid)
                                        .CacheRepository.ResidRepository
                                        .GetAsync(Id2, token: token, tranName: tranName);
        /// <summary>
        /// Loads compact rows matching the filter and then hides the ones the current user may not
        /// view.
        /// </summary>
        public static async Task<List<ResidCompactBusiness>> GetAllAsync(string contextGuid, ResidFilter filter, CancellationToken token, string tranName = "")
        {
            try
            {
                IEnumerable<ResidCompactBusiness> items = await ClsCache.GetCache(contextGuid)
                                    .CacheRepository.ResidRepository
                                    .GetAllCompactAsync(filter, token, tranName);
                return await ApplyAccessAsync(contextGuid: contextGuid, items, token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// Removes rows whose StatusId is marked not shown in the user's status access; rows with
        /// StatusId zero or less always stay. For example, with status 3 set to hide, rows of
        /// status 3 are dropped and rows of status 0 are kept. A null item list gives null.
        /// </summary>
        private static async Task<List<ResidCompactBusiness>> ApplyAccessAsync(string contextGuid, IEnumerable<ResidCompactBusiness> items, CancellationToken token = default)
        {
            try
            {
                var user = await (await CashierBusiness.GetCurrentCashierAsync(contextGuid, token)).GetUserAsync(token);
                var access = user.UserAccess.Resid.SanadStatusAccess;
                var illegalStatus = access?.Where(q => !q.Show).Select(q => q.StatusId);
                if (items?.Any() == true)
                {
                    if (illegalStatus?.Any() == true)
                        items = items.Where(q => !illegalStatus.Contains(q.StatusId) || q.StatusId <= 0);
                }
                return items?.ToList();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// Saves the receipts one after another without an SMS sender and without a transaction
        /// name, so each save runs its own transaction. Errors are collected and the loop goes on;
        /// cancellation stops it before the next item.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ResidBusiness> list, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (list is not null && list.Any())
                {
                    foreach (var item in list)
                    {
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        ret.AddReturnedValue(await item.SaveAsync(null, token));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        /// <summary>
        /// Looks up the receipt linked to the given reception guid.
        /// </summary>
        public static Task<ResidBusiness> GetByReceptionGuidAsync(
                    string contextGuid,
                    Guid guid,
                    CancellationToken token = default,
                    string tranName = "") =>
                    ClsCache.GetCache(contextGuid).CacheRepository.ResidRepository
                      .GetByReceptionGuidAsync(guid, token: token, tranName: tranName);
        /// <summary>
        /// Looks up the receipt linked to the given order guid.
        /// </summary>
        public static Task<ResidBusiness> GetByOrderGuidAsync(
                                string contextGuid,
                                Guid guid,
                                CancellationToken token = default,
                                string tranName = "") =>
                                ClsCache.GetCache(contextGuid).CacheRepository.ResidRepository
                                    .GetByOrderGuidAsync(guid, token: token, tranName: tranName);
        /// <summary>
        /// Adds an error when another record with a different guid already holds this ID2; the
        /// record's own earlier version matches its guid and passes.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var resid = await GetAsync(ContextGuid, ID2, token, tranName);
                if (resid is not null && resid.Guid != Guid)
                    res.AddError($"شماره رسید {ID2} تکراری می باشد", "");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return res;
        }
        /// <summary>
        /// Returns the repository's list of suggestion strings for receipts.
        /// </summary>
        public static Task<List<string>> GetSuggestionListAsync(
                        string contextGuid,
                        CancellationToken token = default,
                        string tranName = "") =>
                        ClsCache.GetCache(contextGuid).CacheRepository.ResidRepository
                                        .GetSuggestionListAsync(token, tranName);
        #endregion
    }
}
