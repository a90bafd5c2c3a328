/*
 * Moves documents and base data from the source context named by ContextGuid into the SqlMaliYears
 * target passed to TransferAsync. TransferAsync is the entry point and must run first, because it
 * sets Owner and SelectedMaliYear, which the private methods read. It builds the target's entity
 * cache, optionally copies base information, then runs one private transfer method per enabled
 * TransferDocumentConfigDetail flag in a fixed order. Most of those methods read source records
 * filtered by DateFrom, DateTo and an optional SanadStatusId, wrap each Guid in a Tuple<Document,
 * Guid, object>, and hand the list to a DataTransmitter; cheque operations are instead mapped and
 * saved straight into the target context. Every method catches its own exceptions and folds them,
 * with all sub-results, into a ReturnedSaveFuncInfo.
 */
using AccountingDal.Configs.DataTransmitter;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.Assistance.Cache;
using AccountingUi.Authentication;
using AccountingUi.ChequeKhazaneTransfer;
using AccountingUi.Setting;
using AccountingUi.TransferMali.Classes;
using AccountingUi.TransferMali.Classes.Configs;
using EntityCache.Business;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.DarkhastKharid;
using EntityCache.Business.Accounting.DarkhastTahvildari;
using EntityCache.Business.Accounting.Khazane;
using EntityCache.Business.Accounting.Salary;
using EntityCache.Business.Accounting.TaakidList;
using EntityCache.Business.Accounting.TaakidList.TaakidListKhazaneGardan;
using EntityCache.Business.Accounting.TaakidList.TaakidListStatus;
using EntityCache.Business.Accounting.Tavafogh;
using EntityCache.Business.Accounting.TozieList;
using EntityCache.Business.Accounting.Vam.VamKhazaneGardan;
using FormCustom.Cache;
using CYDETO.AccountingUi.WebService.Service.Service;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using RepositoryLib.Repository.Programability.User;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Persistence.Repositories;

namespace AccountingUi.TransferMali
{
    /// <summary>
    /// Holds the user's transfer choices as plain settable properties and carries out the transfer
    /// for one source context; an instance stays tied to the ContextGuid given at construction and
    /// uses it for every source read and removal.
    /// </summary>
    public class TransferDocumentConfig : IHasContext
    {
        /// <summary>
        /// When true, TransferAsync also moves the single Sanad whose Guid is stored as
        /// MaliyearSanadEKhtetamieGuid in the source settings, first forcing its SanadType to
        /// AvalDoreyeManfi.
        /// </summary>
        public bool SanadEftetahiye { get; set; } = false;
        /// <summary>
        /// When true, TransferAsync also moves the single PrdAnbarGardani record whose Guid is
        /// stored as AnbarGardaniEkhtetamiyeGuid in the source settings, sent in reversed mode with
        /// a fixed description.
        /// </summary>
        public bool AnbarGardaniEftetahiye { get; set; } = false;
        /// <summary>
        /// Makes most transfer methods delete the source records they moved, but only when that
        /// method's accumulated result has no error. Receptions and Pardakht records are not
        /// removed inside their own methods; TransferAsync removes them in one pass after all
        /// transfers. The ChequeM and ChequeSh snapshot batches never remove anything.
        /// </summary>
        public bool RemoveDocumentAfterTransfer { get; set; } = false;


        /// <summary>
        /// Optional date window; a null bound leaves that side open. In the comparisons made in
        /// this class both bounds are inclusive. The cheque snapshot methods read DateFrom.Value,
        /// so they need DateFrom set; when it is null they throw InvalidOperationException, which
        /// their catch returns as an error.
        /// </summary>
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        /// <summary>
        /// فروش
        /// </summary>
        public TransferDocumentConfigDetail OrderBuy { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// خرید
        /// </summary>
        public TransferDocumentConfigDetail OrderSell { get; set; } = new TransferDocumentConfigDetail();

        /// <summary>
        /// برگشت از فروش
        /// </summary>
        public TransferDocumentConfigDetail OrderBackBuy { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// برگشت از خرید
        /// </summary>
        public TransferDocumentConfigDetail OrderBackSell { get; set; } = new TransferDocumentConfigDetail();

        /// <summary>
        /// امانی ورود
        /// </summary>
        public TransferDocumentConfigDetail AmaniVorod { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// امانی خروج
        /// </summary>
        public TransferDocumentConfigDetail AmaniKhoroj { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// فاکتور پیش
        /// </summary>
        public TransferDocumentConfigDetail PishFactor { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// هزینه ها
        /// </summary>
        public TransferDocumentConfigDetail Zayeat { get; set; } = new TransferDocumentConfigDetail();


        /// <summary>
        /// دریافت نقدی
        /// </summary>
        public TransferDocumentConfigDetail Reception { get; set; } = new TransferDocumentConfigDetail();

        /// <summary>
        /// پرداخت نقدی
        /// </summary>
        public TransferDocumentConfigDetail Pardakht { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// عملیات وصولی چک من
        /// </summary>
        public TransferDocumentConfigDetail ChequeMOperation { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// عملیات پرداخت چک من
        /// </summary>
        public TransferDocumentConfigDetail ChequeShOperation { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// عملیات وصولی چک من
        /// </summary>
        public TransferDocumentConfigDetail ChequeM { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// عملیات پرداخت چک من
        /// </summary>
        public TransferDocumentConfigDetail ChequeSh { get; set; } = new TransferDocumentConfigDetail();

        /// <summary>
        /// انتقال حساب ها
        /// </summary>
        public TransferDocumentConfigDetail Enteghal { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// انبارگردانی
        /// </summary>
        public TransferDocumentConfigDetail AnbarGardani { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// تولید
        /// </summary>
        public TransferDocumentConfigDetail Tolid { get; set; } = new TransferDocumentConfigDetail();
        /// <summary>
        /// لیست تخصیص
        /// </summary>
        public TransferDocumentConfigDetail ListTozie { get; set; } = new TransferDocumentConfigDetail();

        /// <summary>
        /// سند
        /// </summary>
        public TransferDocumentConfigDetail Sanad { get; set; } = new TransferDocumentConfigDetail();
        #region BaseInformation
        /// <summary>
        /// Base data selection. When null, TransferAsync skips TransferDataAsync entirely; when
        /// set, its CheckValidation must pass before anything is copied.
        /// </summary>
        public Classes.Configs.clsTransferEntitiesConfig BaseInformationConfig { get; set; }


        /// <summary>
        /// Target of the transfer, set only by TransferAsync. Its Guid string is the key of the
        /// target cache and the context passed to target-side reads and mappers, so any method
        /// reached before TransferAsync would find it null.
        /// </summary>
        public SqlMaliYears SelectedMaliYear { get; private set; }
        /// <summary>
        /// Form handed to every DataTransmitter config and to cache initialisation; also set only
        /// by TransferAsync.
        /// </summary>
        public CacheBaseForm Owner { get; private set; }

        /// <summary>
        /// Source context key used for all reads of records to transfer and for removing them
        /// afterwards.
        /// </summary>
        public string ContextGuid { get; private set; }
        public TransferDocumentConfig(string contextGuid)
        {
            // No other state is set here, so the instance can hold its settings long before
            // TransferAsync supplies the target.
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Builds the target's entity cache only once. If a cache keyed by the selected year's Guid
        /// string already exists, it does nothing and returns an empty result. Otherwise it creates
        /// a UI aggregator for the source context with a TransferDefault(false) and initialises the
        /// cache with caching on. Target-side reads in this class, such as those in
        /// RemoveReceptionAsync and RemovePardakhtAsync, use that same Guid string as their
        /// context.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> InitCacheAsync(string version)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // TransferAsync rejects a null year before calling, so reaching here with null
                // just yields an empty, error-free result.
                if (SelectedMaliYear == null)
                    return res;

                // The existence check makes a second TransferAsync on an already initialised year
                // skip this costly step.
                if (EntityCache.ClsCache.GetCache(SelectedMaliYear.Guid.ToString()) == null)
                {
                    var ui = new UserInterfaceAggregator(ContextGuid, ENSource.FromUI, Owner)
                    {
                        TransferDefault = new PacketParser.DefaultsCoding.TransferDefault(false)
                    };
                    // The target's connection string and the caller's version go straight to the
                    // cache initialiser; Owner is passed twice, once directly and once through the
                    // aggregator.
                    var cache = await EntityCachConfigAccounting.InitAsync(SelectedMaliYear.Guid.ToString(), SelectedMaliYear.ConnectionString, version, cacheOff: false, Owner, ui: ui);
                    // Merging the init result lets a failed cache build show up as HasError, which
                    // TransferAsync treats as fatal.
                    res.AddReturnedValue(cache);
                    if (res.HasError)
                        return res;
                }
            }
            catch (Exception ex)
            {
                // Logs through Serilog with an empty message template, then folds the exception
                // into the result so the caller gets an error result instead of an exception.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
        /// <summary>
        /// Runs the whole transfer. Cache init and base-data transfer act as gates: an error from
        /// either returns at once. After that each enabled document kind runs in turn and its
        /// result is merged, so a failure in one kind is recorded but does not stop the kinds after
        /// it. Cheque snapshots go first, then receptions and Pardakht, cheque operations, the
        /// order kinds, Enteghal, AnbarGardani, Tolid, ListTozie and Sanad. The token reaches only
        /// TransferDataAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferAsync(CacheBaseForm owner, SqlMaliYears _selectedMaliYear, string version, CancellationToken token = default(CancellationToken))
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // These must be assigned before InitCacheAsync, which reads both.
                Owner = owner;
                SelectedMaliYear = _selectedMaliYear;
                // A null year gives an error result before any cache is touched.
                if (SelectedMaliYear == null)
                {
                    res.AddError("سال مالی انتخاب شده معتبر نمی باشد");
                    return res;
                }

                // Cache init must succeed before anything reads or writes the target.
                res.AddReturnedValue(await InitCacheAsync(version));
                if (res.HasError)
                    return res;

                // Base information is copied before any documents.
                if (BaseInformationConfig != null)
                {
                    res.AddReturnedValue(await TransferDataAsync(token));
                }

                // Only cache init or base-data failures can be in res here, so an error at this
                // point stops the run before any document moves.
                if (res.HasError)
                    return res;

                // Settings come from the source context; they hold the Guids of the single Sanad
                // and PrdAnbarGardani records used by the next two blocks.
                var setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);

                // The opening steps run before the per-kind batches and do not depend on the
                // TransferDocument flags.
                if (SanadEftetahiye)
                {
                    var sanadGuid = setting.MaliYearSettings.MaliyearSanadEKhtetamieGuid;
                    // Guid.Empty means no document is recorded; the step is then skipped without
                    // adding an error.
                    if (sanadGuid != Guid.Empty)
                    {
                        var sanad = await EntityCache.Business.SanadBusiness.GetAsync(ContextGuid, sanadGuid);

                        // A stored Guid that no longer loads is skipped silently.
                        if (sanad != null)
                        {
                            // The type is rewritten and saved in the source before the transfer,
                            // so the target receives the document as AvalDoreyeManfi; a document
                            // that already has that type is sent without a save.
                            if (sanad.SanadType != SanadType.AvalDoreyeManfi)
                            {
                                sanad.SanadType = SanadType.AvalDoreyeManfi;
                                // The cover list is fetched before saving and handed to SaveAsync
                                // so the save keeps it.
                                var list = await sanad.GetSanadCoverListAsync(EnSystem.FromWeb);
                                // Saved with recordWithInformation off and sanadFromEKhtetam on,
                                // with a (Sanad, Guid) pair naming this document.
                                res.AddReturnedValue(await sanad.SaveAsync(EnSystem.FromCache, default, recordWithInformation: false,sanadFromEKhtetam:true,"", list, new Tuple<Document, Guid>(Document.Sanad, sanad.Guid)));
                            }
                            // Runs even if the save above reported an error, because res is not
                            // checked between the two calls.
                            res.AddReturnedValue(await TransferSanadAsync(sanadGuid));
                        }
                    }
                }

                // Runs independently of SanadEftetahiye; both, either or neither may be set.
                if (AnbarGardaniEftetahiye)
                {
                    var anbarGardaniGuid = setting.MaliYearSettings.AnbarGardaniEkhtetamiyeGuid;
                    if (anbarGardaniGuid != Guid.Empty)
                    {
                        // Passing the Guid puts TransferAnbarGardaniAsync in its single-record
                        // mode, which sends the record reversed and never removes it from the
                        // source.
                        res.AddReturnedValue(await TransferAnbarGardaniAsync(anbarGardaniGuid));
                    }
                }

                // Filled only when the Reception or Pardakht batch runs; otherwise they stay null,
                // and the remove methods treat null as nothing to do.
                List<Guid> _listReceptionGuid = null;
                List<Guid> _listPardakhtGuid = null;
 
           


                // Cheque snapshots taken as of DateFrom are sent before any cash or cheque
                // operation batches.
                if (ChequeM.TransferDocument)
                    res.AddReturnedValue(await TransferChequeMAsync());

                // The ChequeSh snapshot follows the same rules as ChequeM.
                if (ChequeSh.TransferDocument)
                    res.AddReturnedValue(await TransferChequeShAsync());

                // Receptions are transferred here but removed only at the end of the run.
                if (Reception.TransferDocument)
                {
                    // The Guid list is kept even if the transfer reported an error. With
                    // RemoveDocumentAfterTransfer set, the end-of-run removal still receives these
                    // Guids, and RemoveReceptionAsync then removes only those it finds in the
                    // target.
                    var resAsync = await TransferReceptionAsync();
                    _listReceptionGuid = resAsync.value;
                    res.AddReturnedValue(resAsync);
                }
                 
                // Same handling as receptions: transfer now, optional removal at the end.
                if (Pardakht.TransferDocument)
                {
                    var resAsycn = await TransferPardakhtAsync();
                    _listPardakhtGuid = resAsycn.value;
                    res.AddReturnedValue(resAsycn);
                }

                // Cheque operations run after receptions and Pardakht.
                if (ChequeMOperation.TransferDocument)
                    res.AddReturnedValue(await TransferChequeMOperationAsync());

                if (ChequeShOperation.TransferDocument)
                    res.AddReturnedValue(await TransferChequeShOperationAsync());

                // Each order kind runs as its own batch through TransferOrderAsync; the Document
                // value picks which detail's SanadStatusId filters it.
                if (OrderBuy.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.OrderBuy));

                if (OrderSell.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.OrderSell));

                if (OrderBackBuy.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.OrderBackBuy));

                if (OrderBackSell.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.OrderBackSell));

                if (AmaniVorod.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.AmaniVorod));

                if (AmaniKhoroj.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.AmaniKhoroj));

                if (Zayeat.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.Zayeat));

                // The PishFactor flag maps to Document.FactorPish.
                if (PishFactor.TransferDocument)
                    res.AddReturnedValue(await TransferOrderAsync(Document.FactorPish));

               

               

                // The Enteghal batch ignores DateFrom, DateTo and SanadStatusId and sends every
                // DepEnteghal record.
                if (Enteghal.TransferDocument)
                    res.AddReturnedValue(await TransferEnteghalAsync());

                // Called with no Guid, so it uses the date-filtered, removable mode rather than
                // the single-record mode used above.
                if (AnbarGardani.TransferDocument)
                    res.AddReturnedValue(await TransferAnbarGardaniAsync());

                // Like Enteghal, Tolid applies no date or status filter.
                if (Tolid.TransferDocument)
                    res.AddReturnedValue(await TransferTolidAsync());

                // ListTozie filters by date in memory and ignores SanadStatusId.
                if (ListTozie.TransferDocument)
                    res.AddReturnedValue(await TransferTozieListAsync());

                // The general Sanad batch is the last transfer; it runs after all kinds that might
                // create Sanad data.
                if (Sanad.TransferDocument)
                    res.AddReturnedValue(await TransferSanadAsync());

                // Runs after every transfer and without checking res, so these removals also
                // happen when earlier steps failed. Each removes only records that a lookup in the
                // target context can find. Pardakht records are removed before receptions.
                if (RemoveDocumentAfterTransfer)
                {
                    res.AddReturnedValue(await RemovePardakhtAsync(_listPardakhtGuid));
                    res.AddReturnedValue(await RemoveReceptionAsync(_listReceptionGuid));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
         
        #region TransferOrderAsync
        /// <summary>
        /// سفارشات
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TransferOrderAsync(Document orderType)
        {
            // Fetches source orders of one Document kind within the date window, narrows them by
            // the matching detail's SanadStatusId, and sends every non-empty Guid in one
            // DataTransmitter batch; an empty fetch returns an empty result without a batch.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                List<Tuple<Document, Guid, object>> _listData = new List<Tuple<Document, Guid, object>>();

                // The business query applies the date window and FactorType; status filtering
                // happens in memory below.
                var operationList = await EntityCache.Business.OrderBusiness.GetAllAsync(this.ContextGuid, default(EnSystem), new OrderFilter()
                {
                    DateFrom = this.DateFrom,
                    DateTo = this.DateTo,
                    FactorType = orderType
                });

                // Both null and empty fetches skip the whole body, including removal.
                if (operationList != null && operationList.Any())
                {
                    // For each kind, a SanadStatusId of null or 0 keeps every order, and any other
                    // value keeps only orders whose StatusId equals it. For example, with
                    // OrderSell.SanadStatusId = 2, orders with StatusId 1 or 3 are dropped. Every
                    // kind that TransferAsync passes has a case here.
                    switch (orderType)
                    {
                        case Document.OrderBuy:
                            // The null-conditional guards a detail property set to null; the cast
                            // to the value only happens after the non-zero test.
                            if ((OrderBuy?.SanadStatusId ?? 0) == 0)
                            {
                                break;
                            }

                            operationList = operationList?.Where(q => q.StatusId == OrderBuy.SanadStatusId.Value);
                            break;
                        case Document.OrderSell:
                            if ((OrderSell?.SanadStatusId ?? 0) == 0)
                            {
                                break;
                            }

                            operationList = operationList?.Where(q => q.StatusId == OrderSell.SanadStatusId.Value);
                            break;
                        case Document.OrderBackBuy:
                            if ((OrderBackBuy?.SanadStatusId ?? 0) == 0)
                            {
                                break;
                            }

                            operationList = operationList?.Where(q => q.StatusId == OrderBackBuy.SanadStatusId.Value);
                            break;
                        case Document.OrderBackSell:
                            if ((OrderBackSell?.SanadStatusId ?? 0) == 0)
                            {
                                break;
                            }

                            operationList = operationList?.Where(q => q.StatusId == OrderBackSell.SanadStatusId.Value);
                            break;
                        case Document.FactorPish:
                            if ((PishFactor?.SanadStatusId ?? 0) == 0)
                            {
                                break;
                            }

                            operationList = operationList?.Where(q => q.StatusId == PishFactor.SanadStatusId.Value);
                            break;
                        case Document.Zayeat:
                            if ((Zayeat?.SanadStatusId ?? 0) == 0)
                            {
                                break;
                            }

                            operationList = operationList?.Where(q => q.StatusId == Zayeat.SanadStatusId.Value);
                            break;
                        case Document.AmaniVorod:
                            if ((AmaniVorod?.SanadStatusId ?? 0) == 0)
                            {
                                break;
                            }

                            operationList = operationList?.Where(q => q.StatusId == AmaniVorod.SanadStatusId.Value);
                            break;
                        case Document.AmaniKhoroj:
                            if ((AmaniKhoroj?.SanadStatusId ?? 0) == 0)
                            {
                                break;
                            }

                            operationList = operationList?.Where(q => q.StatusId == AmaniKhoroj.SanadStatusId.Value);
                            break;
                    }

                    // The Where is deferred, so this loop enumerates the filtered query, and the
                    // removal loop below enumerates it again.
                    foreach (var operation in operationList)
                    {
                        // Null entries or entries with an empty Guid are left out of the batch.
                        if ((operation?.Guid ?? Guid.Empty) == Guid.Empty)
                            continue;
                        // Orders carry no third-element payload; only the cheque and Sanad batches
                        // fill it.
                        _listData.Add(new Tuple<Document, Guid, object>(orderType, operation.Guid, null));
                    }

                    // Every DataTransmitter batch in this class uses this shape: AskQuestion and
                    // SelectMaliYear false, ListValidation null and SelectedMaliYear as the
                    // target. Only ListData differs, plus two AnbarGardani fields in one case.
                    var config = new DataTransmitterConfing()
                    {
                        AskQuestion = false,
                        Owner = this.Owner,
                        ListData = _listData,
                        ListValidation = null,
                        SelectedMaliYear = this.SelectedMaliYear,
                        SelectMaliYear = false
                    };

                    // The transmitter is created for the source context; the target year travels
                    // inside the config.
                    var transferF = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);

                    // The transfer result is merged before the removal check, so a failed transfer
                    // blocks removal.
                    res.AddReturnedValue(await transferF.StartTransferAsync());

                    // Removal reloads each order by Guid and kind before calling RemoveAsync with
                    // an empty OrderRemoveFilter under UserRoles.Developer. An order that no
                    // longer loads is skipped, and each removal result is merged.
                    if (!res.HasError && RemoveDocumentAfterTransfer)
                    {
                        foreach (var order in operationList)
                        {
                            var ord = await EntityCache.Business.OrderBusiness.GetAsync(ContextGuid, order.Guid, orderType, true);
                            if (ord != null)
                                res.AddReturnedValue(await ord.RemoveAsync(EnSystem.FromCache, new OrderRemoveFilter(), (short)UserRoles.Developer, ""));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        #endregion
        #region TransferReceptionAsync
        private async Task<ReturnedSaveFuncInfoWithValue<List<Guid>>> TransferReceptionAsync()
        {
            // Returns the Guids it queued so that TransferAsync can remove those receptions after
            // every transfer. value starts as an empty list, so an empty source gives an empty
            // list rather than null.
            var res = new ReturnedSaveFuncInfoWithValue<List<Guid>> { value = new List<Guid>() };
            try
            {
                List<Tuple<Document, Guid, object>> _listData = new List<Tuple<Document, Guid, object>>();

                // KhazaneFilter carries only the date window; the status rule is applied below.
                var operationList = await EntityCache.Business.ReceptionBusiness.GetAllAsync(this.ContextGuid, default(EnSystem), new KhazaneFilter()
                {
                    DateFrom = this.DateFrom,
                    DateTo = this.DateTo
                });

                // With nothing fetched, no batch is built and value stays empty.
                if (operationList != null && operationList.Any())
                {
                    // Same status rule as the orders: null or 0 means no filter.
                    if ((Reception?.SanadStatusId ?? 0) != 0)
                    {
                        operationList = operationList?.Where(q => q.StatusId == Reception.SanadStatusId.Value);
                    }
                    // Each accepted Guid goes both into the batch and into the returned list, so
                    // the two always match.
                    foreach (var operation in operationList)
                    {
                        if ((operation?.Guid ?? Guid.Empty) == Guid.Empty)
                            continue;
                        _listData.Add(new Tuple<Document, Guid, object>(Document.Reception, operation.Guid, null));
                        // The Guid is recorded whether or not the later transfer succeeds.
                        res.value.Add(operation.Guid);
                    }


                    // Same fixed DataTransmitter configuration as the other batches.
                    var config = new DataTransmitterConfing()
                    {
                        AskQuestion = false,
                        Owner = this.Owner,
                        ListData = _listData,
                        ListValidation = null,
                        SelectedMaliYear = this.SelectedMaliYear,
                        SelectMaliYear = false
                    };

                    var transfer = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);

                    // No removal here; that is deferred to RemoveReceptionAsync at the end of
                    // TransferAsync.
                    res.AddReturnedValue(await transfer.StartTransferAsync());

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
        #region TransferPardakhtAsync
        private async Task<ReturnedSaveFuncInfoWithValue<List<Guid>>> TransferPardakhtAsync()
        {
            // Same steps as TransferReceptionAsync, applied to Pardakht records, returning the
            // queued Guids for the removal at the end of TransferAsync.
            var res = new ReturnedSaveFuncInfoWithValue<List<Guid>> { value = new List<Guid>() };

            try
            {
                List<Tuple<Document, Guid, object>> _listData = new List<Tuple<Document, Guid, object>>();

                // PardakhtBusiness also takes a KhazaneFilter with only the date window.
                var operationList = await EntityCache.Business.PardakhtBusiness.GetAllAsync(this.ContextGuid, default(EnSystem), new KhazaneFilter()
                {
                    DateFrom = this.DateFrom,
                    DateTo = this.DateTo
                });

                if (operationList != null && operationList.Any())
                {
                    // Same status rule: null or 0 keeps every record.
                    if ((Pardakht?.SanadStatusId ?? 0) != 0)
                    {
                        operationList = operationList?.Where(q => q.StatusId == Pardakht.SanadStatusId.Value);
                    }
                    foreach (var operation in operationList)
                    {
                        if ((operation?.Guid ?? Guid.Empty) == Guid.Empty)
                            continue;
                        _listData.Add(new Tuple<Document, Guid, object>(Document.Pardakht, operation.Guid, null));
                        res.value.Add(operation.Guid);
                    }


                    var config = new DataTransmitterConfing()
                    {
                        AskQuestion = false,
                        Owner = this.Owner,
                        ListData = _listData,
                        ListValidation = null,
                        SelectedMaliYear = this.SelectedMaliYear,
                        SelectMaliYear = false
                    };

                    var transfer = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);

                    // As with receptions, the result is merged here but removal waits for
                    // TransferAsync.
                    res.AddReturnedValue(await transfer.StartTransferAsync());

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
        #region RemoveReceptionAsync
        /// <summary>
        /// Deletes source receptions from the given list, but only those that GetAsync finds in the
        /// target context, the selected year's Guid string; a reception missing from the target
        /// stays in the source. Null or empty input returns an empty result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemoveReceptionAsync(List<Guid> lstGuid)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The != true form covers both a null list and an empty one.
                if (lstGuid?.Any() != true)
                    return res;

                foreach (var item in lstGuid)
                {
                    // A hit in the target context is the condition for deleting the source copy.
                    var GGKGuidHeade = await EntityCache.Business.ReceptionBusiness.GetAsync(SelectedMaliYear.Guid.ToString(), item, EnSystem.FromCache, null, true);

                    if (GGKGuidHeade != null)
                    {
                        // The record to remove is loaded again, this time from the source context.
                        var Gad = await EntityCache.Business.ReceptionBusiness.GetAsync(this.ContextGuid, item, EnSystem.FromCache, null, true);
                        if (Gad != null)
                        {
                            // Removal runs under UserRoles.Developer; each result is merged, so
                            // one failure does not stop the rest.
                            res.AddReturnedValue(await Gad.RemoveAsync(EnSystem.FromCache, true, (short)UserRoles.Developer));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
        #region RemovePardakhtAsync
        /// <summary>
        /// Same two-context check as RemoveReceptionAsync, using PardakhtBusiness and its shorter
        /// GetAsync and RemoveAsync overloads.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemovePardakhtAsync(List<Guid> lstGuid)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (lstGuid?.Any() != true)
                    return res;

                foreach (var item in lstGuid)
                {
                    // Looking up in the target context first means only Pardakht records confirmed
                    // present there are deleted.
                    var GGKGuidHeade = await EntityCache.Business.PardakhtBusiness.GetAsync(SelectedMaliYear.Guid.ToString(), item, true);

                    if (GGKGuidHeade != null)
                    {
                        // The source copy is what gets removed.
                        var Gad = await EntityCache.Business.PardakhtBusiness.GetAsync(this.ContextGuid, item, true);
                        if (Gad != null)
                        {
                            res.AddReturnedValue(await Gad.RemoveAsync(EnSystem.FromCache, (short)UserRoles.Developer));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion 
        #region TransferEnteghalAsync
        /// <summary>
        /// Sends every DepEnteghal record from the source with no date window or status filter.
        /// When RemoveDocumentAfterTransfer is set and the batch had no error, it then removes
        /// them.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TransferEnteghalAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                List<Tuple<Document, Guid, object>> _listData = new List<Tuple<Document, Guid, object>>();

                // Both defaults leave the query unfiltered.
                var operationList = await EntityCache.Business.Accounting.DepEnteghalBusiness.GetAllAsync(this.ContextGuid,default, default);

                if (operationList != null && operationList.Any())
                {
                    foreach (var operation in operationList)
                    {
                        if ((operation?.Guid ?? Guid.Empty) == Guid.Empty)
                            continue;
                        _listData.Add(new Tuple<Document, Guid, object>(Document.DepEnteghal, operation.Guid, null));
                    }
                    var config = new DataTransmitterConfing()
                    {
                        AskQuestion = false,
                        Owner = this.Owner,
                        ListData = _listData,
                        ListValidation = null,
                        SelectedMaliYear = this.SelectedMaliYear,
                        SelectMaliYear = false
                    };
                    var transferF = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                    res.AddReturnedValue(await transferF.StartTransferAsync());

                    // The removal loop reloads each record by Guid and skips those that no longer
                    // load.
                    if (!res.HasError && RemoveDocumentAfterTransfer)
                    {
                        foreach (var item in operationList)
                        {
                            var  obj = await EntityCache.Business.Accounting.DepEnteghalBusiness.GetAsync(ContextGuid, item.Guid);
                            if (obj != null)
                            {
                                res.AddReturnedValue(await obj.RemoveAsync(EnSystem.FromCache, (short)UserRoles.Developer));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
        #region TransferAnbarGardaniAsync
        /// <param name="eftetahiyeGuid">In case of eftetahie documnet</param>
        private async Task<ReturnedSaveFuncInfo> TransferAnbarGardaniAsync(Guid? eftetahiyeGuid = null, CancellationToken token = default(CancellationToken))
        {
            // Has two modes, chosen by eftetahiyeGuid. With null or Guid.Empty, it loads
            // PrdAnbarGardani records in the date window, optionally filters them by status and
            // sends them, then removes them when RemoveDocumentAfterTransfer is set and there is
            // no error. With any other Guid, it sends only that record, with ReverseAnbarGardani
            // set and a fixed description, and never removes it.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                List<Tuple<Document, Guid, object>> _listData = new List<Tuple<Document, Guid, object>>();

                var operationList = new List<EntityCache.Business.Accounting.PrdAnbarGardaniReportBusiness>();

                // Null and Guid.Empty both fall into the filtered mode, because ?? turns null into
                // Guid.Empty before the comparison.
                if ((eftetahiyeGuid ?? Guid.Empty) == Guid.Empty)
                {
                    var filter = new AnbarGardaniFilter()
                    {
                        DateFrom = DateFrom,
                        DateTo = DateTo
                    };
                    // The date window goes to the query; the status rule is applied afterwards.
                    operationList = await EntityCache.Business.Accounting.PrdAnbarGardaniBusiness.GetAllAsync(ContextGuid, filter);
                    if ((AnbarGardani?.SanadStatusId ?? 0) != 0)
                    {
                        // ToList is needed because operationList is a List; it also fixes the set
                        // that the removal loop later walks.
                        operationList = operationList?.Where(q => q.StatusId == AnbarGardani.SanadStatusId.Value)?.ToList();
                    }

                    // An empty result here returns before any DataTransmitter is built.
                    if (operationList?.Any() != true)
                        return res;

                    foreach (var operation in operationList)
                    {
                        if ((operation?.Guid ?? Guid.Empty) == Guid.Empty)
                            continue;
                        _listData.Add(new Tuple<Document, Guid, object>(Document.PrdAnbarGardani, operation.Guid, null));
                    }
                }
                else
                {
                    // Setting the list to null is what leaves the removal loop empty in
                    // single-record mode.
                    operationList = null;
                    // The stored Guid is sent as is, without checking that it loads.
                    _listData.Add(new Tuple<Document, Guid, object>(Document.PrdAnbarGardani, eftetahiyeGuid.Value, null));
                }

                var config = new DataTransmitterConfing()
                {
                    AskQuestion = false,
                    Owner = this.Owner,
                    ListData = _listData,
                    ListValidation = null,
                    SelectedMaliYear = this.SelectedMaliYear,
                    SelectMaliYear = false
                };

                // Same test as the mode choice above, so these two fields are set only in
                // single-record mode.
                if ((eftetahiyeGuid ?? Guid.Empty) != Guid.Empty)
                {
                    config.ReverseAnbarGardani = true;
                    config.AnbarGardaniDescription = "انبارگردانی ابتدای دوره";
                }

                var transfer = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);

                res.AddReturnedValue(await transfer.StartTransferAsync());

                // A transfer error or a disabled removal ends the method here.
                if (res.HasError || !RemoveDocumentAfterTransfer) return res;
                // The ?? fallback turns the null from single-record mode into an empty loop.
                foreach (var item in operationList ?? new List<EntityCache.Business.Accounting.PrdAnbarGardaniReportBusiness>())
                {
                    // Only this lookup receives the token, which is default when called from
                    // TransferAsync.
                    var prdAnbarGardani = await EntityCache.Business.Accounting.PrdAnbarGardaniBusiness.GetAsync(ContextGuid, item.Guid, token);
                    if (prdAnbarGardani != null)
                    {
                        // Removed under UserRoles.Developer; each result is merged.
                        res.AddReturnedValue(await prdAnbarGardani.RemoveAsync(EnSystem.FromCache,(short)UserRoles.Developer));
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
        #region TransferTolidAsync
        /// <summary>
        /// Sends every Tolid record returned by GetAllReportAsync, called with null for both extra
        /// arguments, so no date or status filter applies. Removal follows the same rule as the
        /// other batches: only when the batch had no error.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TransferTolidAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                List<Tuple<Document, Guid, object>> _listData = new List<Tuple<Document, Guid, object>>();

                var operationList = await EntityCache.Business.Accounting.Tolid.TolidBusiness.GetAllReportAsync(this.ContextGuid, null, null);

                // Nothing fetched means no batch and no removal.
                if (operationList != null && operationList.Any())
                {
                    foreach (var operation in operationList)
                    {
                        if ((operation?.Guid ?? Guid.Empty) == Guid.Empty)
                            continue;
                        _listData.Add(new Tuple<Document, Guid, object>(Document.Tolid, operation.Guid, null));
                    }
                    var config = new DataTransmitterConfing()
                    {
                        AskQuestion = false,
                        Owner = this.Owner,
                        ListData = _listData,
                        ListValidation = null,
                        SelectedMaliYear = this.SelectedMaliYear,
                        SelectMaliYear = false
                    };
                    var transferF = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                    res.AddReturnedValue(await transferF.StartTransferAsync());
                    // Each item is reloaded by Guid before removal; items that no longer load are
                    // skipped.
                    if (!res.HasError && RemoveDocumentAfterTransfer)
                    {
                        foreach (var item in operationList)
                        {
                            var obj = await EntityCache.Business.Accounting.Tolid.TolidBusiness.GetAsync(ContextGuid, item.Guid);
                            if (obj != null)
                            {
                                res.AddReturnedValue(await obj.RemoveAsync(EnSystem.FromCache,(short)UserRoles.Developer));
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
        #region TransferTozieListAsync
        /// <summary>
        /// Unlike the other kinds, ListTozie date filtering happens in memory after loading every
        /// record, and no status filter is applied. Both bounds are inclusive: with DateFrom = D1
        /// and DateTo = D2, an item whose DateM equals D1 or D2 passes, and one dated a day after
        /// D2 does not.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TransferTozieListAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                List<Tuple<Document, Guid, object>> _listData = new List<Tuple<Document, Guid, object>>();

                // Loads the full list for the source context; the date filter is applied below.
                var operationList = await EntityCache.Business.Accounting.TozieList.TozieListBusiness.GetAllAsync(this.ContextGuid);

                // The pattern only tests that a value exists; the lambda reads DateFrom again when
                // the sequence is enumerated.
                if (DateFrom is { } valDateFrom)
                    operationList = operationList?.Where(q => q.DateM >= DateFrom.Value);

                // A null bound adds no condition, so leaving both null sends every record.
                if (DateTo is { } valDateTo)
                    operationList = operationList?.Where(q => q.DateM <= DateTo.Value);

                // This single check covers both a null and an empty result.
                if (operationList?.Any() == true)
                {
                    foreach (var operation in operationList)
                    {
                        if ((operation?.Guid ?? Guid.Empty) == Guid.Empty)
                            continue;
                        _listData.Add(new Tuple<Document, Guid, object>(Document.ListTozie, operation.Guid, null));
                    }
                    var config = new DataTransmitterConfing()
                    {
                        AskQuestion = false,
                        Owner = this.Owner,
                        ListData = _listData,
                        ListValidation = null,
                        SelectedMaliYear = this.SelectedMaliYear,
                        SelectMaliYear = false
                    };
                    var transferF = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                    res.AddReturnedValue(await transferF.StartTransferAsync());

                    // Removal enumerates the same deferred, date-filtered sequence again.
                    if (!res.HasError && RemoveDocumentAfterTransfer)
                    {
                        foreach (var item in operationList)
                        {
                            var obj = await EntityCache.Business.Accounting.TozieList.TozieListBusiness.GetAsync(ContextGuid, item.Guid);
                            if (obj != null)
                            {
                                // This RemoveAsync overload takes only the role.
                                res.AddReturnedValue(await obj.RemoveAsync((short)UserRoles.Developer));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
        #region TransferSanadAsync
        /// <summary>
        /// Two modes, like TransferAnbarGardaniAsync. Without a Guid, it loads Sanad reports in the
        /// date window, optionally filters them by status and sends each with its SanadNo as the
        /// tuple payload. With a Guid, it sends only that document with a null payload and skips
        /// removal. This is the only batch here started with a DataTransmitterHandleUi.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TransferSanadAsync(Guid? sanadEftetahGuid = null)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                List<Tuple<Document, Guid, object>> lst = new List<Tuple<Document, Guid, object>>();
                IEnumerable<EntityCache.Business.Accounting.SanadReportBusiness> list;
                // Both null and Guid.Empty select the filtered mode.
                if (sanadEftetahGuid == null || sanadEftetahGuid == Guid.Empty)
                {
                    var sanadFilter = new SanadFilter
                    {
                        DateFrom = DateFrom,
                        DateTo = DateTo
                    };
                    list = await SanadBusiness.GetAllReportAsync(ContextGuid, sanadFilter);
                    // The empty check comes before the status filter, so a list that the filter
                    // empties still builds and runs a batch with no entries.
                    if (list?.Any() != true)
                    {
                        return res;
                    }

                    if ((Sanad?.SanadStatusId ?? 0) != 0)
                    {
                        // Same status rule: null or 0 keeps every report.
                        list = list?.Where(q => q.StatusId == Sanad.SanadStatusId.Value);
                    }

                    foreach (var sanadReport in list)
                    {
                        // Unlike the other batches, entries with an empty Guid are not skipped
                        // here, and the SanadNo rides along as the payload.
                        lst.Add(new Tuple<Document, Guid, object>(Document.Sanad, sanadReport.Guid, sanadReport.SanadNo));
                    }
                }
                else
                {
                    // A null list makes the removal loop below run zero times.
                    list = null;
                    lst.Add(new Tuple<Document, Guid, object>(Document.Sanad, sanadEftetahGuid.Value, null));
                }

                var config = new DataTransmitterConfing()
                {
                    AskQuestion = false,
                    Owner = this.Owner,
                    ListData = lst,
                    ListValidation = null,
                    SelectedMaliYear = this.SelectedMaliYear,
                    SelectMaliYear = false
                };

                var transfer = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                // The result is merged before the removal check.
                res.AddReturnedValue(await transfer.StartTransferAsync(new DataTransmitterHandleUi()));

                // A transfer error or a disabled removal ends the method here.
                if (res.HasError || !RemoveDocumentAfterTransfer) return res;

                // Each document is looked up by Guid first and then by SanadNo; a document found
                // by neither is skipped.
                foreach (var t in list ?? new List<EntityCache.Business.Accounting.SanadReportBusiness>())
                {
                    var obj = await EntityCache.Business.SanadBusiness.GetAsync(ContextGuid, t.Guid);
                    if (obj == null)
                    {
                        obj= await EntityCache.Business.SanadBusiness.GetAsync(ContextGuid, t.SanadNo);
                        if (obj == null)
                            continue;
                    }

                    

                    // RemoveAsync is called once for each distinct pair found in the document's
                    // detail lines. AsGuidAsType holds the Guid first and the Document second, so
                    // each pair is reversed into a Tuple<Document, Guid>. For example, lines that
                    // carry three distinct pairs lead to three RemoveAsync calls on the same
                    // object.
                    var tupleAll = (from q in obj.ListSanad_Det select q.AsGuidAsType).Distinct().ToList();
                    foreach (var tuple in tupleAll)
                    {
                        res.AddReturnedValue(await obj.RemoveAsync(EnSystem.FromCache,(short)1, "", default, new Tuple<Document, Guid>(tuple.Item2, tuple.Item1)));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
        #region TransferChequeMAsync
        /// <summary>
        /// Takes the ChequeM snapshot as of DateFrom and drops entries whose Status is
        /// LeftLeftCheck, Deleted or LeftRightCheck. It stamps each remaining entry with DateFrom
        /// as AvalDoreDate and sends them with the stamped entry itself as the tuple payload. No
        /// removal follows. With DateFrom null, .Value throws and the catch returns it as an error.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TransferChequeMAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                List<Tuple<Document, Guid, object>> lst = new List<Tuple<Document, Guid, object>>();
                var prmTupleAll = await ChequeMOperationBusiness.GetChequeIntstantAsync(this.ContextGuid, DateFrom.Value);
                // ToList fixes the filtered set, so the stamping below changes the same objects
                // that are queued.
                prmTupleAll = prmTupleAll?.Where(q => q.Status != PacketParser.Entities.ENUMCheck.LeftLeftCheck &&
                          q.Status != PacketParser.Entities.ENUMCheck.Deleted &&
                          q.Status != PacketParser.Entities.ENUMCheck.LeftRightCheck)?.ToList();

                // When nothing remains after the status filter, the method returns before building
                // a batch.
                if (prmTupleAll?.Any() != true)
                {
                    return res;
                }

                foreach (var item in prmTupleAll)
                {
                    // The stamp is set on the object that becomes the payload, so the transmitter
                    // receives DateFrom with each cheque.
                    item.AvalDoreDate = DateFrom.Value;
                    lst.Add(new Tuple<Document, Guid, object>(Document.ChequeM, item.ChequeGuid, item));
                }

                var config = new DataTransmitterConfing()
                {
                    AskQuestion = false,
                    Owner = this.Owner,
                    ListData = lst,
                    ListValidation = null,
                    SelectedMaliYear = this.SelectedMaliYear,
                    SelectMaliYear = false
                };

                var transfer = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                res.AddReturnedValue(await transfer.StartTransferAsync(null));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Moves cheque operations without a DataTransmitter. For every cheque returned by
        /// ReceptionCheckBusiness, it loads that cheque's operations in the date window, optionally
        /// filters them by status and sorts them by Ordinal. Each operation is then mapped into the
        /// target context and saved there, so a cheque's operations are saved in Ordinal order.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TransferChequeMOperationAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {

                // An empty filter loads every reception cheque in the source; each cheque's Guid
                // then drives one operation query.
                var khazaneList = await ReceptionCheckBusiness.GetAllAsync(ContextGuid, new ReceptionChequeFilter());
                if (khazaneList?.Any() != true)
                {
                    return res;
                }
                // The selected year's Guid string is the target context for both the mapper and
                // the new business object.
                string newContextGuid = this.SelectedMaliYear.Guid.ToString();
                foreach (var khazane in khazaneList)
                {
                    var filter = new ChequeMOperationFilter()
                    {
                        DateFrom = DateFrom,
                        DateTo = DateTo,
                        ChequeGuid = khazane.Guid
                    };

                    var listOperation = await ChequeMOperationBusiness.GetAllAsync(ContextGuid, filter);
                    // Same status rule: null or 0 keeps every operation.
                    if ((ChequeMOperation?.SanadStatusId ?? 0) != 0)
                    {
                        listOperation = listOperation?.Where(q => q.StatusId == ChequeMOperation.SanadStatusId.Value);
                    }

                    if (listOperation != null && listOperation.Any())
                    {
                        listOperation = listOperation.OrderBy(q => q.Ordinal);

                        foreach (var operation in listOperation)
                        {
                            // An operation outside the window throws. That leaves the loop and
                            // skips any remaining cheques; the catch turns the exception into an
                            // error, and nothing in this method undoes saves made before it.
                            if ((DateFrom.HasValue && operation.DateM < DateFrom.Value)
                                ||
                                (DateTo.HasValue && operation.DateM > DateTo.Value))
                            {
                                throw new ArgumentException($"ChequeMOperation \r\n Operation Date is :{operation.DateM} \r\n DateFrom: {DateFrom} \r\n DateTo: {DateTo}");
                            }


                            // The mapper receives a fresh ChequeMOperationBusiness bound to the
                            // target context, and SaveFromWebAsync on the result writes into the
                            // target.
                            var serviceOperation = await EntityCache.Mapping.BusinessMappers.Accounting.Cheque.ChequeMOperationMapper.Instance.MapAsync(newContextGuid, operation, new EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness(newContextGuid));
                            res.AddReturnedValue(await serviceOperation.SaveFromWebAsync(EnSystem.FromCache));

                        }
                        //remove operations
                        if (!res.HasError && RemoveDocumentAfterTransfer)
                        {
                            // res accumulates across cheques, so after any failed save no later
                            // cheque's operations are removed either. Each call covers only the
                            // current cheque's filtered operations.
                            res.AddReturnedValue(await RemoveChequeMSanadsAsync(listOperation.Select(q => q.Guid).ToList()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Removes the given ChequeMOperation records from the source context, skipping Guids that
        /// no longer load; null or empty input does nothing.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemoveChequeMSanadsAsync(List<Guid> operationGuids)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (operationGuids?.Any() != true)
                    return res;

                foreach (var item in operationGuids)
                {
                    var obj = await EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness.GetAsync(this.ContextGuid, item);
                    if (obj != null)
                    {
                        // The true argument and UserRoles.Developer are passed for every removal;
                        // results are merged, so one failure does not stop the loop.
                        res.AddReturnedValue(await obj.RemoveAsync(EnSystem.FromCache, true, (short)UserRoles.Developer));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
        #region TransferChequeShAsync
        /// <summary>
        /// Same steps as TransferChequeMAsync, applied to ChequeSh. It excludes only LeftLeftCheck
        /// and LeftRightCheck, and also skips entries with a null or empty ChequeGuid. DateFrom
        /// must be set for the same reason.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TransferChequeShAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                List<Tuple<Document, Guid, object>> lst = new List<Tuple<Document, Guid, object>>();
                var prmTupleAll = await EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness.GetChequeIntstantAsync(this.ContextGuid, DateFrom.Value);

                prmTupleAll = prmTupleAll?.Where(q => q.Status != ENCheckSHStatus.LeftLeftCheck &&
                q.Status != ENCheckSHStatus.LeftRightCheck)?.ToList();

                if (prmTupleAll?.Any() != true)
                {
                    return res;
                }

                foreach (var item in prmTupleAll)
                {
                    // The empty-Guid check comes before the stamp, so skipped entries are left
                    // unchanged.
                    if ((item?.ChequeGuid ?? Guid.Empty) == Guid.Empty)
                        continue;
                    item.AvalDoreDate = DateFrom.Value;
                    lst.Add(new Tuple<Document, Guid, object>(Document.ChequeSh, item.ChequeGuid, item));
                }

                var config = new DataTransmitterConfing()
                {
                    AskQuestion = false,
                    Owner = this.Owner,
                    ListData = lst,
                    ListValidation = null,
                    SelectedMaliYear = this.SelectedMaliYear,
                    SelectMaliYear = false
                };

                var transfer = await DataTransmitter.GetDataTransmitterAsync(ContextGuid, config);
                res.AddReturnedValue(await transfer.StartTransferAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Same steps as TransferChequeMOperationAsync, applied to the cheques returned by
        /// PardakhtCheckShBusiness. The out-of-window exception and the cumulative rule for removal
        /// work the same way.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TransferChequeShOperationAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {

                var khazaneList = await PardakhtCheckShBusiness.GetAllAsync(ContextGuid, new PardakhtChequeFilter());
                if (khazaneList?.Any() != true)
                {
                    return res;
                }
                string newContextGuid = this.SelectedMaliYear.Guid.ToString();
                foreach (var khazane in khazaneList)
                {
                    var filter = new ChequeShOperationFilter()
                    {
                        DateFrom = DateFrom,
                        DateTo = DateTo,
                        ChequeGuid = khazane.Guid
                    };
                     
                    // Operations are read from the source context; the target context is used only
                    // for mapping and saving.
                    var listOperation = await ChequeShOperationBusiness.GetAllAsync(ContextGuid, filter);
                    if ((ChequeShOperation?.SanadStatusId ?? 0) != 0)
                    {
                        listOperation = listOperation?.Where(q => q.StatusId == ChequeShOperation.SanadStatusId.Value);
                    }

                    if (listOperation != null && listOperation.Any())
                    {
                        // Ordinal order sets the sequence in which the operations are saved into
                        // the target.
                        listOperation = listOperation.OrderBy(q => q.Ordinal);

                        foreach (var operation in listOperation)
                        {
                            // Same inclusive bounds check as for ChequeM operations; a breach
                            // throws and ends the whole method.
                            if ((DateFrom.HasValue && operation.DateM < DateFrom.Value)
                                ||
                                (DateTo.HasValue && operation.DateM > DateTo.Value))
                            {
                                throw new ArgumentException($"ChequeShOperation \r\n Operation Date is :{operation.DateM} \r\n DateFrom: {DateFrom} \r\n DateTo: {DateTo}");
                            }


                            // Mapped with a ChequeShOperationBusiness bound to the target context,
                            // then saved there.
                            var serviceOperation = await EntityCache.Mapping.BusinessMappers.Accounting.Cheque.ChequeShOperationMapper.Instance.MapAsync(newContextGuid, operation, new EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness(newContextGuid));
                            res.AddReturnedValue(await serviceOperation.SaveFromWebAsync(EnSystem.FromCache));

                        }
                        //remove operations
                        if (!res.HasError && RemoveDocumentAfterTransfer)
                        {
                            // Skipped once any earlier save for any cheque has failed, because res
                            // is shared across the loop.
                            res.AddReturnedValue(await RemoveChequeShSanadsAsync(listOperation.Select(q => q.Guid).ToList()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Removes ChequeShOperation records from the source, using the RemoveAsync overload that
        /// takes only a role.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemoveChequeShSanadsAsync(List<Guid> operationGuids)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (operationGuids?.Any() != true)
                    return res;

                foreach (var item in operationGuids)
                {
                    var obj = await EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness.GetAsync(this.ContextGuid, item);
                    if (obj != null)
                    {
                        res.AddReturnedValue(await obj.RemoveAsync((short)UserRoles.Developer));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
        /// <summary>
        /// Copies base information through a clsTransferConfig. Validation of BaseInformationConfig
        /// and the config's main transfer both act as gates: an error from either returns at once.
        /// After that the current cashier is set in the target, the metadata steps run, and three
        /// named flags are saved as "True" in the target's local settings; these later results are
        /// merged without any early return.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TransferDataAsync(CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // ChequeMDate is one month before now with the time dropped. For example, a run at
                // 14:30 on the 15th gives midnight on the 15th of the month before, and a run on
                // the 31st just after a 30-day month gives the 30th.
                var config = new clsTransferConfig(ContextGuid, Owner)
                {
                    EntitiesConfig = this.BaseInformationConfig,
                    ChequeMDate = DateTime.Now.AddMonths(-1).Date,
                    NewYearConnectionString = this.SelectedMaliYear.Guid.ToString(),
                    ContextGuidTransferMaliYear = this.SelectedMaliYear.ConnectionString,
                };

                // Validation runs before the config's own transfer, so invalid choices copy
                // nothing.
                res.AddReturnedValue(this.BaseInformationConfig.CheckValidation());
                if (res.HasError)
                    return res;

                // The main base-data copy; an error here skips the cashier, metadata and flag
                // steps.
                res.AddReturnedValue(await config.TransferDataAsync());
                if (res.HasError)
                    return res;

                // The current cashier Guid is read from the source context and set as current in
                // the target.
                await EntityCache.Business.Accounting.CashierBusiness.SetCurrentCashierAsync(this.SelectedMaliYear.Guid.ToString(), EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierGuid(ContextGuid));


                // The three metadata steps run in this order, and their results are merged without
                // checks in between, so a failed first step does not stop the other two.
                res.AddReturnedValue(await config.TruncateMetaDataAsync());
                res.AddReturnedValue(await config.TransferCustomerMetaDataAsync());
                res.AddReturnedValue(await config.TransferProductMetaDataAsync());
                // Each flag is stored for the target year with the value true.ToString(), which is
                // "True", and the token from TransferAsync.
                res.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(SelectedMaliYear.Guid.ToString(), SelectedMaliYear.ConnectionString, "InsertAccounts", true.ToString(), "", "", token));
                res.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(SelectedMaliYear.Guid.ToString(), SelectedMaliYear.ConnectionString, "FixReceptionCheque", true.ToString(), "", "", token));
                res.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(

                    SelectedMaliYear.Guid.ToString(), SelectedMaliYear.ConnectionString, "InsertViewSanadDetailCovers11", 
                    
                    true.ToString(), "", "", token));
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
