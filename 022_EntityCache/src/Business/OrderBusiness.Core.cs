/*
 * Core state and behavior of a sales or purchase document: header fields, numbering, the detail
 * rows, the totals, stock and account changes, and the connected accounting voucher. Most reads
 * and saves go through the repository at ClsCache.GetCache(ContextGuid).CacheRepository.IOrder, so
 * ContextGuid must be set (both constructors set it) before any of them run. Related objects are
 * fetched once and kept in fields: the stored old version, the installment group, the old
 * production sheet and the connected voucher. Later calls return the kept copy instead of reading
 * again. Rows enter through AddDet, which links each row back to this document and subscribes to
 * its events, so a row's sum change flows into RaiseOnSumChangedAsync and from there to the
 * document's sum-changed event. The change computations rely on GetOldItemAsync, which gives null
 * for a new document, so only the current rows count then.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.BusinessLayer.Models;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Utilities;

namespace EntityCache.Business
{
    /// <summary>
    /// The header fields, totals, detail list and connected voucher of a sales/purchase document:
    /// the members the other pieces of OrderBusiness and its callers read, over the fields
    /// declared in OrderBusiness.cs.
    /// </summary>
    public partial class OrderBusiness : ISanadBusiness
    {
        #region ========== سازنده

        /// <summary>
        /// Every instance starts as a new, unsaved document with a fresh random Guid and all three
        /// dates at the current time. The other constructor and GenerateNewWithDefaultsAsync begin
        /// here and then overwrite some of these values.
        /// </summary>
        public OrderBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            _guid = Guid.NewGuid();
            ChangeStatus = EntityChangeSt.New;
            // Each field calls DateTime.Now on its own, so the three timestamps may differ by a
            // few ticks.
            _dateM = DateTime.Now;
            DateSabt = DateTime.Now;
            Modified = DateTime.Now;
        }

        /// <summary>
        /// سفارش انبار (امانی بازاریاب/فروشنده) ساخته از گردش یک حساب: طرف حساب، معین، شماره، تاریخ و
        /// شرح از گردش برداشته می شود؛ ردیف ها را GetDepotOrder از ردیف های گردش می افزاید
        /// </summary>
        public OrderBusiness(GardeshHesabBusiness host, CancellationToken token = default, string tranName = "")
            : this(host.ContextGuid)
        {
            // When the account entry has no AsGuid, another fresh Guid replaces the one the
            // chained constructor already made, so the document is still never left with an empty
            // Guid.
            _guid = host.AsGuid ?? Guid.NewGuid();
            // The backing field is written directly, so no tafsil-change event fires while
            // building from an account entry. A missing party becomes Guid.Empty.
            _tafsilGuid = host.TafsilGuid ?? Guid.Empty;
            MoeinGuid = host.MoeinGuid;
            _Id2 = host.Id2;
            SanadNo = host.SanadNO;
            // A default (unset) entry date falls back to now rather than to DateTime.MinValue.
            _dateM = host.Date == default ? DateTime.Now : host.Date;
            Description = host.Description;
        }
        #endregion

        #region ========== فیلدها

        /// <summary>
        /// Each SemaphoreSlim(1, 1) lets one holder in at a time and works as an async lock. This
        /// one is internal, so other types in the assembly can take it while they change the detail
        /// list.
        /// </summary>
        internal readonly SemaphoreSlim _modifiedDetListSemaphore = new SemaphoreSlim(1, 1);
        private readonly SemaphoreSlim _setTolidSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static, so one lock is shared by every instance in the process, whatever the context,
        /// rather than one per document.
        /// </summary>
        private static readonly SemaphoreSlim _setTaxResultSemaphore = new SemaphoreSlim(1, 1);
        private readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        private string _sendToServerStatus = "";
        private DateTime _dateM;
        /// <summary>
        /// Stays null until SetLinkedFilesAsync runs. The getter turns null into an empty list.
        /// </summary>
        private List<Guid> _linkedFiles;

        #endregion

        #region ========== سربرگ

        public override Guid Guid { get => _guid; set => _guid = value; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Defaults to true. GetId2Async passes it to NextId2Async along with FactorType when it
        /// takes a new number.
        /// </summary>
        public bool Status { get; set; } = true;
        public override EntityChangeSt ChangeStatus { get; set; }

        public Document FactorType
        {
            get => _factorType;
            set => _factorType = value;
        }

        /// <summary>نوع سند برای IOrderV5؛ همان FactorType است</summary>
        public Document Type { get => FactorType; set => FactorType = value; }

        public EnPriceType PriceType { get; set; }
        public Guid? PriceTypeGuid { get; set; }
        public SanadSt SanadSt { get; set; }
        public string Description { get => _description; set => _description = value; }
        public string BarnameNo { get => _barnameNo; set => _barnameNo = value; }
        public string BazaryabFullName { get => _bazaryabFullName; set => _bazaryabFullName = value; }
        public string CpuSerial { get => _cpuSerial; set => _cpuSerial = value; }
        public string HddSerial { get => _hddSerial; set => _hddSerial = value; }
        public string Ip { get => _ip; set => _ip = value; }
        public string LkSerial { get => _lkSerial; set => _lkSerial = value; }
        public string HostRefrenced { get => _hostRefrenced; set => _hostRefrenced = value; }
        public string AndroidIme { get; set; }
        public long AndroidImeLong { get; set; }
        public DateTime DateSabt { get; set; }
        public short DailyFactorNo { get; set; }
        public short PrintCount { get; set; }
        public DateTime? PrintDate { get; set; }
        public int TasvieDay { get; set; }
        public DateTime? TasvieDate { get; set; }
        public DateTime? TasvieDateMoaser { get; set; }
        public DateTime? TransferDate { get; set; }
        public int ReceptionId { get; set; }
        public string SellerFactorNo { get; set; }
        public PaymentMethod PaymentMethod { get; set; }
        public OrderMetaData MetaData { get; set; }
        /// <summary>
        /// Starts as an empty WooOrder, so readers get an object rather than null unless someone
        /// sets null.
        /// </summary>
        public WooOrder WooOrder { get; set; } = new WooOrder();
        public bool KardexAffective { get; set; } = true;
        public bool SanadAffective { get; set; } = true;

        public string CustName { get; set; }
        public string CustFamily { get; set; }
        public string CustMobile { get; set; }
        public string CustAddress { get; set; }
        public string CustZipCode { get; set; }
        public string CustTell { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get => _deliveryMessage; set => _deliveryMessage = value; }
        public string DeliveryShortMessage { get => _deliveryShortMessage; set => _deliveryShortMessage = value; }

        public Guid UserAccGuid { get => userAccGuid; set => userAccGuid = value; }
        /// <summary>
        /// Read-only alias of UserAccGuid. Both name the same stored value.
        /// </summary>
        public Guid CashierGuid => UserAccGuid;

        public Guid MoeinGuid { get; set; }
        /// <summary>
        /// Looked up through MoeinBusiness.Get on every read. Nothing is kept on the document.
        /// </summary>
        public MoeinBusiness Moein => MoeinBusiness.Get(ContextGuid, MoeinGuid);
        /// <summary>معین خدمات فاکتور؛ اگر جدا تعیین نشده همان معین کالا است</summary>
        public Guid? ServiceMoeinGuid { get => _serviceMoeinGuid ?? ProductMoeinGuid; set => _serviceMoeinGuid = value; }
        /// <summary>
        /// Null means no separate service account. ServiceMoeinGuid then reads ProductMoeinGuid,
        /// and setting it back to null restores that fallback.
        /// </summary>
        private Guid? _serviceMoeinGuid;
        /// <summary>
        /// The plain setter writes the field without raising the party-change event. Use
        /// SetTafsilGuid when listeners must be told.
        /// </summary>
        public Guid TafsilGuid { get => _tafsilGuid; set => _tafsilGuid = value; }
        public Guid GetTafsilGuid() => _tafsilGuid;

        /// <summary>
        /// طرف حساب فاکتور را عوض می کند و شنوندگان تغییر طرف حساب را خبر می کند
        /// </summary>
        public Task SetTafsilGuid(Guid value, EnSystem system, CancellationToken token = default, string tranName = "")
            => SetTafsilGuid(value, system, true, token, tranName);
        /// <param name="raiseEvent">false: set the party without raising OnChangedTafsilGuid (loading a stored invoice, clearing it)</param>
        public Task SetTafsilGuid(Guid value, EnSystem system, bool raiseEvent, CancellationToken token = default, string tranName = "")
        {
            // The comparison is made before the write, so the event fires only for a real change.
            // Setting the same party again, or setting from ClientHub, or setting with raiseEvent
            // false or with no handler, just stores the value and returns a completed task.
            var changed = _tafsilGuid != value;
            _tafsilGuid = value;
            if (changed && raiseEvent && system != EnSystem.ClientHub && eventManager?.OnChangedTafsilGuid != null)
                return eventManager.OnChangedTafsilGuid.RaiseEvent(this, EventArgs.Empty, token);
            return Task.CompletedTask;
        }

        public Guid? ReceptionGuid { get => _receptionGuid; set => _receptionGuid = value; }
        public Guid? PardakhtGuid { get => _pardakhtGuid; set => _pardakhtGuid = value; }
        public Guid? AghsatGuid { get => _aghsatGuid; set => _aghsatGuid = value; }

        public Guid? B1TafsilGuid { get => _b1TafsilGuid; set => _b1TafsilGuid = value; }
        public Guid? B2TafsilGuid { get => _b2TafsilGuid; set => _b2TafsilGuid = value; }
        public Guid? B3TafsilGuid { get => _b3TafsilGuid; set => _b3TafsilGuid = value; }
        public Guid? B4TafsilGuid { get => _b4TafsilGuid; set => _b4TafsilGuid = value; }
        public Guid? B1MoeinGuid { get => _b1MoeinGuid; set => _b1MoeinGuid = value; }
        public Guid? B2MoeinGuid { get => _b2MoeinGuid; set => _b2MoeinGuid = value; }
        public Guid? B3MoeinGuid { get => _b3MoeinGuid; set => _b3MoeinGuid = value; }
        public Guid? B4MoeinGuid { get => _b4MoeinGuid; set => _b4MoeinGuid = value; }

        /// <summary>
        /// These setters store the value and complete at once. Unlike SetTafsilGuid they raise no
        /// event, whatever the system.
        /// </summary>
        public Task SetB1TafsilGuidAsync(Guid? value, EnSystem system) { _b1TafsilGuid = value; return Task.CompletedTask; }
        public Task SetB2TafsilGuidAsync(Guid? value, EnSystem system) { _b2TafsilGuid = value; return Task.CompletedTask; }
        public Task SetB3TafsilGuidAsync(Guid? value, EnSystem system) { _b3TafsilGuid = value; return Task.CompletedTask; }
        public Task SetB4TafsilGuidAsync(Guid? value, EnSystem system) { _b4TafsilGuid = value; return Task.CompletedTask; }

        public Guid? AvarezTafsilGuid { get => _avarezTafsilGuid; set => _avarezTafsilGuid = value; }
        public Guid? AvarezMoeinGuid { get => _avarezMoeinGuid; set => _avarezMoeinGuid = value; }
        public Guid? TaxTafsilGuid { get => _taxTafsilGuid; set => _taxTafsilGuid = value; }
        public Guid? TaxMoeinGuid { get => _taxMoeinGuid; set => _taxMoeinGuid = value; }
        public Guid? FareTafsilGuid { get => _fareTafsilGuid; set => _fareTafsilGuid = value; }
        public Guid? FareMoeinGuid { get => _fareMoeinGuid; set => _fareMoeinGuid = value; }

        public Guid? HazineTafsilGuid1 { get => _hazineTafsilGuid1; set => _hazineTafsilGuid1 = value; }
        public Guid? HazineTafsilGuid2 { get => _hazineTafsilGuid2; set => _hazineTafsilGuid2 = value; }
        public Guid? HazineTafsilGuid3 { get => _hazineTafsilGuid3; set => _hazineTafsilGuid3 = value; }
        public Guid? HazineTafsilGuid4 { get => _hazineTafsilGuid4; set => _hazineTafsilGuid4 = value; }
        public Guid? HazineTafsilGuid5 { get => _hazineTafsilGuid5; set => _hazineTafsilGuid5 = value; }
        public Guid? HazineMoeinGuid1 { get => _hazineMoeinGuid1; set => _hazineMoeinGuid1 = value; }
        public Guid? HazineMoeinGuid2 { get => _hazineMoeinGuid2; set => _hazineMoeinGuid2 = value; }
        public Guid? HazineMoeinGuid3 { get => _hazineMoeinGuid3; set => _hazineMoeinGuid3 = value; }
        public Guid? HazineMoeinGuid4 { get => _hazineMoeinGuid4; set => _hazineMoeinGuid4 = value; }
        public Guid? HazineMoeinGuid5 { get => _hazineMoeinGuid5; set => _hazineMoeinGuid5 = value; }

        #endregion

        #region ========== شماره، تاریخ، موقت

        /// <summary>
        /// Forwards to the token-first overload. The system argument plays no part in the result.
        /// </summary>
        public Task<int> GetId2Async(EnSystem system, string tranName = "", CancellationToken token = default)
            => GetId2Async(token, tranName);

        /// <summary>
        /// شماره فاکتور؛ برای فاکتور تازه ای که هنوز شماره ندارد شماره بعدی همان نوع سند گرفته می شود
        /// </summary>
        public async Task<int> GetId2Async(CancellationToken token, string tranName = "")
        {
            // A number is taken only once, for a new document that has none yet. The result is
            // stored in _Id2, so later calls return it without taking another. A saved document
            // whose _Id2 is 0 keeps returning 0.
            if (_Id2 == 0 && ChangeStatus == EntityChangeSt.New)
                _Id2 = await ClsCache.GetCache(ContextGuid).CacheRepository.IOrder
                    .NextId2Async(FactorType, Status, token, tranName);
            return _Id2;
        }

        /// <summary>
        /// Sets the number without checks. A nonzero value set before GetId2Async stops that method
        /// from taking a new number. The token overload behaves the same.
        /// </summary>
        public void SetId2(int value) => _Id2 = value;
        public void SetId2(int value, CancellationToken token) => _Id2 = value;

        /// <summary>
        /// Returns the stored SanadNo with no lookup.
        /// </summary>
        public override Task<int> GetSanadNumberAsync(CancellationToken token, string tranName = "")
            => Task.FromResult(SanadNo);

        public override DateTime GetDate() => _dateM;

        /// <summary>
        /// Stores the date directly. No event is raised and the system argument is not used.
        /// </summary>
        public Task SetDateAsync(DateTime value, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            _dateM = value;
            return Task.CompletedTask;
        }

        public bool IsTemp => _isTemp;
        public override bool GetIsTemp() => _isTemp;

        public Task SetIsTempAsync(EnSystem system, bool value, CancellationToken token = default, string tranName = "")
        {
            _isTemp = value;
            return Task.CompletedTask;
        }

        public decimal AfterAccount { get => _afterAccount; set => _afterAccount = value; }
        /// <summary>
        /// The backing field is nullable, so the property reads 0 until a value is set. The async
        /// getter below uses the same fallback.
        /// </summary>
        public decimal BeforeAccount { get => _beforeAccount ?? decimal.Zero; set => _beforeAccount = value; }
        public void SetAfterAccount(decimal value) => _afterAccount = value;
        public void SetBeforeAccount(decimal value) => _beforeAccount = value;
        public Task<decimal> GetAfterAccountAsync(EnSystem system, CancellationToken token = default, string tranName = "")
            => Task.FromResult(_afterAccount);
        public Task<decimal> GetBeforeAccountAsync(EnSystem system, CancellationToken token = default, string tranName = "")
            => Task.FromResult(_beforeAccount ?? decimal.Zero);

        /// <summary>
        /// When nothing is set, a new empty list is made on each call. Adding to that list stores
        /// nothing on the document.
        /// </summary>
        public Task<List<Guid>> GetLinkedFilesAsync(EnSystem system, CancellationToken token = default)
            => Task.FromResult(_linkedFiles ?? new List<Guid>());

        public Task SetLinkedFilesAsync(List<Guid> value, EnSystem system, CancellationToken token = default)
        {
            // ToList makes a copy, so later changes to the caller's list do not reach the
            // document. A null value stays null and reads back as an empty list.
            _linkedFiles = value?.ToList();
            return Task.CompletedTask;
        }

        /// <summary>
        /// نسخه ذخیره شده همین فاکتور (پیش از ویرایش)؛ برای فاکتور تازه null است
        /// </summary>
        public override async Task<BaseSanadBusiness<OrderBusiness>> GetOldItemAsync(EnSystem system, CancellationToken token, string tranName = "")
        {
            // A new document has no stored version. Callers such as the change computations then
            // see only the current rows.
            if (ChangeStatus == EntityChangeSt.New)
                return null;
            // Loaded from the database on the first call and kept afterwards, so later saves by
            // others are not seen. A null result is not kept, so the next call tries the database
            // again.
            if (_oldOrder == null)
                _oldOrder = await ClsCache.GetCache(ContextGuid).CacheRepository.IOrder.GetFromDbAsync(Guid, FactorType, token, tranName);
            return _oldOrder;
        }

        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.IOrder;

        /// <summary>
        /// Uses the _Id2 field rather than GetId2Async, so before a number is taken the title shows
        /// 0, e.g. "(0)".
        /// </summary>
        public string AutoTitle(ENAction act)
            => $"{act.GetDisplay()} {FactorType.GetDisplay()} ({_Id2})";

        #endregion

        #region ========== خواندن، لاگ، خزانه

        /// <summary>فاکتور با کد guid؛ نوع سند برای یافتن جدول درست به مخزن داده می شود</summary>
        public static Task<OrderBusiness> GetAsync(string contextGuid, Guid guid, Document factorType = Document.NullFactor,
            bool awaitOnSemaphore = true, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetAsync(guid, factorType, token, tranName);

        /// <summary>فاکتوری که دریافت receptionGuid از آن است؛ اگر نباشد null</summary>
        public static Task<OrderBusiness> GetAsyncByReceptionGuid(string contextGuid, Guid receptionGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetAsyncByReceptionGuidAsync(receptionGuid, token, tranName);

        /// <summary>فاکتوری که پرداخت pardakhtGuid از آن است؛ اگر نباشد null</summary>
        public static Task<OrderBusiness> GetAsyncByPardakhtGuid(string contextGuid, Guid pardakhtGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetAsyncByPardakhtGuidAsync(pardakhtGuid, token, tranName);

        /// <summary>
        /// فاکتور تازه ای از نوع factorType می سازد: طرف حساب، شرح و کد داده شده روی آن می نشیند و
        /// تاریخ، تاریخ ثبت و (با setCurrentCashier) کاربر جاری پر می شود
        /// </summary>
        public static async Task<OrderBusiness> GenerateNewWithDefaultsAsync(string contextGuid, EnSystem system = default,
            Document factorType = Document.Sell, ENSource source = default, Guid? tafsilGuid = null, string description = "",
            Guid? guid = null, bool status = true, bool setCurrentCashier = true, string tranName = "", CancellationToken token = default)
        {
            // The initializer runs after the constructor, so these values replace its defaults. A
            // null description becomes an empty string.
            var ret = new OrderBusiness(contextGuid)
            {
                FactorType = factorType,
                Source = source,
                Status = status,
                Description = description ?? "",
            };
            // A null or empty guid keeps the random Guid from the constructor.
            if ((guid ?? Guid.Empty) != Guid.Empty)
                ret.Guid = guid.Value;
            // Goes through SetTafsilGuid with events on, so the usual change-event rules apply,
            // not the plain setter.
            if ((tafsilGuid ?? Guid.Empty) != Guid.Empty)
                await ret.SetTafsilGuid(tafsilGuid.Value, system, token, tranName);
            // Only the current cashier's Guid is stored here. The cashier object is not loaded.
            if (setCurrentCashier)
                ret.UserAccGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
            // The document date is set last, to the moment of creation.
            await ret.SetDateAsync(DateTime.Now, system, token, tranName);
            return ret;
        }

        /// <summary>
        /// The active sales, sales-return and purchase invoices booked on a moein of an off-balance
        /// (entezami) kol: data check 50.
        /// </summary>
        public static async Task<List<OrderReportBusiness>> GetAllMoghayerat50Async(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            // A null kol list is treated as empty. Only kols in the two off-balance groups are
            // kept, and inactive kols are included because status is null.
            var kolGuidList = (await KolBusiness.GetAllAsync(contextGuid, token: token, status: null, tranName: tranName) ?? Enumerable.Empty<KolBusiness>())
                .Where(k => k.GroupGuid == PacketParser.DefaultsCoding.ParentDefaults.HesabGroupGuids.HesabEntezami
                            || k.GroupGuid == PacketParser.DefaultsCoding.ParentDefaults.HesabGroupGuids.TarafHesabEntezami)
                .Select(k => k.Guid).ToList();
            // A null repository result becomes an empty list, so callers can enumerate without a
            // null check.
            return await ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetAllMoghayerat50Async(kolGuidList, token, tranName)
                   ?? new List<OrderReportBusiness>();
        }

        public static Task<OrderReportBusiness> GetReportAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetReportAsync(guid, token, tranName);

        /// <summary>فهرست فاکتورهای filter، تنها آنچه صندوقدار جاری اجازه دیدنش را دارد</summary>
        public static async Task<IEnumerable<OrderReportBusiness>> GetAllAsync(string contextGuid, EnSystem system, OrderFilter filter,
            CancellationToken token = default, string tranName = "")
            => await ApplyAccessAsync(contextGuid, system,
                await ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetAllAsync(filter, token, tranName), token);

        public static Task<IEnumerable<OrderDetailSerialModel>> GetAllDetailSerialAsync(string contextGuid, string serial,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetAllDetailSerialAsync(serial, token, tranName);

        /// <summary>وضعیت (StatusId) فاکتور orderGuid را عوض می کند و فاکتور را ذخیره می کند</summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeStatusIdAsync(string contextGuid, Guid orderGuid, short statusId,
            CancellationToken token = default, string tranName = "")
        {
            // NullFactor leaves the document type open, so the lookup is by Guid alone.
            var order = await GetAsync(contextGuid, orderGuid, Document.NullFactor, true, token, tranName);
            // No save is tried when the document is missing. The error is returned in the result
            // instead of being thrown.
            if (order == null)
                return new ReturnedSaveFuncInfo().AddError("فاکتور یافت نشد");
            // Only StatusId is changed before the whole document is saved again through the
            // repository.
            order.StatusId = statusId;
            return await ClsCache.GetCache(contextGuid).CacheRepository.IOrder.SaveAsync(order, 10, token, tranName);
        }

        /// <summary>برگه تولید کالاهایی که این فاکتور می سازد (اگر دارد)</summary>
        public Accounting.Tolid.TolidBusiness Tolid => _tolid;

        /// <summary>فاکتور باز (رزرو) که با ذخیره این فاکتور به روز می شود</summary>
        public OrderDepot.OpenInvoices.OpenInvoiceBusiness OpenInvoice { get; set; }

        /// <summary>گروه اقساط فاکتور (AghsatGuid)، یک بار خوانده و نگه داشته می شود</summary>
        public async Task<Accounting.Aghsat.AghsatM_GroupBusiness> GetInstallmentAsync(CancellationToken token = default, string tranName = "")
        {
            // Read only when AghsatGuid is set, and kept afterwards. A null lookup result is not
            // kept, so the next call reads again.
            if (_installment == null && (AghsatGuid ?? Guid.Empty) != Guid.Empty)
                _installment = await Accounting.Aghsat.AghsatM_GroupBusiness.GetAsync(ContextGuid, AghsatGuid.Value, token, tranName);
            return _installment;
        }

        /// <summary>
        /// اسناد مرتبط خوانده شده را زیر رابطه این فاکتور می گذارد (با isClear رابطه های پیشین پاک می شوند)
        /// </summary>
        public async Task AddListToLinkedSanadsAsync(IEnumerable<TableRelationShipBusiness> list, bool isClear)
        {
            // Created on first use, stamped with this document's Guid and type at that moment. A
            // later change of Guid does not reach an existing relation object.
            _linkedSanad ??= new TableRelationShipBusiness(ContextGuid) { SanadGuid = Guid, SanadType = FactorType };
            // Clearing happens even when the new list is null or empty, so isClear with no items
            // simply removes all previous relations.
            if (isClear)
                _linkedSanad.ClearDets();
            // Null entries are dropped before adding, and nothing is added when none remain.
            var items = list?.Where(q => q != null).ToList();
            if (items?.Count > 0)
                await _linkedSanad.AddChildListAsync(items);
        }

        #region ========== تولید

        /// <summary>برگه تولید ذخیره شده این فاکتور (با همان Guid فاکتور)، یک بار خوانده و نگه داشته می شود</summary>
        public async Task<Accounting.Tolid.TolidBusiness> GetOldTolidAsync(CancellationToken token = default, string tranName = "")
            => _oldTolid ??= await Accounting.Tolid.TolidBusiness.GetAsync(ContextGuid, Guid, token, tranName);

        /// <summary>برگه تولید amount واحد با فرمول formula، با تاریخ و شرح این فاکتور</summary>
        public Task<Accounting.Tolid.TolidBusiness> GenerateTolidAsync(EnSystem system, Accounting.Tolid.TolidFormulaBusiness formula,
            decimal amount, CancellationToken token = default, string tranName = "")
            => Accounting.Tolid.TolidBusiness.GenerateToliBusiness(ContextGuid, system, formula, amount, false, token, tranName,
                Guid.NewGuid(), Description, GetDate());

        /// <summary>
        /// برگه تولید value را به تولید این فاکتور می افزاید: اگر فاکتور هنوز برگه تولید ندارد همان برگه
        /// (با Guid فاکتور) برگه تولید فاکتور می شود؛ وگرنه ردیف های پیشین فرمول formula برداشته و
        /// ردیف های value جای آنها گذاشته می شوند
        /// </summary>
        public async Task SetTolidAsync(Accounting.Tolid.TolidBusiness value, Guid? productGuid = null, EnSystem system = default,
            Accounting.Tolid.TolidFormulaBusiness formula = null, CancellationToken token = default, string tranName = "")
        {
            // A null sheet is ignored and the current production sheet stays as it is.
            if (value == null) return;
            // The first sheet is adopted as is. It takes this document's Guid and date, so the
            // sheet and the document share one Guid.
            if (_tolid == null)
            {
                value.Guid = Guid;
                value.DateM = GetDate();
                _tolid = value;
                return;
            }
            // Rows of the given formula are removed first, so adding the same formula again
            // replaces its rows instead of doubling them. The value sheet itself is not kept; only
            // its export, material and cost rows are copied in.
            await _tolid.ClearListDetByFormulaAsync(formula, system, token, tranName);
            await _tolid.AddExportListAsync(system, (await value.GetExportListAsync(system, tranName, token)).ListKala, false, tranName, token);
            await _tolid.AddMavadListAsync(system, (await value.GetMavadListAsync(system, tranName, token)).ListKala, false, tranName, token);
            await _tolid.AddHazineListAsync(value.HazineList, system, token);
        }

        #endregion

        /// <summary>تاریخ معسر (DateMoaser) فاکتور guid را در مخزن به روز می کند</summary>
        public static Task<ReturnedSaveFuncInfo> UpdateDateMoaserAsync(string contextGuid, Guid? guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IOrder.UpdateDateMoaserAsync(guid, token, tranName);

        /// <summary>گزارش سامانه جامع تجارت (TTMS) فاکتورهای orderGuidList</summary>
        public static Task<IEnumerable<OrderTtmsReport>> GetOrderTtmsReportAsync(string contextGuid, List<Guid> orderGuidList,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IOrder.GetOrderTtmsReportAsync(orderGuidList, token, tranName);

        /// <summary>نوع لاگ صندوقدار برای نوع این فاکتور</summary>
        public EnLog GetLogType()
        {
            // Types not listed, including all others, map to EnLog.None.
            switch (FactorType)
            {
                case Document.Sell: return EnLog.OrderSell;
                case Document.Buy: return EnLog.OrderBuy;
                case Document.BackSell: return EnLog.OrderBackSell;
                case Document.BackBuy: return EnLog.OrderBackBuy;
                case Document.PishFactor: return EnLog.PishFactor;
                case Document.Zayeat: return EnLog.Zayeat;
                case Document.AmaniVorod: return EnLog.AmaniVorod;
                case Document.AmaniKhoroj: return EnLog.AmaniKhoroj;
                case Document.Tolid: return EnLog.Tolid;
                case Document.EnteghalBeyneAnbar: return EnLog.EnteghalBeyneAnbar;
                default: return EnLog.None;
            }
        }

        /// <summary>
        /// اسناد وابسته به این فاکتور (دریافت و پرداخت آن) که در بررسی سند حسابداری جزو خود فاکتور شمرده می شوند
        /// </summary>
        public Tuple<Document, Guid>[] GetTupleParams(EnSystem system)
        {
            // Only non-empty links are added, reception first. A document with both set gives two
            // entries, and one with neither gives an empty array.
            var list = new List<Tuple<Document, Guid>>();
            if ((ReceptionGuid ?? Guid.Empty) != Guid.Empty)
                list.Add(new Tuple<Document, Guid>(Document.Reception, ReceptionGuid.Value));
            if ((PardakhtGuid ?? Guid.Empty) != Guid.Empty)
                list.Add(new Tuple<Document, Guid>(Document.Pardakht, PardakhtGuid.Value));
            return list.ToArray();
        }

        /// <summary>
        /// GetId2Async runs first, so validating a new document can take its number.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction, string tranName, CancellationToken token)
            => await CheckSanadValidationAsync(system, isDeleteAction, await GetId2Async(token, tranName), tranName, token, GetTupleParams(system));

        /// <summary>
        /// The name of the invoice's party (detail account), as ReceptionBusiness gives it.
        /// </summary>
        public async Task<string> GetFullNameAsync(EnSystem system, CancellationToken token = default, string tranName = "")
            => (await GetTafsilAsync(system, tranName, token))?.Name ?? "";

        /// <summary>شرح سند دریافت/پرداختی که همراه این فاکتور ساخته می شود</summary>
        public async Task<string> SetKhazanehDescriptionAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            // For example a document numbered 15 with description "x" gives the type's display
            // name, then "15 - x". With a blank description only the name and number are returned.
            var desc = $"{FactorType.GetDisplay()} {await GetId2Async(token, tranName)}";
            return string.IsNullOrWhiteSpace(Description) ? desc : $"{desc} - {Description}";
        }

        /// <summary>
        /// A missing reception counts as a sum of 0. The payment sum below does the same.
        /// </summary>
        public async Task<decimal> ReceptionSumAsync(EnSystem system, CancellationToken token = default, string tranName = "")
            => (await GetReceptionAsync(system, tranName, false, token))?.Sum ?? decimal.Zero;

        public async Task<decimal> PardakhtSumAsync(EnSystem system, CancellationToken token = default, string tranName = "")
            => (await GetPardakhtAsync(system, token, tranName))?.Sum ?? decimal.Zero;

        #endregion

        #region ========== تغییرات موجودی و حساب ها (IChangeIntegrity)

        /// <summary>
        /// تغییر موجودی کالا و انبار در اثر ذخیره (یا حذف) این فاکتور: ردیف های نسخه ذخیره شده برگردانده
        /// و ردیف های کنونی اعمال می شوند
        /// </summary>
        public async Task<List<ProductsChanges>> GetLstProductsAnbarChangesAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction)
        {
            // One list is shared by all the calls below. ComputeOrderChangeAsync adds into it, so
            // stock effects from both versions collect in one place.
            var ret = new List<ProductsChanges>();
            // Null for a new document, so the first loop has no rows and only the current rows
            // count.
            var old = await GetOldItemAsync(system, token, tranName) as OrderBusiness;
            // Old rows are passed with IsNew false and the old document's own type, so the stored
            // effect is taken back before the current rows apply theirs.
            foreach (var det in old?.ListKala ?? new List<OrderDetailBusiness>())
                await CalcChanges.ComputeOrderChangeAsync(new ComputeOrderChangesConfig(ContextGuid)
                {
                    OrderDetial = det, FactorType = old.FactorType, PrdChanges = ret, IsNew = false,
                    IsDeleteAction = isDeleteAction, System = system,
                }, tranName);
            // Current rows follow with IsNew true and the current type, so a changed type is
            // handled as old-type removal plus new-type addition.
            foreach (var det in ListKala)
                await CalcChanges.ComputeOrderChangeAsync(new ComputeOrderChangesConfig(ContextGuid)
                {
                    OrderDetial = det, FactorType = FactorType, PrdChanges = ret, IsNew = true,
                    IsDeleteAction = isDeleteAction, System = system,
                }, tranName);
            return ret;
        }

        /// <summary>تغییر موجودی یک کالا که پس از کم کردن qt (مقدار آن در نسخه پیشین) می ماند</summary>
        public async Task<ProductsChanges> GetProductsAnbarChangesAsync(EnSystem system, Guid productGuid, decimal qt, string tranName, CancellationToken token)
        {
            // The whole change list is computed as for a save (not a delete), and only the first
            // entry for the product is used.
            var change = (await GetLstProductsAnbarChangesAsync(system, token, tranName, false))
                ?.FirstOrDefault(p => p.PrdGuid == productGuid);
            // For example a change of 5 with qt 2 leaves 3. A product with no entry gives null.
            if (change != null)
                change.qt -= qt;
            return change;
        }

        /// <summary>تغییر مانده حساب ها: سند تازه این فاکتور در برابر سند ذخیره شده نسخه پیشین</summary>
        public async Task<List<HesabChanges>> GetLstHesabChangeAsync(EnSystem system, CancellationToken token, string tranName,
            bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            // The voucher for the current state is generated fresh. The old one is read by the
            // stored old version's SanadNo, or by 0 when there is no old version.
            var newSanad = await GenerateSanadAsync(system, token, tranName);
            var old = await GetOldItemAsync(system, token, tranName) as OrderBusiness;
            var oldSanad = await SanadBusiness.GetAsync(ContextGuid, old?.SanadNo ?? 0, token, tranName);
            return CalcChanges.ComputeHesabChange(oldSanad, newSanad, isDeleteAction, autoSanadItemsForSave);
        }

        /// <summary>
        /// Both the moein and tafsil views come from the same account comparison, converted to
        /// their own level.
        /// </summary>
        public async Task<List<MoeinChanges>> GetLstMoeinChangesAsync(EnSystem system, CancellationToken token, string tranName,
            bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
            => MoeinChanges.Convert(await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction, autoSanadItemsForSave));

        public async Task<List<TafsilChanges>> GetLstTafsilChangesAsync(EnSystem system, CancellationToken token, string tranName,
            bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
            => TafsilChanges.Convert(await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction, autoSanadItemsForSave));

        /// <summary>
        /// اثر این فاکتور بر موجودی کالاها را برمی گرداند (برای فاکتوری که تحویل سرور نشده یا ذخیره اش
        /// پذیرفته نشده است)
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RollBackBalance(EnSystem system, short tryCount = 10, CancellationToken token = default, string tranName = "")
            => ChangeIntegrity.UpdateProductsDatabase(ContextGuid, system, false, this, tryCount, token, tranName, rollBack: true);
        #endregion

        #region ========== اقلام

        /// <summary>
        /// Each read builds a new list of the rows whose IsKala is true. Services are in
        /// ListService, and ListKala holds both.
        /// </summary>
        public IReadOnlyList<OrderDetailBusiness> ListProduct => ListKala.Where(p => p.IsKala).ToList();
        public IReadOnlyList<OrderDetailBusiness> ListService => ListKala.Where(p => !p.IsKala).ToList();

        public void ClearListKala()
        {
            // ToList takes a snapshot first, so removing from _listOrderDetails does not break the
            // loop. Service rows are kept, and a null list does nothing.
            foreach (var det in _listOrderDetails?.Where(p => p.IsKala).ToList() ?? new List<OrderDetailBusiness>())
                _listOrderDetails.Remove(det);
        }

        public void ClearListService()
        {
            foreach (var det in _listOrderDetails?.Where(p => !p.IsKala).ToList() ?? new List<OrderDetailBusiness>())
                _listOrderDetails.Remove(det);
        }

        /// <summary>
        /// Despite its name, this checks only that the row is non-null and not disposed. It does
        /// not look for the row in the list.
        /// </summary>
        private bool IsInOrderDetailList(OrderDetailBusiness det) => det != null && !det.IsDisposed;

        /// <summary>
        /// یک ردیف را به فاکتور می افزاید و رویدادهای آن را به فاکتور وصل می کند
        /// </summary>
        public void AddDet(OrderDetailBusiness det, EnSystem system, CancellationToken token = default)
        {
            // A null row is ignored. The list itself is created on the first add.
            if (det == null) return;
            _listOrderDetails ??= new List<OrderDetailBusiness>();
            // The same row instance is never added twice, which also keeps its event handlers from
            // being attached twice.
            if (_listOrderDetails.Contains(det)) return;
            det.MasterOrder = this;
            // A row that already has a context keeps it. Only a missing one takes the document's.
            det.ContextGuid ??= ContextGuid;
            _listOrderDetails.Add(det);
            // ClientHub rows are stored and linked but get no event handlers, so their sum changes
            // do not reach the document's sum event.
            if (system == EnSystem.ClientHub) return;
            // Removing before adding leaves exactly one subscription, even for a row that was
            // wired before.
            det.OnRowSumChanged -= Det_OnRowSumChanged;
            det.OnRowSumChanged += Det_OnRowSumChanged;
            det.OnDisposed -= Det_OnDisposed;
            det.OnDisposed += Det_OnDisposed;
        }

        public async Task AddDetAsync(OrderDetailBusiness det, EnSystem system, bool reCalcAcc = true, CancellationToken token = default)
        {
            // Rows are stored first, then item-added listeners run, then the sum event when
            // reCalcAcc is true.
            AddDet(det, system, token);
            if (eventManager?.OnItemAdd != null)
                await eventManager.OnItemAdd.RaiseEvent(this, det, token);
            if (reCalcAcc)
                await RaiseOnSumChangedAsync(token);
        }

        /// <summary>
        /// یک ردیف تازه برای این فاکتور می سازد، به فهرست می افزاید و برمی گرداند
        /// </summary>
        public async Task<OrderDetailBusiness> AddDetAsync(EnSystem system, bool reCalcAcc = true, bool loadOrgPrice = false,
            bool changePrice = false, CancellationToken token = default, string tranName = "")
        {
            // The factory makes a row tied to this document, which is then added with the usual
            // events.
            var det = await OrderDetailBusiness.OrderDetailFactoryAsync(ContextGuid, this, token, tranName);
            await AddDetAsync(det, system, reCalcAcc, token);
            return det;
        }

        /// <summary>ردیف کالای یک ردیف گردش (کالای امانی بازاریاب/فروشنده) را به این سفارش می افزاید</summary>
        public async Task<OrderDetailBusiness> AddDetAsync(GardeshTafsilBusiness item, EnSystem system, bool isLoadOriginalPrice = false,
            CancellationToken token = default, string tranName = "")
        {
            var det = await OrderDetailBusiness.OrderDetailFactoryAsync(ContextGuid, this, token, tranName);
            // The product is set first. Quantity, price and discount are written after it, so the
            // account entry's own values are the last ones set on the row.
            await det.SetProductGuidAsync(item.PrdGuid ?? Guid.Empty, system, isLoadOriginalPrice, token, tranName);
            if ((item.DepotGuid ?? Guid.Empty) != Guid.Empty)
                await det.SetDepotGuidAsync(item.DepotGuid.Value, token, tranName);
            if ((item.VGuid ?? Guid.Empty) != Guid.Empty)
                await det.SetVGuidAsync(system, item.VGuid, token, tranName);
            // QT is cast to decimal for the row quantity.
            await det.SetQuantityAsync(system, (decimal)item.QT, token, tranName);
            await det.SetPriceAsync(system, item.Price, token, tranName);
            await det.SetDiscountAsync(system, item.Discount, token, tranName);
            // The row description is preferred, and the entry description is used when it is null
            // or empty.
            det.Description = string.IsNullOrEmpty(item.RowDesc) ? item.Description : item.RowDesc;
            det.Serial = item.Serial;
            det.DecimalGuid = item.DecimalGuid;
            await AddDetAsync(det, system, true, token);
            return det;
        }

        public void AddDetList(List<OrderDetailBusiness> list, bool clearDets, EnSystem system, CancellationToken token = default)
        {
            // With clearDets, existing rows are dropped before the new ones are added. A null list
            // adds nothing.
            if (clearDets)
                _listOrderDetails?.Clear();
            foreach (var det in list ?? new List<OrderDetailBusiness>())
                AddDet(det, system, token);
        }

        /// <summary>
        /// Any row's sum change leads to the document-level check, with no cancellation token.
        /// </summary>
        private Task Det_OnRowSumChanged(object sender, EventArgs e) => RaiseOnSumChangedAsync(default);

        public Task RaiseOnSumChangedAsync(CancellationToken token = default)
        {
            // Fires only when a handler exists and TotalSum differs from the last raised value.
            // For example, with a last sum of 1000, a total of 1000 raises nothing and a total of
            // 1200 is stored and raised. With no handler the last sum is not updated, so the first
            // call after a handler is attached can fire.
            if (eventManager?.OnSumChanged_static == null || TotalSum == _lastSum)
                return Task.CompletedTask;
            _lastSum = TotalSum;
            return eventManager.OnSumChanged_static.RaiseEvent(this, EventArgs.Empty, token);
        }

        #endregion

        #region ========== جمع ها

        /// <summary>جمع ردیف های کالا</summary>
        public decimal SumKala => ListKala.Where(p => p.IsKala).Sum(p => p.RowSum);
        /// <summary>جمع همه ردیف ها (کالا و خدمات)</summary>
        public decimal SumKalaKhadamat => ListKala.Sum(p => p.RowSum);
        /// <summary>
        /// Alias of the sum over all rows, products and services alike.
        /// </summary>
        public decimal Sum => SumKalaKhadamat;
        public decimal Discount { get; set; }
        public decimal DiscountRows => ListKala.Sum(p => p.Discount);
        /// <summary>
        /// Adds the header discount to the row discounts. TotalSum subtracts only the header
        /// Discount, not DiscountRows.
        /// </summary>
        public decimal TotalDiscount => Discount + DiscountRows;
        public decimal Keraye { get; set; }
        /// <summary>
        /// Summed from the rows each time it is read. TotalSum adds it after freight and tax.
        /// </summary>
        public decimal Avarez => ListKala.Sum(p => p.Avarez);
        /// <summary>
        /// Same value as Tax, with no separate row-level tax sum.
        /// </summary>
        public decimal TotalTax => Tax;
        public decimal B1 => ListKala.Sum(p => p.VisitorPrice1);
        public decimal B2 => ListKala.Sum(p => p.VisitorPrice2);
        public decimal B3 => ListKala.Sum(p => p.VisitorPrice3);
        public decimal B4 => ListKala.Sum(p => p.VisitorPrice4);
        /// <summary>
        /// For example visitor shares of 10, 20, 0 and 5 give 35.
        /// </summary>
        public decimal TotalBazaryab => B1 + B2 + B3 + B4;
        public decimal TotalHazine1 => ListKala.Sum(p => p.Hazine1Price);
        public decimal TotalHazine2 => ListKala.Sum(p => p.Hazine2Price);
        public decimal TotalHazine3 => ListKala.Sum(p => p.Hazine3Price);
        public decimal TotalHazine4 => ListKala.Sum(p => p.Hazine4Price);
        public decimal TotalHazine5 => ListKala.Sum(p => p.Hazine5Price);
        /// <summary>
        /// Each of the five cost totals is summed from the rows on every read, so these values are
        /// never stored.
        /// </summary>
        public decimal TotalHazine => TotalHazine1 + TotalHazine2 + TotalHazine3 + TotalHazine4 + TotalHazine5;
        /// <summary>مبلغ نهایی طرف حساب: جمع اقلام + کرایه + مالیات + عوارض - تخفیف فاکتور</summary>
        public decimal TotalSum => SumKalaKhadamat + Keraye + Tax + Avarez - Discount;

        #endregion

        #region ========== سند حسابداری متصل

        /// <summary>
        /// Reading this property creates the voucher if none exists yet.
        /// </summary>
        public SanadBusiness ConnectedSanad => GetConnectedSanad(EnSystem.EntityCache);

        /// <summary>
        /// Created on first use with number 0 and kept afterwards. The system argument does not
        /// affect the result.
        /// </summary>
        public SanadBusiness GetConnectedSanad(EnSystem system)
            => connectedSanad ??= new SanadBusiness(ContextGuid, 0);

        /// <summary>
        /// Creates the voucher if needed, so asking for an ordinal is enough to make one.
        /// </summary>
        public int NextOrdinal() => GetConnectedSanad(EnSystem.EntityCache).NextOrdinal();

        /// <summary>
        /// These read the voucher without creating it, so both are 0 when none exists yet.
        /// </summary>
        public decimal Debit => connectedSanad?.Debit ?? decimal.Zero;
        public decimal Credit => connectedSanad?.Credit ?? decimal.Zero;
        /// <summary>
        /// Null, not empty, when no voucher has been created.
        /// </summary>
        public IReadOnlyList<Sanad_DetBusiness> ListSanad_Det => connectedSanad?.ListSanad_Det;

        public Task<Sanad_DetBusiness> AddToListSanadAsync(Guid asGuid, Document asType, EnSystem system, CancellationToken token = default)
            => GetConnectedSanad(system).AddToListSanadAsync(asGuid, asType, system, token);

        public Task<Sanad_DetBusiness> AddToListSanadAsync(Sanad_DetBusiness item, EnSystem system, CancellationToken token = default)
            => GetConnectedSanad(system).AddToListSanadAsync(item, system, token);

        public Task AddRangeToListSanadAsync(List<Sanad_DetBusiness> sanaddet, EnSystem system, bool appendCurrentItems = false, CancellationToken token = default)
            => GetConnectedSanad(system).AddRangeToListSanadAsync(sanaddet, system, appendCurrentItems, token);

        /// <summary>
        /// Does nothing and returns a completed task when no voucher exists, and never creates one.
        /// </summary>
        public Task RemoveFromListSanad(Guid guid, EnSystem system, CancellationToken token = default)
            => connectedSanad?.RemoveFromListSanad(guid, system, token) ?? Task.CompletedTask;

        #endregion
    }
}
