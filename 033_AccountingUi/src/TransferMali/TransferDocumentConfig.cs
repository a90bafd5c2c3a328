/*
 * Copies accounting documents from the current financial-year context into a selected target year,
 * and can then delete the copied originals from the source. TransferAsync is the only public entry
 * point. It stores the owner form and target year, makes sure the target year's entity cache
 * exists and optionally moves base information, then runs one step per enabled
 * TransferDocumentConfigDetail in a fixed order. Most steps collect source guids as (Document,
 * Guid, payload) tuples and hand them to a DataTransmitter; the two cheque-operation steps instead
 * map each operation into the target context and save it directly. Each step catches its own
 * exceptions and folds them into a ReturnedSaveFuncInfo, and most steps remove originals only
 * after their own transfer reported no error.
 */
using AccountingDal.Configs.DataTransmitter;
using AccountingDal.SqlServerMaliYearClass;
using SqlServerMaliYearClass = AccountingDal.SqlServerMaliYearClass;
using AccountingUi.Assistance.Cache;
using AccountingUi.Setting;
using AccountingUi.TransferMali.Classes;
using AccountingUi.TransferMali.Classes.Configs;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Khazane;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.TozieList;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static AccountingUi.TransferMali.Classes.clsTransferConfig;

namespace AccountingUi.TransferMali
{
    /// <summary>
    /// Holds the user's transfer choices (flags, date range and per-document detail settings)
    /// together with the state captured by TransferAsync. SelectedMaliYear and Owner have private
    /// setters and are assigned only in TransferAsync, so every private step depends on being
    /// reached through it.
    /// </summary>
    public class TransferDocumentConfig : IHasContext
    {
        #region Properties

        /// <summary>
        /// When true, TransferAsync retypes and transfers the single sanad whose guid is stored in
        /// the source's local settings. This happens after base data and before the per-document
        /// steps.
        /// </summary>
        public bool SanadEftetahiye { get; set; }
        /// <summary>
        /// When true, TransferAsync sends one opening anbar gardani document through the
        /// single-document path of TransferAnbarGardaniAsync. That document is found from the
        /// settings guid or, failing that, by type.
        /// </summary>
        public bool AnbarGardaniEftetahiye { get; set; }
        /// <summary>
        /// Shared by every step. It enables deletion of source documents after their transfer. A
        /// step whose transfer reported an error keeps its originals; Reception and Pardakht are
        /// removed at the end of TransferAsync instead.
        /// </summary>
        public bool RemoveDocumentAfterTransfer { get; set; }
        /// <summary>
        /// Optional lower bound passed to most document filters. TransferChequeMAsync and
        /// TransferChequeShAsync read DateFrom.Value, so they need it set: a null there throws
        /// InvalidOperationException inside their try and ends up as an error entry.
        /// </summary>
        public DateTime? DateFrom { get; set; }
        /// <summary>
        /// Optional upper bound, and a null leaves the range open. TransferTozieListAsync applies
        /// both bounds itself against DateM, inclusive at each end, and the cheque-operation steps
        /// also check every operation against them.
        /// </summary>
        public DateTime? DateTo { get; set; }
        /// <summary>
        /// Key of the source context. It is passed to every business lookup and to each
        /// DataTransmitter, while the destination context is identified by SelectedMaliYear.Guid as
        /// a string.
        /// </summary>
        public string ContextGuid { get; private set; }
        /// <summary>
        /// Target year. Its Guid.ToString() serves as the destination cache key and context guid,
        /// and its ConnectionString is used for cache init, base data transfer and the settings
        /// writes.
        /// </summary>
        public SqlServerMaliYearClass.SqlMaliYears SelectedMaliYear { get; private set; }
        /// <summary>
        /// Form passed into the cache aggregator, every transmitter configuration and
        /// clsTransferConfig.
        /// </summary>
        public CacheBaseForm Owner { get; private set; }
        /// <summary>
        /// When null, TransferAsync skips TransferDataAsync entirely. When set, its CheckValidation
        /// must pass before any base data moves.
        /// </summary>
        public clsTransferEntitiesConfig BaseInformationConfig { get; set; }

        /// <summary>
        /// Each detail pairs a TransferDocument flag, which decides whether TransferAsync runs the
        /// matching step, with an optional SanadStatusId that narrows documents by StatusId. They
        /// start as fresh instances, so the flag reads in TransferAsync find an object unless a
        /// caller assigns null.
        /// </summary>
        public TransferDocumentConfigDetail OrderBuy { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail OrderSell { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail OrderBackBuy { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail OrderBackSell { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail AmaniVorod { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail AmaniKhoroj { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail PishFactor { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail Zayeat { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail PreBuy { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail Reception { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail Pardakht { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail ChequeMOperation { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail ChequeShOperation { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// ChequeM and ChequeSh are read only through TransferDocument; their SanadStatusId is
        /// never applied to the cheque snapshot.
        /// </summary>
        public TransferDocumentConfigDetail ChequeM { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail ChequeSh { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// Enteghal and Tolid use only TransferDocument, so their steps apply neither the date
        /// range nor a status filter. ListTozie filters by date but not by status.
        /// </summary>
        public TransferDocumentConfigDetail Enteghal { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail AnbarGardani { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail Tolid { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail ListTozie { get; set; } = new TransferDocumentConfigDetail();
        public TransferDocumentConfigDetail Sanad { get; set; } = new TransferDocumentConfigDetail();

        #endregion

        #region Ctor

        /// <summary>
        /// Construction fixes only the source context. The flags and details are set by the caller,
        /// and the target year and owner are set later by TransferAsync.
        /// </summary>
        public TransferDocumentConfig(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Makes sure the destination year has an entity cache keyed by its guid string, because
        /// later steps load and save under that key (RemoveReceptionAsync, RemovePardakhtAsync, the
        /// cheque-operation mappers). Nothing happens when a cache already exists. A null year
        /// returns an empty result with no error.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> InitCacheAsync(string version)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                if (SelectedMaliYear == null)
                    return res;

                if (ClsCache.GetCache(SelectedMaliYear.Guid.ToString()) == null)
                {
                    // The aggregator is tied to the source context and owner and carries a fresh
                    // TransferDefault; it is handed to the cache initialisation below.
                    var userInterface = new UserInterfaceAggregator(ContextGuid, ENSource.InterFace, Owner)
                    {
                        TransferDefault = new TransferDefault()
                    };

                    // Builds the cache from the target connection string and the caller's version
                    // string. The literal false and the aggregator pass through unchanged.
                    var tmpInit = await EntityCachConfigAccounting.InitAsync(SelectedMaliYear.Guid.ToString(),
                        SelectedMaliYear.ConnectionString, version, false, owner: Owner,
                        aggregator: userInterface);
                    res.AddReturnedValue(tmpInit, ReturnedState.None, nameof(InitCacheAsync));

                    if (res.HasError)
                        return res;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and turned into an error entry, so callers receive a
                // result instead of an exception; every method below follows the same pattern.
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(InitCacheAsync));
            }

            return res;
        }

        /// <summary>
        /// Runs the whole transfer. The target-year check, cache init and base data transfer each
        /// stop the run on error, since later steps write into the target context. After those,
        /// step results only accumulate, so a failing step does not prevent the next one. The token
        /// reaches only TransferDataAsync and the two opening anbar gardani lookups.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferAsync(CacheBaseForm owner, SqlServerMaliYearClass.SqlMaliYears _selectedMaliYear, string version,
            CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // Stored before any check so that every private step can read them; nothing else
                // assigns these two properties.
                Owner = owner;
                this.SelectedMaliYear = _selectedMaliYear;


                // A null year records an error message and returns before any cache or data work
                // is done.
                if (SelectedMaliYear == null)
                {
                    res.AddError("سال مالی انتخاب شده معتبر نمی باشد", nameof(TransferAsync));
                    return res;
                }

                res.AddReturnedValue(await InitCacheAsync(version), ReturnedState.None, nameof(TransferAsync));
                if (res.HasError)
                    return res;

                // A null BaseInformationConfig skips base data silently, so the HasError check
                // after it only reacts to an error from that transfer or from cache init.
                if (BaseInformationConfig != null)
                    res.AddReturnedValue(await TransferDataAsync(token), ReturnedState.None, nameof(TransferAsync));
                if (res.HasError)
                    return res;

                // The source context's local settings supply the guids of the opening sanad and
                // the opening anbar gardani used by the two blocks below.
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                if (SanadEftetahiye)
                {
                    var sanadGuid = setting.MaliYearSettings.MaliyearSanadEKhtetamieGuid;
                    // A Guid.Empty setting, or a sanad that cannot be loaded, skips this whole
                    // block without adding an error.
                    if (sanadGuid != Guid.Empty)
                    {
                        var sanad = await SanadBusiness.GetAsync(ContextGuid, sanadGuid);
                        if (sanad != null)
                        {
                            // A sanad of another type is first saved back with
                            // SanadType.Eftetahiye, along with its cover list and a single (Sanad,
                            // guid) pair. The transfer below still runs even when that save
                            // reported an error.
                            if (sanad.SanadType != SanadType.Eftetahiye)
                            {
                                sanad.SanadType = SanadType.Eftetahiye;
                                var list = await sanad.GetSanadCoverListAsync(EnSystem.WestAsia);
                                res.AddReturnedValue(await sanad.SaveAsync(EnSystem.Panda, default, false, "", list, true, new[] { new Tuple<Document, Guid>(Document.Sanad, sanad.Guid) }),
                                    ReturnedState.None, nameof(TransferAsync));
                            }

                            // A non-empty guid sends TransferSanadAsync down its single-document
                            // path. That path transfers only this sanad and never removes it,
                            // because it keeps no list of source documents.
                            res.AddReturnedValue(await TransferSanadAsync(sanadGuid), ReturnedState.None, nameof(TransferAsync));
                        }
                    }
                }

                if (AnbarGardaniEftetahiye)
                {
                    var anbarGardaniGuid = setting.MaliYearSettings.AnbarGardaniEkhtetamiyeGuid;
                    // Looks up the report named in settings first. If nothing is found, the
                    // fallback below takes the anbar gardani documents of type Eftetahiye.
                    var report = await PrdAnbarGardaniBusiness.GetReportAsync(ContextGuid, anbarGardaniGuid, token);
                    if (report == null)
                    {
                        var tmp = await PrdAnbarGardaniBusiness.GetAllAsync(ContextGuid,
                            new AnbarGardaniFilter() { Type = SanadType.Eftetahiye }, token);
                        // SingleOrDefault yields null when nothing matches, but throws
                        // InvalidOperationException when more than one does. The outer catch
                        // records that, and none of the later steps run.
                        report = tmp?.SingleOrDefault();
                    }

                    // The report guid takes the single-document path, which sets
                    // ReverseAnbarGardani on the transmitter and never removes the source
                    // document.
                    if (report != null)
                        res.AddReturnedValue(await TransferAnbarGardaniAsync(report.Guid),
                            ReturnedState.None, nameof(TransferAsync));
                }

                // These lists receive the guids sent by the Reception and Pardakht steps so that
                // they can be deleted at the very end. They stay null when those steps are
                // switched off, which the remove methods treat as nothing to do.
                List<Guid> _listReceptionGuid = null;
                List<Guid> _listPardakhtGuid = null;
                // Cheque snapshots are sent first. Reception and Pardakht follow, then the cheque
                // operations, the orders, the inventory-side documents and finally the sanads.
                if (ChequeM.TransferDocument)
                    res.AddReturnedValue(await TransferChequeMAsync(), ReturnedState.None, nameof(TransferAsync));
                if (ChequeSh.TransferDocument)
                    res.AddReturnedValue(await TransferChequeShAsync(), ReturnedState.None, nameof(TransferAsync));

                if (Reception.TransferDocument)
                {
                    var tmp = await TransferReceptionAsync();
                    // value holds every guid queued for the transmitter, even when the transfer
                    // itself reported an error.
                    _listReceptionGuid = tmp.value;
                    res.AddReturnedValue(tmp, ReturnedState.None, nameof(TransferAsync));
                }

                if (Pardakht.TransferDocument)
                {
                    var tmp = await TransferPardakhtAsync();
                    _listPardakhtGuid = tmp.value;
                    res.AddReturnedValue(tmp, ReturnedState.None, nameof(TransferAsync));
                }

                if (ChequeMOperation.TransferDocument)
                    res.AddReturnedValue(await TransferChequeMOperationAsync(), ReturnedState.None,
                        nameof(TransferAsync));
                if (ChequeShOperation.TransferDocument)
                    res.AddReturnedValue(await TransferChequeShOperationAsync(), ReturnedState.None,
                        nameof(TransferAsync));
                // The nine order kinds share TransferOrderAsync. The Document value sets the
                // filter's FactorType and picks which detail's SanadStatusId applies.
                if (OrderBuy.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.FactorKharid), ReturnedState.None,
                        nameof(TransferAsync));
                if (OrderSell.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.FactorForush), ReturnedState.None,
                        nameof(TransferAsync));
                if (OrderBackBuy.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.FactorBarguashtKharid), ReturnedState.None,
                        nameof(TransferAsync));
                if (OrderBackSell.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.FactorBarguashtForush), ReturnedState.None,
                        nameof(TransferAsync));
                if (AmaniVorod.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.FactorAmaniVorod), ReturnedState.None,
                        nameof(TransferAsync));
                if (AmaniKhoroj.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.FactorAmaniKhoroj), ReturnedState.None,
                        nameof(TransferAsync));
                if (Zayeat.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.FactorZaiat), ReturnedState.None,
                        nameof(TransferAsync));
                if (PreBuy.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.KharidAmani), ReturnedState.None,
                        nameof(TransferAsync));
                if (PishFactor.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.PishFactor), ReturnedState.None, nameof(TransferAsync));

                // Enteghal, the date-filtered anbar gardani batch, Tolid and ListTozie run after
                // the orders, each removing its own originals when asked.
                if (Enteghal.TransferDocument)
                    res.AddReturnedValue(await TransferEnteghalAsync(), ReturnedState.None, nameof(TransferAsync));
                if (AnbarGardani.TransferDocument)
                    res.AddReturnedValue(await TransferAnbarGardaniAsync(), ReturnedState.None, nameof(TransferAsync));
                if (this.Tolid.TransferDocument)
                    res.AddReturnedValue(await TransferTolidAsync(), ReturnedState.None, nameof(TransferAsync));
                if (ListTozie.TransferDocument)
                    res.AddReturnedValue(await TransferTozieListAsync(), ReturnedState.None, nameof(TransferAsync));

                // The sanad batch runs last among the document steps, so its removal loop works on
                // sanads after every other step has finished.
                if (Sanad.TransferDocument)
                    res.AddReturnedValue(await TransferSanadAsync(), ReturnedState.None,
                        nameof(TransferAsync));

                // Reception and Pardakht originals are deleted here without checking res.HasError.
                // Each remove method deletes only guids that already load from the target year, so
                // a document that did not arrive stays in the source. Pardakht is removed before
                // Reception.
                if (RemoveDocumentAfterTransfer)
                {
                    res.AddReturnedValue(await RemovePardakhtAsync(_listPardakhtGuid), ReturnedState.None, nameof(TransferAsync));
                    res.AddReturnedValue(await RemoveReceptionAsync(_listReceptionGuid), ReturnedState.None, nameof(TransferAsync));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferAsync));
            }

            return res;
        }

        /// <summary>
        /// Sends every order of one Document kind within DateFrom..DateTo to the target year, and
        /// optionally removes the originals. A null or empty query returns an empty result without
        /// creating a transmitter. Kinds missing from the switch are still sent, just without
        /// status filtering.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> TransferOrderAsync(Document orderType)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var lst = new List<Tuple<Document, Guid, object>>();


                var filter = new OrderFilter()
                {
                    DateFrom = DateFrom,
                    DateTo = DateTo,
                    FactorType = orderType,
                };

                // The query asks for EnSystem.WestAsia orders and applies the date range and kind
                // through OrderFilter.
                var listDoc = await OrderBusiness.GetAllAsync(ContextGuid, EnSystem.WestAsia, filter);
                if (listDoc?.Any() ?? false)
                {
                    // A non-null SanadStatusId on the matching detail keeps only orders whose
                    // StatusId equals it. A detail holding 0 therefore filters for status 0 rather
                    // than turning the filter off. Example: OrderSell.SanadStatusId = 3 with
                    // orders of status 1, 3 and 3 sends two orders.
                    switch (orderType)
                    {
                        case Document.FactorForush:
                            if (OrderSell?.SanadStatusId != default)
                                listDoc = listDoc?.Where(q => q.StatusId == OrderSell.SanadStatusId.Value);
                            break;
                        case Document.FactorKharid:
                            if (OrderBuy?.SanadStatusId != default)
                                listDoc = listDoc?.Where(q => q.StatusId == OrderBuy.SanadStatusId.Value);
                            break;
                        case Document.FactorBarguashtKharid:
                            if (OrderBackBuy?.SanadStatusId != default)
                                listDoc = listDoc?.Where(q => q.StatusId == OrderBackBuy.SanadStatusId.Value);
                            break;
                        case Document.FactorBarguashtForush:
                            if (OrderBackSell?.SanadStatusId != default)
                                listDoc = listDoc?.Where(q => q.StatusId == OrderBackSell.SanadStatusId.Value);
                            break;
                        case Document.PishFactor:
                            if (PishFactor?.SanadStatusId != default)
                                listDoc = listDoc?.Where(q => q.StatusId == PishFactor.SanadStatusId.Value);
                            break;
                        case Document.FactorZaiat:
                            if (Zayeat?.SanadStatusId != default)
                                listDoc = listDoc?.Where(q => q.StatusId == Zayeat.SanadStatusId.Value);
                            break;
                        case Document.KharidAmani:
                            if (PreBuy?.SanadStatusId != default)
                                listDoc = listDoc?.Where(q => q.StatusId == PreBuy.SanadStatusId.Value);
                            break;

                        case Document.FactorAmaniVorod:
                            if (AmaniVorod?.SanadStatusId != default)
                                listDoc = listDoc?.Where(q => q.StatusId == AmaniVorod.SanadStatusId.Value);
                            break;
                        case Document.FactorAmaniKhoroj:
                            if (AmaniKhoroj?.SanadStatusId != default)
                                listDoc = listDoc?.Where(q => q.StatusId == AmaniKhoroj.SanadStatusId.Value);
                            break;
                    }

                    // listDoc may now be a deferred Where, which is evaluated here and again in
                    // the removal loop. Items with a null or empty Guid are left out, and the
                    // payload slot is null. If the status filter removed every order, the
                    // transmitter still starts with an empty list.
                    foreach (var item in listDoc)
                    {
                        if ((item?.Guid ?? Guid.Empty) != Guid.Empty)
                            lst.Add(new Tuple<Document, Guid, object>(orderType, item.Guid, null));
                    }

                    // Every transmitter step uses the same configuration: AskQuestion and
                    // SelectMaliYear are false, the target year is preset, and ListValidation is
                    // null.
                    var config = new DataTransmitterConfing()
                    {
                        AskQuestion = false,
                        Owner = this.Owner,
                        ListData = lst,
                        ListValidation = null,
                        SelectedMaliYear = SelectedMaliYear,
                        SelectMaliYear = false
                    };
                    var dataTransmitter = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                    res.AddReturnedValue(await dataTransmitter.StartTransferAsync(), ReturnedState.None,
                        nameof(TransferOrderAsync));

                    // res holds only this step's outcome, so any transfer error keeps all
                    // originals. Removal reloads each order by guid and kind and removes it with
                    // removeSanad set to false; an order that no longer loads is skipped.
                    if (!res.HasError && RemoveDocumentAfterTransfer)
                    {
                        foreach (var item in listDoc)
                        {
                            var order = await OrderBusiness.GetAsync(ContextGuid, item.Guid, orderType);
                            if (order != null)
                            {
                                res.AddReturnedValue(await order.RemoveAsync(EnSystem.Panda, new OrderRemoveFilter(removeSanad: false)),
                                    ReturnedState.None, nameof(TransferOrderAsync));
                            }
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferOrderAsync));
            }

            return res;
        }

        /// <summary>
        /// Works like TransferOrderAsync for Reception documents, but it returns the guids it sent
        /// in value instead of removing anything, which leaves deletion to TransferAsync. value
        /// starts as an empty list, so callers read a list even after an empty query or an
        /// exception.
        /// </summary>
        async Task<ReturnedSaveFuncInfoWithValue<List<Guid>>> TransferReceptionAsync()
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<Guid>>();
            res.value = new List<Guid>();

            try
            {
                var lst = new List<Tuple<Document, Guid, object>>();

                var kFilter = new KhazaneFilter()
                {
                    DateFrom = DateFrom,
                    DateTo = DateTo
                };
                // Declared as IEnumerable so that the status filter below can reassign the
                // deferred Where result.
                IEnumerable<ReceptionReportBusiness> listDoc = await ReceptionBusiness.GetAllAsync(ContextGuid, kFilter);
                if (listDoc?.Any() ?? false)
                {
                    // The status filter applies when SanadStatusId is non-null, 0 included, the
                    // same rule as the order steps.
                    if (Reception?.SanadStatusId != default)
                        listDoc = listDoc?.Where(q => q.StatusId == Reception.SanadStatusId.Value);

                    foreach (var item in listDoc)
                    {
                        if ((item?.Guid ?? Guid.Empty) != Guid.Empty)
                        {
                            lst.Add(new Tuple<Document, Guid, object>(Document.Reception, item.Guid, null));
                            // The guid is recorded together with its queue entry, so value lists
                            // exactly what was handed to the transmitter.
                            res.value.Add(item.Guid);
                        }
                    }

                    var config = new DataTransmitterConfing()
                    {
                        AskQuestion = false,
                        Owner = this.Owner,
                        ListData = lst,
                        ListValidation = null,
                        SelectedMaliYear = SelectedMaliYear,
                        SelectMaliYear = false,
                    };
                    var dataTransmitter = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                    res.AddReturnedValue(await dataTransmitter.StartTransferAsync(), ReturnedState.None,
                        nameof(TransferReceptionAsync));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferReceptionAsync));
            }

            return res;
        }

        /// <summary>
        /// Mirrors TransferReceptionAsync for Pardakht documents: it queries EnSystem.WestAsia
        /// records in the date range, applies the same non-null status rule and returns the queued
        /// guids for the deferred removal in TransferAsync.
        /// </summary>
        async Task<ReturnedSaveFuncInfoWithValue<List<Guid>>> TransferPardakhtAsync()
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<Guid>>();
            res.value = new List<Guid>();

            try
            {
                var lst = new List<Tuple<Document, Guid, object>>();

                var kFilter = new KhazaneFilter()
                {
                    DateFrom = DateFrom,
                    DateTo = DateTo
                };
                var listDoc = await PardakhtBusiness.GetAllAsync(ContextGuid, EnSystem.WestAsia, kFilter);
                if (listDoc?.Any() ?? false)
                {
                    if (Pardakht?.SanadStatusId != default)
                        listDoc = listDoc?.Where(q => q.StatusId == Pardakht.SanadStatusId.Value);

                    foreach (var item in listDoc)
                    {
                        if ((item?.Guid ?? Guid.Empty) != Guid.Empty)
                        {
                            lst.Add(new Tuple<Document, Guid, object>(Document.Pardakht, item.Guid, null));
                            res.value.Add(item.Guid);
                        }
                    }

                    var config = new DataTransmitterConfing()
                    {
                        AskQuestion = false,
                        Owner = this.Owner,
                        ListData = lst,
                        ListValidation = null,
                        SelectedMaliYear = SelectedMaliYear,
                        SelectMaliYear = false
                    };
                    var dataTransmitter = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                    res.AddReturnedValue(await dataTransmitter.StartTransferAsync(), ReturnedState.None,
                        nameof(TransferPardakhtAsync));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferPardakhtAsync));
            }

            return res;
        }

        /// <summary>
        /// Deletes the source Reception documents listed in lstGuid, but only those that already
        /// load from the target year context; a guid missing there is skipped. A null or empty list
        /// returns an empty result. The first failing removal does not stop the loop.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> RemoveReceptionAsync(List<Guid> lstGuid)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                if (!(lstGuid?.Any() ?? false))
                    return res;

                foreach (var item in lstGuid)
                {
                    // The first lookup uses the target context key (the year guid string), and the
                    // second loads the same guid from the source context where the removal
                    // happens.
                    if (await ReceptionBusiness.GetAsync(SelectedMaliYear.Guid.ToString(), item, EnSystem.Panda) !=
                        null)
                    {
                        var tmp = await ReceptionBusiness.GetAsync(ContextGuid, item, EnSystem.Panda);
                        if (tmp != null)
                        {
                            res.AddReturnedValue(await tmp.RemoveAsync(EnSystem.Panda), ReturnedState.None, nameof(RemoveReceptionAsync));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(RemoveReceptionAsync));
            }

            return res;
        }

        /// <summary>
        /// Mirrors RemoveReceptionAsync for Pardakht: it checks existence in the target year, then
        /// reloads and removes from the source. The true argument is passed unchanged to both
        /// lookups.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> RemovePardakhtAsync(List<Guid> lstGuid)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                if (!(lstGuid?.Any() ?? false))
                    return res;

                foreach (var item in lstGuid)
                {
                    if (await PardakhtBusiness.GetAsync(SelectedMaliYear.Guid.ToString(), item, true) != null)
                    {
                        var tmp = await PardakhtBusiness.GetAsync(ContextGuid, item, true);
                        if (tmp != null)
                        {
                            res.AddReturnedValue(await tmp.RemoveAsync(EnSystem.Panda), ReturnedState.None, nameof(RemovePardakhtAsync));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(RemovePardakhtAsync));
            }

            return res;
        }

        /// <summary>
        /// Sends every Enteghal document in the source context, with no date range or status
        /// filter. It returns straight after a transfer error, so removal happens only after a
        /// clean transfer.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> TransferEnteghalAsync()
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var lst = new List<Tuple<Document, Guid, object>>();


                var listDoc = await DepEnteghalBusiness.GetAllAsync(ContextGuid);
                if (listDoc?.Any() ?? false)
                {
                    foreach (var item in listDoc)
                    {
                        if ((item?.Guid ?? Guid.Empty) != Guid.Empty)
                            lst.Add(new Tuple<Document, Guid, object>(Document.Enteghal, item.Guid, null));
                    }


                    var config = new DataTransmitterConfing()
                    {
                        AskQuestion = false,
                        Owner = this.Owner,
                        ListData = lst,
                        ListValidation = null,
                        SelectedMaliYear = SelectedMaliYear,
                        SelectMaliYear = false
                    };
                    var dataTransmitter = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                    res.AddReturnedValue(await dataTransmitter.StartTransferAsync(), ReturnedState.None,
                        nameof(TransferEnteghalAsync));

                    if (res.HasError)
                        return res;

                    if (RemoveDocumentAfterTransfer)
                    {
                        foreach (var item in listDoc)
                        {
                            // Each original is reloaded from the source by guid, and one that no
                            // longer loads is skipped.
                            var enteghal = await DepEnteghalBusiness.GetAsync(ContextGuid, item.Guid);
                            if (enteghal != null)
                            {
                                res.AddReturnedValue(await enteghal.RemoveAsync(EnSystem.Panda), ReturnedState.None, nameof(TransferEnteghalAsync));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferEnteghalAsync));
            }


            return res;
        }

        /// <summary>
        /// eftetahiyeGuid picks one of two modes. Null gives a date- and status-filtered batch. Any
        /// other value sends only that document with ReverseAnbarGardani set, and since only null
        /// equals default for a Guid?, Guid.Empty counts as a value. Only batch mode can remove
        /// originals, because single mode clears listDoc.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> TransferAnbarGardaniAsync(Guid? eftetahiyeGuid = default, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var lst = new List<Tuple<Document, Guid, object>>();

                var listDoc = new List<PrdAnbarGardaniReportBusiness>();
                if (eftetahiyeGuid == default)
                {
                    var filter = new AnbarGardaniFilter()
                    {
                        DateFrom = DateFrom,
                        DateTo = DateTo
                    };
                    // The batch query honours token, while the transmitter and removal calls below
                    // do not receive it.
                    listDoc = await PrdAnbarGardaniBusiness.GetAllAsync(ContextGuid, filter, token);
                    // A non-null SanadStatusId keeps matching StatusId values, and ToList keeps
                    // listDoc a List for the removal loop.
                    if (AnbarGardani?.SanadStatusId != default)
                        listDoc = listDoc?.Where(q => q.StatusId == AnbarGardani.SanadStatusId.Value).ToList();


                    // An empty batch returns before a transmitter is created.
                    if (!(listDoc?.Any() ?? false))
                        return res;


                    foreach (var item in listDoc)
                    {
                        if ((item?.Guid ?? Guid.Empty) != Guid.Empty)
                            lst.Add(new Tuple<Document, Guid, object>(Document.AnbarGardani, item.Guid, null));
                    }
                }
                else
                {
                    // Clearing listDoc keeps the single opening document out of the removal loop
                    // below.
                    listDoc = null;
                    lst.Add(new Tuple<Document, Guid, object>(Document.AnbarGardani, eftetahiyeGuid.Value, null));
                }

                var config = new DataTransmitterConfing()
                {
                    AskQuestion = false,
                    Owner = this.Owner,
                    ListData = lst,
                    ListValidation = null,
                    SelectedMaliYear = SelectedMaliYear,
                    SelectMaliYear = false,
                };

                // Single mode also marks the config to reverse the anbar gardani and sets a fixed
                // description text on it.
                if (eftetahiyeGuid != default)
                {
                    config.ReverseAnbarGardani = true;
                    config.AnbarGardaniDescription = "انبارگردانی ابتدای دوره";
                }

                var dataTransmitter = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                res.AddReturnedValue(await dataTransmitter.StartTransferAsync(), ReturnedState.None, nameof(TransferAnbarGardaniAsync));

                // Stops here when the transfer reported an error or when removal is off.
                if (res.HasError || !RemoveDocumentAfterTransfer)
                    return res;

                // Single mode turns the cleared list into an empty one, so the loop runs zero
                // times.
                if (listDoc == null)
                    listDoc = new List<PrdAnbarGardaniReportBusiness>();

                foreach (var item in listDoc)
                {
                    // Each batch document is reloaded from the source, and any guid that no longer
                    // resolves is skipped.
                    if (await PrdAnbarGardaniBusiness.GetAsync(ContextGuid, item.Guid) is { } doc)
                    {
                        res.AddReturnedValue(await doc.RemoveAsync(EnSystem.Panda),
                                    ReturnedState.None, nameof(TransferAnbarGardaniAsync));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferAnbarGardaniAsync));
            }

            return res;
        }

        /// <summary>
        /// Sends every Tolid report in the source context, with no date or status filter, and after
        /// an error-free transfer removes each original that still loads when removal is on.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> TransferTolidAsync()
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var lst = new List<Tuple<Document, Guid, object>>();

                var listDoc = await TolidBusiness.GetAllReportAsync(ContextGuid);
                if (listDoc?.Any() ?? false)
                {
                    foreach (var item in listDoc)
                    {
                        if ((item?.Guid ?? Guid.Empty) != Guid.Empty)
                            lst.Add(new Tuple<Document, Guid, object>(Document.Tolid, item.Guid, null));
                    }

                    var config = new DataTransmitterConfing()
                    {
                        AskQuestion = false,
                        Owner = this.Owner,
                        ListData = lst,
                        ListValidation = null,
                        SelectedMaliYear = SelectedMaliYear,
                        SelectMaliYear = false,
                    };
                    var dataTransmitter = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                    res.AddReturnedValue(await dataTransmitter.StartTransferAsync(), ReturnedState.None,
                        nameof(TransferTolidAsync));
                    if (res.HasError)
                        return res;

                    if (RemoveDocumentAfterTransfer)
                    {
                        foreach (var item in listDoc)
                        {
                            var tolid = await TolidBusiness.GetAsync(ContextGuid, item.Guid);
                            if (tolid != null)
                            {
                                res.AddReturnedValue(await tolid.RemoveAsync(EnSystem.Panda), ReturnedState.None, nameof(TransferTolidAsync));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferTolidAsync));
            }


            return res;
        }

        /// <summary>
        /// Fetches every distribution list, then applies DateFrom and DateTo itself against DateM,
        /// inclusive at both ends. If DateTo holds midnight of some day, a list dated later on that
        /// same day is excluded, because the comparison uses the full timestamp. No status filter
        /// is applied.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> TransferTozieListAsync()
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var lst = new List<Tuple<Document, Guid, object>>();

                var listDoc = await TozieListBusiness.GetAllAsync(ContextGuid);
                if (DateFrom != null)
                    listDoc = listDoc?.Where(q => q.DateM >= DateFrom.Value);
                if (DateTo != null)
                    listDoc = listDoc?.Where(q => q.DateM <= DateTo.Value);


                // The filtered sequence is deferred, so it is evaluated by Any, by the queue loop
                // and again by the removal loop.
                if (listDoc?.Any() ?? false)
                {
                    foreach (var item in listDoc)
                    {
                        if ((item?.Guid ?? Guid.Empty) != Guid.Empty)
                            lst.Add(new Tuple<Document, Guid, object>(Document.ListTozie, item.Guid, null));
                    }

                    var config = new DataTransmitterConfing()
                    {
                        AskQuestion = false,
                        Owner = this.Owner,
                        ListData = lst,
                        ListValidation = null,
                        SelectedMaliYear = SelectedMaliYear,
                        SelectMaliYear = false,
                    };
                    var dataTransmitter = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                    res.AddReturnedValue(await dataTransmitter.StartTransferAsync(), ReturnedState.None,
                        nameof(TransferTozieListAsync));
                    if (res.HasError)
                        return res;

                    if (RemoveDocumentAfterTransfer)
                    {
                        foreach (var item in listDoc)
                        {
                            var list = await TozieListBusiness.GetAsync(ContextGuid, item.Guid);
                            if (list != null)
                            {
                                // Removal here calls RemoveAsync with no arguments, unlike the
                                // EnSystem.Panda calls in the other steps.
                                res.AddReturnedValue(await list.RemoveAsync(), ReturnedState.None, nameof(TransferTozieListAsync));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferTozieListAsync));
            }


            return res;
        }

        /// <summary>
        /// Batch mode (null or Guid.Empty) sends every sanad in the date range, optionally filtered
        /// by status, and puts SanadNo into the payload slot. Single mode sends just the given guid
        /// with no payload. This is the only step that starts its transmitter with a
        /// DataTransmitterHandleUi, and only batch mode removes originals.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> TransferSanadAsync(Guid? sanadEftetahGuid = null)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var lst = new List<Tuple<Document, Guid, object>>();

                IEnumerable<SanadReportBusiness> list = null;
                if (sanadEftetahGuid == null || sanadEftetahGuid == Guid.Empty)
                {
                    var filter = new SanadFilter()
                    {
                        DateFrom = DateFrom,
                        DateTo = DateTo
                    };
                    list = await SanadBusiness.GetAllAsync(ContextGuid, filter);
                    // An empty date-range result returns before a transmitter is created.
                    if (!(list?.Any() ?? false))
                        return res;

                    // A SanadStatusId of null or 0 means no status filter here, unlike the order
                    // steps. For example, 5 keeps only sanads with StatusId 5.
                    if ((Sanad?.SanadStatusId ?? 0) != 0)
                        list = list.Where(q => q.StatusId == Sanad.SanadStatusId.Value);

                    foreach (var item in list)
                    {
                        lst.Add(new Tuple<Document, Guid, object>(Document.Sanad, item.Guid, item.SanadNo));
                    }
                }
                else
                {
                    // A null list makes the removal loop iterate an empty list, so the single
                    // sanad is never removed.
                    list = null;
                    lst.Add(new Tuple<Document, Guid, object>(Document.Sanad, sanadEftetahGuid.Value, null));
                }

                var config = new DataTransmitterConfing()
                {
                    AskQuestion = false,
                    Owner = this.Owner,
                    ListData = lst,
                    ListValidation = null,
                    SelectedMaliYear = SelectedMaliYear,
                    SelectMaliYear = false,
                };
                var dataTransmitter = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                res.AddReturnedValue(await dataTransmitter.StartTransferAsync(new DataTransmitterHandleUi()),
                    ReturnedState.None, nameof(TransferSanadAsync));
                if (res.HasError)
                    return res;

                if (RemoveDocumentAfterTransfer)
                {
                    foreach (var item in list ?? new List<SanadReportBusiness>())
                    {
                        // The source sanad is reloaded by guid, falling back to its SanadNo. When
                        // neither lookup finds it, that sanad is skipped.
                        var sanad = await SanadBusiness.GetAsync(ContextGuid, item.Guid);
                        if (sanad == null)
                        {
                            sanad = await SanadBusiness.GetAsync(ContextGuid, item.SanadNo);
                            if (sanad == null)
                                continue;
                        }

                        // Every distinct (guid, Document) pair behind the detail rows gets its own
                        // RemoveAsync call, with Item2 as the Document and Item1 as the guid. For
                        // example, six rows referencing three distinct pairs give three calls, and
                        // a sanad without detail rows gives none. The arguments 1, "" and default
                        // pass through unchanged.
                        var lstDoc = sanad.ListSanad_Det.Select(q => q.AsGuidAsType).Distinct().ToList();
                        foreach (var itemDoc in lstDoc)
                        {
                            res.AddReturnedValue(await sanad.RemoveAsync(EnSystem.Panda, 1, "", default, new[]
                                        {
                                            new Tuple<Document, Guid>(itemDoc.Item2, itemDoc.Item1)
                                        }),
                                    ReturnedState.None, nameof(TransferSanadAsync));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferSanadAsync));
            }


            return res;
        }

        /// <summary>
        /// Takes the source cheque snapshot as of DateFrom and drops three statuses. It stamps each
        /// remaining item's AvalDoreDate with DateFrom and sends the item itself as the payload,
        /// keyed by ChequeGuid. DateFrom must be set, and this step never removes anything.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> TransferChequeMAsync()
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var lst = new List<Tuple<Document, Guid, object>>();

                var listDoc = await ChequeMOperationBusiness.GetChequeIntstantAsync(ContextGuid, DateFrom.Value);
                // Cheques with status Equise, Sent or batelshode are excluded before queuing; all
                // other statuses go through.
                listDoc = listDoc?.Where(q => q.Status != ENUMCheck.Equise && q.Status != ENUMCheck.Sent && q.Status != ENUMCheck.batelshode).ToList();

                // An empty snapshot returns before a transmitter is created.
                if (!(listDoc?.Any() ?? false))
                    return res;

                foreach (var item in listDoc)
                {
                    // AvalDoreDate is written onto the fetched objects before they are queued, so
                    // the transmitter receives them already carrying DateFrom.
                    item.AvalDoreDate = DateFrom.Value;
                    lst.Add(new Tuple<Document, Guid, object>(Document.ChequeM, item.ChequeGuid, item));
                }

                var config = new DataTransmitterConfing()
                {
                    AskQuestion = false,
                    Owner = this.Owner,
                    ListData = lst,
                    ListValidation = null,
                    SelectedMaliYear = SelectedMaliYear,
                    SelectMaliYear = false,
                };
                var dataTransmitter = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                res.AddReturnedValue(await dataTransmitter.StartTransferAsync(), ReturnedState.None,
                    nameof(TransferChequeMAsync));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferChequeMAsync));
            }


            return res;
        }

        /// <summary>
        /// For each reception cheque, it loads that cheque's operations in the date range and
        /// filters them by status (null or 0 skips the filter). It orders them by Ordinal and
        /// copies each into the target context through the mapper and SaveFromWebAsync, without
        /// going through DataTransmitter. Originals are removed per cheque when removal is on and
        /// nothing has failed so far.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> TransferChequeMOperationAsync()
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var listDoc = await ReceptionCheckBusiness.GetAllAsync(ContextGuid, new ReceptionChequeFilter());
                if (!(listDoc?.Any() ?? false))
                    return res;

                // The destination context key. Its cache must already exist, which TransferAsync
                // ensures through InitCacheAsync.
                string newContextGuid = SelectedMaliYear.Guid.ToString();
                foreach (var item in listDoc)
                {
                    var filter = new ChequeMOperationFilter()
                    {
                        DateFrom = DateFrom,
                        DateTo = DateTo,
                        ChequeGuid = item.Guid
                    };
                    var listOperation = await ChequeMOperationBusiness.GetAllAsync(ContextGuid, filter);
                    if ((ChequeMOperation?.SanadStatusId ?? 0) != 0)
                        listOperation = listOperation?.Where(q => q.StatusId == ChequeMOperation.SanadStatusId.Value);

                    if (listOperation?.Any() ?? false)
                    {
                        // Operations are saved in Ordinal order, and the removal list collects
                        // guids from this ordered, filtered sequence.
                        listOperation = listOperation.OrderBy(q => q.Ordinal);
                        foreach (var dr in listOperation)
                        {
                            // Any operation dated outside the range throws. The catch turns that
                            // into an error, and the remaining operations and cheques are not
                            // processed; nothing here undoes saves made earlier.
                            if ((DateFrom.HasValue && dr.DateM < DateFrom) || (DateTo.HasValue && dr.DateM > DateTo))
                                throw new ArgumentException($"ChequeMOperation \r\n Operation Date is :{dr.DateM} \r\n DateFrom: {DateFrom} \r\n DateTo: {DateTo}");

                            // A new business object bound to the target context is filled from dr
                            // by the mapper and then saved there.
                            var copyOtherContext = await ChequeMOperationMapper.Instance.MapAsync(newContextGuid, dr, new ChequeMOperationBusiness(newContextGuid));
                            res.AddReturnedValue(await copyOtherContext.SaveFromWebAsync(EnSystem.Panda),
                                    ReturnedState.None, nameof(TransferChequeMOperationAsync));
                        }

                        // res accumulates across all cheques, so once any save fails, no later
                        // cheque's operations are removed. Cheques whose operations were already
                        // removed stay removed.
                        if (!res.HasError && RemoveDocumentAfterTransfer)
                            res.AddReturnedValue(await RemoveChequeMSanadsAsync(listOperation.Select(q => q.Guid).ToList()),
                                ReturnedState.None, nameof(TransferChequeMOperationAsync));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferChequeMOperationAsync));
            }


            return res;
        }

        /// <summary>
        /// Reloads each operation guid from the source context and removes it with EnSystem.Panda
        /// and true. Guids that no longer load are skipped, and a null or empty list returns an
        /// empty result.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> RemoveChequeMSanadsAsync(List<Guid> operationGuids)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                if (!(operationGuids?.Any() ?? false))
                    return res;

                foreach (var item in operationGuids)
                {
                    var tmp = await ChequeMOperationBusiness.GetAsync(ContextGuid, item);
                    if (tmp != null)
                    {
                        res.AddReturnedValue(await tmp.RemoveAsync(EnSystem.Panda, true), ReturnedState.None, nameof(RemoveChequeMSanadsAsync));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(RemoveChequeMSanadsAsync));
            }


            return res;
        }

        /// <summary>
        /// Mirrors TransferChequeMAsync for the ChequeSh snapshot as of DateFrom, excluding the
        /// Ebtal and Sent statuses. It stamps AvalDoreDate and sends each item as the payload.
        /// DateFrom must be set, and nothing is removed.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> TransferChequeShAsync()
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var lst = new List<Tuple<Document, Guid, object>>();

                var listDoc = await ChequeShOperationBusiness.GetChequeIntstantAsync(ContextGuid, DateFrom.Value);
                listDoc = listDoc?.Where(q => q.Status != ENCheckSHStatus.Ebtal && q.Status != ENCheckSHStatus.Sent).ToList();

                if (!(listDoc?.Any() ?? false))
                    return res;

                foreach (var item in listDoc)
                {
                    item.AvalDoreDate = DateFrom.Value;
                    lst.Add(new Tuple<Document, Guid, object>(Document.ChequeSh, item.ChequeGuid, item));
                }

                var config = new DataTransmitterConfing()
                {
                    AskQuestion = false,
                    Owner = this.Owner,
                    ListData = lst,
                    ListValidation = null,
                    SelectedMaliYear = SelectedMaliYear,
                    SelectMaliYear = false,
                };
                var dataTransmitter = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                res.AddReturnedValue(await dataTransmitter.StartTransferAsync(), ReturnedState.None,
                    nameof(TransferChequeShAsync));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferChequeShAsync));
            }


            return res;
        }

        /// <summary>
        /// Mirrors TransferChequeMOperationAsync over payment cheques: it applies the same range,
        /// status and Ordinal handling and saves directly into the target context. An operation
        /// outside the range throws and ends the loop, and removal depends on res having no error
        /// from any earlier cheque.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> TransferChequeShOperationAsync()
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var listDoc = await PardakhtCheckShBusiness.GetAllAsync(ContextGuid, new PardakhtChequeFilter());
                if (!(listDoc?.Any() ?? false))
                    return res;

                string newContextGuid = SelectedMaliYear.Guid.ToString();
                foreach (var item in listDoc)
                {
                    var filter = new ChequeShOperationFilter()
                    {
                        DateFrom = DateFrom,
                        DateTo = DateTo,
                        ChequeGuid = item.Guid
                    };
                    var listOperation = await ChequeShOperationBusiness.GetAllAsync(ContextGuid, filter);
                    if ((ChequeShOperation?.SanadStatusId ?? 0) != 0)
                        listOperation = listOperation?.Where(q => q.StatusId == ChequeShOperation.SanadStatusId.Value);


                    if (listOperation?.Any() ?? false)
                    {
                        listOperation = listOperation.OrderBy(q => q.Ordinal);
                        foreach (var dr in listOperation)
                        {
                            // As in the ChequeM variant, an out-of-range operation aborts the rest
                            // of this method through the catch.
                            if ((DateFrom.HasValue && dr.DateM < DateFrom) || (DateTo.HasValue && dr.DateM > DateTo))
                                throw new ArgumentException($"ChequeShOperation \r\n Operation Date is :{dr.DateM} \r\n DateFrom: {DateFrom} \r\n DateTo: {DateTo}");

                            var copyOtherContext = await ChequeShOperationMapper.Instance.MapAsync(newContextGuid, dr, new ChequeShOperationBusiness(newContextGuid));
                            res.AddReturnedValue(await copyOtherContext.SaveFromWebAsync(EnSystem.Panda),
                                    ReturnedState.None, nameof(TransferChequeShOperationAsync));
                        }

                        if (!res.HasError && RemoveDocumentAfterTransfer)
                            res.AddReturnedValue(await RemoveChequeShSanadsAsync(listOperation.Select(q => q.Guid).ToList()),
                                ReturnedState.None, nameof(TransferChequeShOperationAsync));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferChequeShOperationAsync));
            }


            return res;
        }

        /// <summary>
        /// Reloads each operation guid from the source and removes it with a RemoveAsync call that
        /// takes no arguments. Missing guids are skipped, and a null or empty list returns an empty
        /// result.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> RemoveChequeShSanadsAsync(List<Guid> operationGuids)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                if (!(operationGuids?.Any() ?? false))
                    return res;

                foreach (var item in operationGuids)
                {
                    var tmp = await ChequeShOperationBusiness.GetAsync(ContextGuid, item);
                    if (tmp != null)
                    {
                        res.AddReturnedValue(await tmp.RemoveAsync(), ReturnedState.None, nameof(RemoveChequeShSanadsAsync));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(RemoveChequeShSanadsAsync));
            }


            return res;
        }

        /// <summary>
        /// Moves base information into the target year. Validation and the main transfer each stop
        /// the method on error. After that, the cashier copy, the metadata steps and three settings
        /// writes all run, and their errors only accumulate.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> TransferDataAsync(CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // ChequeMDate is one month before now with the time cut off. A run at 14:30 on the
                // 15th gives 00:00 on the 15th of the previous month, and AddMonths clamps to the
                // month's last day, so the 31st falls back to the 30th after a 30-day month.
                var config = new clsTransferConfig(ContextGuid, Owner)
                {
                    EntitiesConfig = this.BaseInformationConfig,
                    ChequeMDate = DateTime.Now.AddMonths(-1).Date,
                    NewYearConnectionString = SelectedMaliYear.ConnectionString,
                    ContextGuidTransferMaliYear = SelectedMaliYear.Guid.ToString()
                };

                // CheckValidation runs on BaseInformationConfig itself, which TransferAsync has
                // already checked for null.
                res.AddReturnedValue(BaseInformationConfig.CheckValidation(), ReturnedState.None,
                    nameof(TransferDataAsync));
                if (res.HasError)
                    return res;


                res.AddReturnedValue(await config.TransferDataAsync(), ReturnedState.None,
                    nameof(TransferDataAsync));
                if (res.HasError)
                    return res;

                // Sets the target context's current cashier to the source context's current
                // cashier guid.
                await EntityCache.Business.Accounting.CashierBusiness.SetCurrentCashierAsync(SelectedMaliYear.Guid.ToString(), EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierGuid(ContextGuid));

                // Metadata is truncated before the customer and product metadata transfers run,
                // and each of the three results is added without stopping on error.
                res.AddReturnedValue(await config.TruncateMetaDataAsync(), ReturnedState.None,
                    nameof(TransferDataAsync));
                res.AddReturnedValue(await config.TransferCustomerMetaDataAsync(), ReturnedState.None,
                    nameof(TransferDataAsync));
                res.AddReturnedValue(await config.TransferProductMetaDataAsync(), ReturnedState.None,
                    nameof(TransferDataAsync));

                // Three named flags are written into the target year's local settings, through its
                // own connection string, with the value "True" from bool.ToString. Token is passed
                // only to these writes in this method.
                res.AddReturnedValue(await JallaLio.Persistence.Repositories.LocalSettingPersistenceRepository.SaveAsync(SelectedMaliYear.Guid.ToString(), SelectedMaliYear.ConnectionString,
                        "InsertAccounts", true.ToString(), token: token),
                    ReturnedState.None, nameof(TransferDataAsync));
                res.AddReturnedValue(await JallaLio.Persistence.Repositories.LocalSettingPersistenceRepository.SaveAsync(SelectedMaliYear.Guid.ToString(), SelectedMaliYear.ConnectionString,
                        "FixReceptionCheque", true.ToString(), token: token),
                    ReturnedState.None, nameof(TransferDataAsync));

                res.AddReturnedValue(await JallaLio.Persistence.Repositories.LocalSettingPersistenceRepository.SaveAsync(SelectedMaliYear.Guid.ToString(), SelectedMaliYear.ConnectionString,
                        "InsertViewSanadDetailCovers14", true.ToString(), token: token),
                    ReturnedState.None, nameof(TransferDataAsync));
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, nameof(TransferDataAsync));
            }

            return res;
        }
        #endregion
    }
}
