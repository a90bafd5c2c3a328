

/*
 * Holds the per-document state of an order or invoice (sanad) and resolves the values derived from
 * it. Account guids come from local settings chosen by FactorType, the receipt or payment
 * companion document is loaded or created lazily, relations to other documents are cached, and the
 * item list and customer credit balances are computed from this state. Most values are computed on
 * the first read and kept in private fields, so later reads reuse them until a setter or Set
 * method replaces them. ContextGuid must be set first, because every settings, cache and database
 * lookup is keyed by it. The receipt and payment getters also read GetIsTemp, GetDate, MoeinGuid
 * and the tafsil guid, so these should hold their final values before the companion document is
 * first created.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;

using Newtonsoft.Json;

using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs.Sanad;
using PacketParser.Settings.Accounting;
using static PacketParser.Utilities;

using Serilog;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Log = Serilog.Log;


namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder, IOrderV5, IHasSanadStatusReport
    {
        #region ========== event

        /// <summary>
        /// به توجه به اینکه این رویدادها از کش سفارشگیری استفاده می کنه نباید از
        /// ظرف داده کنونی فاکتور فروش استفاده کنیم، چینن رویدادهایی باید
        /// از ظرف کنونی سفارشگیری استفاده شوند تا از حلقه های گیر کردن جلوگیری
        /// بشه
        /// </summary>
        public new event Func<object, EventArgs, Task> OnSumChanged_static;
        /// <summary>
        /// به توجه به اینکه این رویدادها از کش سفارشگیری استفاده می کنه نباید از
        /// ظرف داده کنونی فاکتور فروش استفاده کنیم، چینن رویدادهایی باید
        /// از ظرف کنونی سفارشگیری استفاده شوند تا از حلقه های گیر کردن جلوگیری
        /// بشه
        /// </summary>
        public new event Func<object, EventArgs, Task> OnVisitorChanged_static;
        /// <summary>
        /// به توجه به اینکه این رویدادها از کش سفارشگیری استفاده می کنه نباید از
        /// ظرف داده کنونی فاکتور فروش استفاده کنیم، چینن رویدادهایی باید
        /// از ظرف کنونی سفارشگیری استفاده شوند تا از حلقه های گیر کردن جلوگیری
        /// بشه
        /// </summary>
        public new event Func<object, EventArgs, Task> OnDepotChanged_static;
        /// <summary>
        /// به توجه به اینکه این رویدادها از کش سفارشگیری استفاده می کنه نباید از
        /// ظرف داده کنونی فاکتور فروش استفاده کنیم، چینن رویدادهایی باید
        /// از ظرف کنونی سفارشگیری استفاده شوند تا از حلقه های گیر کردن جلوگیری
        /// بشه
        /// </summary>
        public new event Func<object, EventArgs, Task> OnTolidChanged_static;
        /// <summary>
        /// به توجه به اینکه این رویدادها از کش سفارشگیری استفاده می کنه نباید از
        /// ظرف داده کنونی فاکتور فروش استفاده کنیم، چینن رویدادهایی باید
        /// از ظرف کنونی سفارشگیری استفاده شوند تا از حلقه های گیر کردن جلوگیری
        /// بشه
        /// </summary>
        public new event Func<object, EventArgs, Task> OnTaxResultChanged_static;
        /// <summary>
        /// به توجه به اینکه این رویدادها از کش سفارشگیری استفاده می کنه نباید از
        /// ظرف داده کنونی فاکتور فروش استفاده کنیم، چینن رویدادهایی باید
        /// از ظرف کنونی سفارشگیری استفاده شوند تا از حلقه های گیر کردن جلوگیری
        /// بشه
        /// </summary>
        public new event Func<object, OrdinalChangedEventArgs, Task> OnOrdinalChanged_static;

        /// <summary>
        /// Handlers get the sender and the affected detail row, and return a Task so they can be
        /// awaited.
        /// </summary>
        public event Func<object, OrderDetailBusiness, Task> OnItemAdd;
        public event Func<object, OrderDetailBusiness, Task> OnItemRemoved;
        public event Func<object, EventArgs, Task> OnChangedTafsilGuid;

        /// <summary>
        /// Looked up on every access from the cache registered for ContextGuid rather than stored
        /// in a field, so it follows whatever OrderBusiness that cache holds at the moment.
        /// </summary>
        private OrderBusiness eventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness;

        #endregion ========== event

        #region ========== الحاق و بازگشت سند

        private CancellationTokenSource _setB1MoeinGuid;
        private CancellationTokenSource _setB2MoeinGuid;
        private CancellationTokenSource _setB3MoeinGuid;
        private CancellationTokenSource _setB4MoeinGuid;
        private decimal _afterAccount;
        private decimal? _beforeAccount;

        /// <summary>
        /// تعداد صورت حساب ها
        /// </summary>
        private short? _linkCount;

        #endregion ========== الحاق و بازگشت سند



        #region ========== Properties

        /// <summary>
        /// ذخیره نوع سند / کد سند تعمیرگاهی
        /// </summary>
        public override Document SanadType => FactorType;

        /// <summary>
        /// Alias of SanadType, which itself returns FactorType.
        /// </summary>
        public Document AsType => SanadType;

        /// <summary>
        /// این پراپرتی برای مدیریت کش استفاده می شود
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        /// <summary>
        /// این پراپرتی برای ذخیره کانتکست جاری استفاده می شود
        /// </summary>
        public override string ContextGuid { get; set; }

        public bool? DeliveryStatus { get; set; }

        /// <summary>
        /// Resolved lazily: while the backing field is Guid.Empty, the getter reads local settings
        /// and stores the product account for the current FactorType. Assigning a non-empty value
        /// overrides the settings, and assigning Guid.Empty makes the next read look the settings
        /// up again.
        /// </summary>
        public Guid ProductMoeinGuid
        {
            get
            {
                try
                {
                    // Guid.Empty marks the value as not resolved yet, so a settings entry that is
                    // itself empty is looked up again on every read.
                    if (_productMoeinGuid == Guid.Empty)
                    {
                        var setting = LocalSettingBusiness.GetSetting(ContextGuid, default);
                        switch (FactorType)
                        {
                            // A sales invoice and a sales order share the sell coding and use the
                            // credit side of the product account.
                            case Document.فاکتور_فروش:
                            case Document.سفارش_فروش:
                                _productMoeinGuid = setting.CodeSetting.SellCoding.Credit_MoeinGuid_Product;
                                break;
                            // Purchase-side documents use the debit side, the mirror of the sales
                            // case above.
                            case Document.فاکتور_خرید:
                            case Document.سفارش_خرید:
                                _productMoeinGuid = setting.CodeSetting.BuyCoding.Debit_MoeinGuid_Product;
                                break;
                            case Document.برگشت_از_خرید:
                                _productMoeinGuid = setting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Product;
                                break;
                            case Document.برگشت_از_فروش:
                                _productMoeinGuid = setting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Product;
                                break;
                            case Document.ضایعات:
                                _productMoeinGuid = setting.CodeSetting.ZayeatCoding.Credit_MoeinGuid_Product;
                                break;
                            case Document.خروج_امانی:
                                _productMoeinGuid = setting.CodeSetting.AmaniKhorojCoding.Credit_MoeinGuid_Product;
                                break;
                            case Document.ورود_امانی:
                                _productMoeinGuid = setting.CodeSetting.AmaniVorodCoding.Debit_MoeinGuid_Product;
                                break;
                            // Any other document type gets the sell-side credit account, which is
                            // returned without being stored, so each read goes back to the
                            // settings.
                            default:
                                return setting.CodeSetting.SellCoding.Credit_MoeinGuid_Product;
                        }
                    }
                }
                catch (Exception exp)
                {
                    // After a failed settings read, the error is only logged and the getter
                    // returns the backing field as it stands, which may still be Guid.Empty.
                    Log.Error(exp, "");
                }

                return _productMoeinGuid;
            }
            set
            {
                _productMoeinGuid = value;
            }
        }

        /// <summary>
        /// Works like ProductMoeinGuid, but null and Guid.Empty both count as unresolved. Sales and
        /// purchase orders are not listed here, so they fall to the default branch and get the
        /// sell-side tafsil, read again on every call.
        /// </summary>
        public Guid? ProductTafsilGuid
        {
            get
            {
                try
                {
                    // Both null and Guid.Empty trigger the lookup, so setting either one restores
                    // the settings-based value on the next read.
                    if (_productTafsilGuid == null || _productTafsilGuid == Guid.Empty)
                    {
                        var setting = LocalSettingBusiness.GetSetting(ContextGuid, default);
                        switch (FactorType)
                        {
                            case Document.فاکتور_فروش:
                                _productTafsilGuid = setting.CodeSetting.SellCoding.Credit_TafsilGuid_Product;
                                break;
                            case Document.فاکتور_خرید:
                                _productTafsilGuid = setting.CodeSetting.BuyCoding.Debit_TafsilGuid_Product;
                                break;
                            case Document.برگشت_از_خرید:
                                _productTafsilGuid = setting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Product;
                                break;
                            case Document.برگشت_از_فروش:
                                _productTafsilGuid = setting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Product;
                                break;
                            case Document.ضایعات:
                                _productTafsilGuid = setting.CodeSetting.ZayeatCoding.Credit_TafsilGuid_Product;
                                break;
                            case Document.خروج_امانی:
                                _productTafsilGuid = setting.CodeSetting.AmaniKhorojCoding.Credit_TafsilGuid_Product;
                                break;
                            case Document.ورود_امانی:
                                _productTafsilGuid = setting.CodeSetting.AmaniVorodCoding.Debit_TafsilGuid_Product;
                                break;
                            // Unmatched types are not cached, so the value always reflects the
                            // current settings.
                            default:
                                return setting.CodeSetting.SellCoding.Credit_TafsilGuid_Product;
                        }
                    }
                }
                catch (Exception exp)
                {
                    // When logging follows a failed lookup, the getter returns the possibly null
                    // backing field.
                    Log.Error(exp, "");
                }

                return _productTafsilGuid;
            }
            set
            {
                _productTafsilGuid = value;
            }
        }

        /// <summary>
        /// The discount account sits on the opposite side from the product account: a sales invoice
        /// debits discount while it credits product. Only four document types are mapped, and all
        /// others fall back to the sell-side debit discount account without caching it.
        /// </summary>
        public Guid DiscountMoeinGuid
        {
            get
            {
                try
                {
                    // Guid.Empty means not resolved, so an explicit assignment of Guid.Empty
                    // re-enables the settings lookup.
                    if (_discountMoeinGuid == Guid.Empty)
                    {
                        var setting = LocalSettingBusiness.GetSetting(ContextGuid, default);
                        switch (FactorType)
                        {
                            case Document.فاکتور_فروش:
                                _discountMoeinGuid = setting.CodeSetting.SellCoding.Debit_MoeinGuid_Discount;
                                break;
                            case Document.فاکتور_خرید:
                                _discountMoeinGuid = setting.CodeSetting.BuyCoding.Credit_MoeinGuid_Discount;
                                break;
                            case Document.برگشت_از_خرید:
                                _discountMoeinGuid = setting.CodeSetting.BackBuyCoding.Debit_MoeinGuid_Discount;
                                break;
                            case Document.برگشت_از_فروش:
                                _discountMoeinGuid = setting.CodeSetting.BackSellCoding.Credit_MoeinGuid_Discount;
                                break;
                            // Orders, waste and consignment documents land here and read the
                            // settings on each access.
                            default:
                                return setting.CodeSetting.SellCoding.Debit_MoeinGuid_Discount;
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Logged only, and the current backing field is returned.
                    Log.Error(exp, "");
                }

                return _discountMoeinGuid;
            }
            set
            {
                _discountMoeinGuid = value;
            }
        }

        /// <summary>
        /// Uses the same mapping as DiscountMoeinGuid, at tafsil level, and treats null and
        /// Guid.Empty alike as not yet resolved.
        /// </summary>
        public Guid? DiscountTafsilGuid
        {
            get
            {
                try
                {
                    if (_discountTafsilGuid == null || _discountTafsilGuid == Guid.Empty)
                    {
                        var setting = LocalSettingBusiness.GetSetting(ContextGuid, default);
                        switch (FactorType)
                        {
                            case Document.فاکتور_فروش:
                                _discountTafsilGuid = setting.CodeSetting.SellCoding.Debit_TafsilGuid_Discount;
                                break;
                            case Document.فاکتور_خرید:
                                _discountTafsilGuid = setting.CodeSetting.BuyCoding.Credit_TafsilGuid_Discount;
                                break;
                            case Document.برگشت_از_خرید:
                                _discountTafsilGuid = setting.CodeSetting.BackBuyCoding.Debit_TafsilGuid_Discount;
                                break;
                            case Document.برگشت_از_فروش:
                                _discountTafsilGuid = setting.CodeSetting.BackSellCoding.Credit_TafsilGuid_Discount;
                                break;
                            // The fallback is returned directly and is not stored in the backing
                            // field.
                            default:
                                return setting.CodeSetting.SellCoding.Debit_TafsilGuid_Discount;
                        }
                    }
                }
                catch (Exception exp)
                {
                    // The exception is swallowed, and the field, possibly null, is returned.
                    Log.Error(exp, "");
                }

                return _discountTafsilGuid;
            }
            set
            {
                _discountTafsilGuid = value;
            }
        }

        /// <summary>
        /// A backing value equal to the enum default means "not set", and the getter then reports
        /// the Source of the context cache. Because that fallback is not stored, later changes to
        /// the cache's Source show through until a non-default value is assigned.
        /// </summary>
        public ENSource Source
        {
            get
            {
                if (_source == default)
                {
                    // If no cache exists for ContextGuid, the null-conditional yields the enum
                    // default instead of throwing here.
                    return ClsCache.GetCache(ContextGuid)?.Source ?? default;
                }
                return _source;
            }
            set
            {
                _source = value;
            }
        }

        [Obsolete]
        public int FishNo { get; set; }

        /// <summary>
        /// کد وضعیت سند - پیش نویس/ ثبت قطعی
        /// </summary>
        public short StatusId { get; set; }

        /// <summary>
        /// شماره سریالی که در برنامه تعمیر گاهی برای هر فاکتور فروش به صورت مجزا تولید شده است
        /// </summary>
        public int SanadNo { get; set; }

        /// <summary>
        /// شماره پیوست
        /// </summary>
        public int AttachmentNo { get; set; }

        /// <summary>
        /// تاریخ از نوع میلادی برای جلو گیری از بروز مشکل اختلاف تاریخ بین
        /// دستگاه های مشتریان
        /// </summary>
        public DateTime? DateUtc { get; set; }

        /// <summary>
        /// معرفی کننده
        /// </summary>
        public Guid? IntroductionMethodGuid { get; set; }

        /// <summary>
        /// Returns the receipt document tied to this invoice, and only sales invoices and purchase
        /// returns get one. For any other type, the currently held _reception, possibly null, is
        /// returned unchanged. The receipt is loaded once by _receptionGuid and kept in _reception,
        /// and if none exists a new one is built from this document's user, account, date, status
        /// and tafsil.
        /// </summary>
        public async Task<ReceptionBusiness> GetReceptionAsync(
            EnSystem system = EnSystem.Bar, 
            string tranName = "", 
            bool fromDatabase = false,
            CancellationToken token = default)
        {
            // Records the last step reached, so the error log shows where a failure happened.
            int line = 0;
            using (new JaegerMonitor())
            {
                // Checked before the try block, so a missing ContextGuid reaches the caller as an
                // exception instead of being logged.
                if (string.IsNullOrEmpty(ContextGuid))
                {
                    throw new ArgumentException("ContextGuid is null or empty!");
                }

                try
                {
                    // Mobile callers always get null, even if a receipt is already cached in
                    // _reception.
                    if (system == EnSystem.Mobile)
                    {
                        return null;
                    }
                    // An OrderDepot context always reads from the database, whatever the caller
                    // passed.
                    if (ClsCache.GetCache(ContextGuid).Source == ENSource.OrderDepot)
                    {
                        fromDatabase = true;
                    }
                    line = 1;
                    if (FactorType == Document.فاکتور_فروش || FactorType == Document.برگشت_از_خرید)
                    {
                        line = 2;
                        // Once loaded, the cached receipt is reused, and fromDatabase has no
                        // effect on later calls.
                        if (_reception == null)
                        {
                            // Without a stored guid, the lookup uses Guid.Empty, which is expected
                            // to find nothing and leads to the creation branch below.
                            _reception = await ReceptionBusiness.GetAsync(ContextGuid, _receptionGuid ?? Guid.Empty, system, this, fromDatabase, token, tranName);
                        }

                        line = 3;
                        if (_reception == null)
                        {
                            line = 4;
                            // The new receipt is marked New and numbered by GetSanadNumberAsync,
                            // and its description embeds the document display name and the id from
                            // GetId2Async.
                            _reception = new ReceptionBusiness(ContextGuid, this)
                            {
                                UserGuid = UserAccGuid,
                                MoeinGuid = MoeinGuid,
                                IsTemp = GetIsTemp(),
                                Date = GetDate(),
                                Description = $"بابت {FactorType.GetDisplay()} ({await GetId2Async(system, tranName, token)})",
                                SanadNo = await GetSanadNumberAsync(token, tranName),
                                SanadSt = (short)SanadSt,
                                Source = Source,
                                Status = Status,
                                ChangeStatus = EntityChangeSt.New

                            };
                            // The tafsil is applied through the receipt's own async setter once
                            // the object exists, not through the initializer.
                            await _reception.SetTafsilGuidAsync(GetTafsilGuid(), system, token, tranName);
                            line = 5;
                            // The guid is kept separately so that, after SetReception(null), the
                            // next call loads this receipt instead of creating another.
                            _receptionGuid = _reception.Guid;
                            line = 6;
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // Rethrown so thread aborts are not swallowed by the general handler below.
                    throw;
                }
                catch (Exception exp)
                {
                    // Also logs the state of the context cache, with IsDisposed reported as true
                    // when no cache exists, to tell a disposed context apart from a missing
                    // repository.
                    Log.Error(exp, $"Line:{line}//_reception:{_reception?.ToString(false) ?? "Null"}" +
                                       $"//ClsCache.GetCache(contextGuid).CacheRepository.IReception is null:" +
                                       $"{ClsCache.GetCache(ContextGuid)?.CacheRepository?.IReception == null}" +
                                       $"//ClsCache.GetCache(contextGuid).isDisposed:{ClsCache.GetCache(ContextGuid)?.IsDisposed ?? true}");
                }

                // Returned even after a logged failure, so it may be null or a receipt whose
                // initialisation stopped partway.
                return _reception;
            }
        }

        /// <summary>
        /// Replaces only the cached object and leaves _receptionGuid as it was, so passing null
        /// forces the next GetReceptionAsync to reload by that guid.
        /// </summary>
        public void SetReception(ReceptionBusiness value)
        {
            _reception = value;
        }

        /// <summary>
        /// The payment counterpart of GetReceptionAsync, used only for purchase invoices and sales
        /// returns. Any other type gets the currently held _pardakht back untouched. There is no
        /// Mobile short-circuit, and the new payment does not get SanadNo, Source or Status from
        /// this document. Any exception, cancellation included, is logged and yields null rather
        /// than the field.
        /// </summary>
        public async Task<PardakhtBusiness> GetPardakhtAsync(
            EnSystem system = EnSystem.Bar,
            CancellationToken token = default,
            string tranName = "")
        {
            using (new JaegerMonitor())
            {
                int line = 0;
                try
                {
                    line = 1;
                    if (FactorType != Document.فاکتور_خرید && FactorType != Document.برگشت_از_فروش)
                    {
                        return _pardakht;
                    }

                    if (_pardakht == null)
                    {
                        // Loads by the stored payment guid, or by Guid.Empty when none has been
                        // recorded yet.
                        _pardakht = await PardakhtBusiness.GetAsync(ContextGuid, _pardakhtGuid ?? Guid.Empty, true, token, tranName);
                    }
                    if (_pardakht != null)
                    {
                        return _pardakht;
                    }

                    line = 5;
                    // Creation happens only when both the cache and the lookup came back empty.
                    _pardakht = new PardakhtBusiness(ContextGuid, this)
                    {
                        Date = GetDate(),
                        MoeinGuid = MoeinGuid,
                        IsTemp = GetIsTemp(),
                        UserGuid = UserAccGuid,
                        Description = $"بابت {FactorType.GetDisplay()} ({await GetId2Async(system, tranName, token)})",
                        ChangeStatus = EntityChangeSt.New
                    };

                    await _pardakht.SetTafsilGuidAsync(GetTafsilGuid(), system, token, tranName);

                    // The guid is stored so a later reload after SetPardakht(null) finds this
                    // payment.
                    _pardakhtGuid = _pardakht.Guid;

                    return _pardakht;
                }
                catch (Exception exp)
                {
                    Log.Error(exp, $"Line:{line}//IsDisposed:{IsDisposed}");
                    return null;
                }
            }
        }

        /// <summary>
        /// Replaces the cached payment only, and _pardakhtGuid keeps its value.
        /// </summary>
        public void SetPardakht(PardakhtBusiness value)
        {
            _pardakht = value;
        }

        /// <summary>
        /// لیست اقلام
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public IReadOnlyList<OrderDetailBusiness> ListKala
        {
            // The list is created on first read, and every read then prunes the backing list in
            // place. Null or disposed rows are dropped, and so is each grouped row whose
            // GrouppingGuid is non-empty but differs from its own Guid. Only ungrouped rows and
            // group heads survive. For example, a row with Guid g1 and GrouppingGuid g1 stays, and
            // a row with Guid g2 and GrouppingGuid g1 is removed permanently.
            get
            {
                if (_listOrderDetails == null)
                {
                    _listOrderDetails = new List<OrderDetailBusiness>();
                }
                _listOrderDetails.RemoveAll(p => p == null || p.IsDisposed || ((p.GrouppingGuid ?? Guid.Empty) != Guid.Empty && (p.GrouppingGuid ?? Guid.Empty) != p.Guid));
                return _listOrderDetails;
            }
        }

        /// <summary>
        /// لیست اقلام
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public IReadOnlyDictionary<Guid, OrderDetailBusiness> DictionaryKala
        {
            get
            {
                // A new dictionary is built from the pruned list on every read, and ToDictionary
                // throws if two rows share a Guid.
                return ListKala.ToDictionary(x => x.Guid);
            }
        }

        public async Task<decimal> GetLinkedReceptionSumAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            decimal ret = 0;

            await GetLinkedSanadAsync(system, token);

            return ret;
        }

        /// <summary>
        /// Counts the linked files and stores the count only when it is above zero. An empty or
        /// failed lookup leaves the previous value, for example one given to SetLinkCount, and 0 is
        /// returned only if nothing was ever set.
        /// </summary>
        public async Task<short> GetLinkCountAsync(
            EnSystem system,
            CancellationToken token = default)
        {
            try
            {
                var res = await GetLinkedFilesAsync(system, token);
                if (res?.Count > 0)
                {
                    _linkCount = (short)res.Count;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return _linkCount ?? 0;
        }

        /// <summary>
        /// Sets the value that GetLinkCountAsync falls back on when the file lookup returns
        /// nothing.
        /// </summary>
        public void SetLinkCount(short value)
        {
            _linkCount = value;
        }

        /// <summary>
        /// Returns the relation tree for this document. Mobile callers only ever get the cached
        /// value, possibly null. A cached tree has its SanadType and SanadGuid brought in line with
        /// this document before it is returned. Otherwise relations in both directions are queried,
        /// merged and passed to AddListToLinkedSanadsAsync, and the method then returns
        /// _linkedSanad as that call leaves it.
        /// </summary>
        public async Task<TableRelationShipBusiness> GetLinkedSanadAsync(
            EnSystem system,
            CancellationToken token = default,
            string tranName = "")
        {
            try
            {
                if (system == EnSystem.Mobile)
                {
                    return _linkedSanad;
                }

                if (_linkedSanad != null)
                {
                    // Corrects a cached tree with an unset type, or one pointing at another guid,
                    // so callers always see it attached to this document.
                    if (_linkedSanad.SanadType == default)
                    {
                        _linkedSanad.SanadType = FactorType;
                    }
                    if (_linkedSanad.SanadGuid != Guid)
                    {
                        _linkedSanad.SanadGuid = Guid;
                    }
                    return _linkedSanad;
                }

                var relatedSanad = await TableRelationShipBusiness.GetAllRelatedSanadAsync(ContextGuid, Guid, FactorType, token, tranName);
                var inRelationSanad = await TableRelationShipBusiness.GetAllInRelationSanadAsync(ContextGuid, Guid, FactorType, token, tranName);
                if (inRelationSanad != null)
                {
                    // Union drops duplicates under the element type's default equality. When
                    // relatedSanad is null, the result stays null even if inRelationSanad has
                    // entries.
                    relatedSanad = relatedSanad?.Union(inRelationSanad);
                }

                await AddListToLinkedSanadsAsync(relatedSanad, false);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                // Cancellation and thread aborts reach the caller, while every other failure is
                // logged and the current _linkedSanad is returned.
                throw;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }

            return _linkedSanad;
        }

        /// <summary>
        /// Adds up Price over the direct children of the relation tree whose type is a payment, and
        /// a missing ChildList counts as empty. For example, children of payment 100, payment 50
        /// and receipt 70 give 150.
        /// </summary>
        public async Task<decimal> GetLinkedPardakhtSumAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            decimal ret = 0;
            var linkedSanad = await GetLinkedSanadAsync(system, token);
            if (linkedSanad == null) return ret;

            foreach (var link in linkedSanad.ChildList ?? new List<TableRelationShipBusiness>())
            {
                if (link.SanadType == Document.پرداخت_وجه)
                {
                    ret += link.Price;
                }
            }

            return ret;
        }

        public string SendToServerStatus
        {
            get
            {
                return _sendToServerStatus;
            }
            set
            {
                // Stored normalised by FixString, with null turned into an empty string. Before
                // the first assignment, the getter returns the field's initial value.
                _sendToServerStatus = value?.FixString() ?? "";
            }
        }

        public Task<CusCompactBusiness> GetCusInfoAsync(EnSystem system,
            CancellationToken token = default, string tranName = "")
        {
            // Looked up by GetTafsilGuid(), as in GetCustomerBusinessAsync, whereas GetTafsilAsync
            // below uses the TafsilGuid property.
            return CusCompactBusiness.GetAsync(ContextGuid,
                system,
                GetTafsilGuid(),
                null,
                tranName,
                token);
        }

        /// <summary>
        /// دریافت مشتری
        /// </summary>
        /// <param name="system"></param>
        /// <returns></returns>
        public Task<CusBusiness> GetCustomerBusinessAsync(EnSystem system,
            CancellationToken token = default, string tranName = "")
        {
            return CusBusiness.GetAsync(ContextGuid, system, GetTafsilGuid(), token, tranName);
        }

        /// <summary>
        /// دریافت مشتری
        /// </summary>
        /// <param name="system"></param>
        /// <returns></returns>
        public Task<TafsilBusiness> GetTafsilAsync(EnSystem system = EnSystem.Bar, string tranName = "",
                                                CancellationToken token = default, bool useCache = true)
        {
            // Skips the cache and reads the tafsil straight from the database.
            if (!useCache)
            {
                return TafsilBusiness.GetFromDatabaseAsync(ContextGuid, system, TafsilGuid, tranName, token);
            }

            return TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token);
        }

        /// <summary>
        /// دریافت مانده اعتبار فعلی - بررسی می کند که با توجه به تسویه مشکل مالی
        /// برای فروش وجود دارد یا خیر
        /// </summary>
        /// <param name="system"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<decimal?> GetEtebarReminAsync(
            EnSystem system,
            CancellationToken token,
            string tranName)
        {
            try
            {
                var customerBusiness = await GetCustomerBusinessAsync(system, token, tranName);
                if (customerBusiness.Etebar == 0)
                {
                    return null;
                }

                var etebar = customerBusiness.Etebar;
                var afterAccount = await GetAfterAccountAsync(system, token, tranName);
                return etebar + afterAccount;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return null;
            }
        }

        /// <summary>
        /// دریافت مانده اعتبار چک فعلی - بررسی می کند که با توجه به تسویه مشکل مالی
        /// برای فروش وجود دارد یا خیر
        /// </summary>
        /// <param name="system"></param>
        /// <returns></returns>
        public async Task<decimal?> GetChekReminAsync(
            EnSystem system, 
            CancellationToken token,
            string tranName)
        {
            if (system == EnSystem.Mobile)
            {
                throw new InvalidCastException();
            }

            try
            {
                var customerBusiness = await GetCustomerBusinessAsync(system, token, tranName);
                if (customerBusiness.EtebarCheck == 0)
                {
                    return null;
                }

                decimal SumCheck = 0;
                var tafsilData = await GetCustomerBusinessAsync(system, token, tranName);
                var etebarCheck = tafsilData.EtebarCheck;
                var afterAccount = await GetAfterAccountAsync(system, token, tranName);
                var ret = etebarCheck + afterAccount;
                var reception = await GetReceptionAsync(system, tranName, false, token);
                // Check credit left = check limit + after-account balance − checks already on this
                // document's receipt. For example, 500,000 + (−100,000) − 150,000 gives 250,000.
                // Without a receipt, nothing is subtracted.
                return ret - (reception?.SumCheck ?? 0) - SumCheck;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                return null;
            }
        }

        /// <summary>
        /// An empty list shows the basket label. Otherwise it shows the row count and TotalSum with
        /// thousands separators, for example "3 مورد- 1,250,000 ریال", where the separator follows
        /// the current culture.
        /// </summary>
        [JsonIgnore]
        public string SellBasketText
        {
            get
            {
                var x = ListKala;
                if (!(x?.Count() > 0))
                {
                    return $"سبد خرید";
                }
                else
                {
                    return $"{ListKala.Count} مورد- {TotalSum:N0} ریال";
                }
            }
        }

        /// <summary>
        /// Summed over the pruned ListKala, so disposed rows and non-head group rows are not
        /// counted.
        /// </summary>
        [JsonIgnore]
        public decimal Tax => ListKala?.Sum(p => p?.Tax ?? 0) ?? 0;

        /// <summary>
        /// Reads the raw backing list rather than ListKala, so rows that ListKala would prune still
        /// count until some read of ListKala removes them. This makes the result depend on whether
        /// ListKala was read first.
        /// </summary>
        [JsonIgnore]
        public decimal RowDiscount
        {
            get
            {
                decimal ret = 0;
                if (_listOrderDetails?.Any() == true)
                {
                    foreach (var orderDetailBusiness in _listOrderDetails)
                    {
                        ret += orderDetailBusiness.Discount;
                    }
                }

                return ret;
            }
        }

        #endregion Properties

        #region ========== فیلدها ==========

        /// <summary>
        /// تاریخ فش برابر تاریخ جاری شود
        /// </summary>
        private bool _ChangeDate;

        internal int _Id2;
        private List<OrderDetailBusiness> _listOrderDetails;
        private TableRelationShipBusiness _linkedSanad;
        private string _bazaryabFullName;
        private string _barnameNo;
        private string _cpuSerial;
        private string _description;
        private string _hddSerial;
        private string _ip;
        private string _lkSerial;
        private string _hostRefrenced;

        private string _deliveryMessage;
        private string _deliveryShortMessage;
        /// <summary>
        /// Null until a companion receipt or payment is loaded or created, after which the getters
        /// above reload by these guids.
        /// </summary>
        private Guid? _receptionGuid = null;
        private Guid? _pardakhtGuid = null;

        /// <summary>
        /// Backing fields for the lazy account getters, where null or Guid.Empty means "read from
        /// settings on next access".
        /// </summary>
        private Guid? _productTafsilGuid;
        private Guid? _discountTafsilGuid;
        private Guid _tafsilGuid;
        private Guid _productMoeinGuid;
        private Guid _discountMoeinGuid;
        private Guid _guid;
        private bool _isTemp = false;
        private bool _isDisposed;
        private OrderBusiness _oldOrder;
        private TolidBusiness _oldTolid;
        private Document _factorType;
        private AghsatM_GroupBusiness _installment;
        private decimal _lastSum;
        private ReceptionBusiness _reception;
        private PardakhtBusiness _pardakht;
        private decimal _tolidQuantity;
        private TolidBusiness _tolid;
        private Guid? _b1TafsilGuid = null;
        private Guid? _b2TafsilGuid = null;
        private Guid? _b3TafsilGuid = null;
        private Guid? _b4TafsilGuid = null;
        private Guid? _b1MoeinGuid = null;
        private Guid? _b2MoeinGuid = null;
        private Guid? _b3MoeinGuid = null;
        private Guid? _b4MoeinGuid = null;
        private Guid? _avarezTafsilGuid = null;
        private Guid? _avarezMoeinGuid = null;
        private Guid? _taxMoeinGuid = null;
        private Guid? _taxTafsilGuid = null;
        private Guid? _aghsatGuid = null;
        private Guid? _hazineTafsilGuid1 = null;
        private Guid? _hazineTafsilGuid2 = null;
        private Guid? _hazineTafsilGuid3 = null;
        private Guid? _hazineTafsilGuid4 = null;
        private Guid? _hazineTafsilGuid5 = null;
        private Guid? _hazineMoeinGuid1 = null;
        private Guid? _hazineMoeinGuid2 = null;
        private Guid? _hazineMoeinGuid3 = null;
        private Guid? _hazineMoeinGuid4 = null;
        private Guid? _hazineMoeinGuid5 = null;
        private Guid? _fareTafsilGuid = null;
        private Guid? _fareMoeinGuid = null;
        /// <summary>
        /// The enum default means "not set", and Source then falls back to the context cache.
        /// </summary>
        private ENSource _source;

        private Guid userAccGuid;

        private SanadBusiness connectedSanad;

        private CancellationTokenSource _sumChangedToken;
        private CancellationTokenSource _updateTolidToken;
        #endregion ========== فیلدها ==========
    }
}
