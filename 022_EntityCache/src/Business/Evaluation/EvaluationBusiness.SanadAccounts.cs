/*
 * Keeps one inventory evaluation sheet whose detail rows pair a product with its LastKardexPrice
 * and NewPrice, and turns it into two PrdAnbarGardani documents under one SanadNo. The Kasr
 * document takes current stock out at LastKardexPrice, and the Ezafe document, dated one second
 * later, puts the same quantity back at NewPrice. SaveAsync loads the matching stock rows first,
 * validates (which builds and caches both documents), saves Kasr, then Ezafe, then the sheet
 * itself, all in one transaction. The instance shares state across these steps: the detail list,
 * the loaded stock rows, the cached documents, the stored copy and four account guids. Rows must
 * be added through AddRangeToDetList before saving.
 */
using PacketParser;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Evaluation;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using EntityCache.Models;
using PacketParser.SignalR;
using EntityCache.Mapping.BusinessMappers.Accounting;
using System.Data;

namespace EntityCache.Business.Evaluation
{
    /// <summary>
    /// Every lookup goes through ClsCache.GetCache(ContextGuid), so an instance only ever works
    /// against the context it was built with.
    /// </summary>
    public class EvaluationBusiness : IEvaluation, IHasContext
    {
        #region Properties

        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        /// <summary>
        /// Sheet number. CheckValidationAsync rejects it when another sheet already uses it, and
        /// SaveAsync fills it from GetNextId2Async when it is zero or negative.
        /// </summary>
        public int Id2 { get; set; }

        public DateTime DateM { get; set; }

        /// <summary>
        /// Document number shared by the sheet and both PrdAnbarGardani documents. SaveAsync fills
        /// it from SanadBusiness.NextIdAsync when it is zero or negative, and validation refuses
        /// any change once that document is Daemi.
        /// </summary>
        public int SanadNo { get; set; }

         public SanadSt SanadSt { get; set; }

        public Guid CashierGuid { get; set; }

        public String Description { get; set; }

        /// <summary>
        /// Link to the Ezafe document. Guid.Empty means none exists yet, and
        /// GetAnbarGardaniEzafeAsync sets it after building one.
        /// </summary>
        public Guid AnbarGardaniEzafeGuid { get; set; }

        /// <summary>
        /// Link to the Kasr document, with the same rules as AnbarGardaniEzafeGuid but set by
        /// GetAnbarGardaniKasrAsync.
        /// </summary>
        public Guid AnbarGardaniKasrGuid { get; set; }

        public string ContextGuid { get; set; }

        public EntityChangeSt ChangeStatus { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }
        
        /// <summary>
        /// Never returns null. Each read drops null entries, writes the filtered copy back to
        /// _detailModelList and returns that copy, so the backing list is replaced on every access.
        /// </summary>
        public IReadOnlyList<EvaluationDetailModel> ListDetail
        {
            get
            {
                _detailModelList = _detailModelList?.Where(p => p != null).ToList() ?? new List<EvaluationDetailModel>();
                return _detailModelList;
            }
        }

        #endregion
                
        /// <summary>
        /// Lazy cache for GetCashierNameAsync. An empty value triggers a new lookup, so a cashier
        /// with no name is fetched again on every call.
        /// </summary>
        private string _cashierName;

        /// <summary>
        /// Instances come from GenerateDefaultAsync or the repository's mapper (in the persistence
        /// assembly, hence public). A new instance counts as Added until something else sets ChangeStatus.
        /// </summary>
        public EvaluationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            // A fresh instance starts as EntityChangeSt.New. Whether it is inserted or updated on
            // save is decided separately, from whether a stored copy exists.
            ChangeStatus = EntityChangeSt.New;
        }

        #region Database Related

        /// <summary>
        /// Reads every sheet matching the filter from the cache repository, then narrows the result
        /// to what the current user may report on.
        /// </summary>
        public static async Task<IEnumerable<EvaluationModel>> GetAllAsync(string contextGuid, EvaluationFilter filter, CancellationToken token, string tranName = "")
        {
            try
            {
                var buss = await ClsCache.GetCache(contextGuid).CacheRepository.Evaluation.GetAllAsync(filter, token, tranName).ConfigureAwait(false);
                // A null or empty result is returned unchanged, with no access check and no
                // cashier lookup.
                if (buss == null || !buss.Any())
                    return buss;
                return await ApplyAccessAsync(contextGuid, buss?.ToList(),token, tranName).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Filters rows by the current user's Evaluation report rights. With Report, every row
        /// stays; with only ReportSelf, a row stays when its CashierGuid equals the current
        /// cashier's Guid; with neither right, the list comes back empty. When there is no current
        /// cashier or no user, the list is returned unfiltered.
        /// </summary>
        private static async Task<IEnumerable<EvaluationModel>> ApplyAccessAsync(
            string contextGuid, 
            List<EvaluationModel> items,
            CancellationToken token,
            string tranName)
        {
            try
            {
                if (items == null || !items.Any())
                    return items;

                var currentCashier =
                    await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName).ConfigureAwait(false);
                if (currentCashier == null)
                    return items;
                
                var user = await currentCashier.GetUserAsync(token, tranName).ConfigureAwait(false);
                if (user == null)
                    return items;

                token.ThrowIfCancellationRequested();
                items = items?.Where(q =>
                    user.UserAccess.Evaluation.Report
                    || (user.UserAccess.Evaluation.ReportSelf && (q.CashierGuid == currentCashier.Guid)))
                    .ToList();

                return items;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public static Task<EvaluationBusiness> GetAsync(string contextGuid,Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Evaluation.GetAsync(guid, token, tranName);
        }

        public static Task<EvaluationBusiness> GetByAnbargardaniAsync(string contextGuid,Guid anbarGardaniGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Evaluation.GetByAnbargardaniAsync(anbarGardaniGuid, token, tranName);
        }

        /// <summary>
        /// Looks a sheet up by its Id2 number. CheckValidationAsync relies on it to detect a
        /// duplicate number.
        /// </summary>
        public static Task<EvaluationBusiness> GetAsync(string contextGuid, int number, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Evaluation.GetAsync(number, token, tranName);
        }

        /// <summary>
        /// Loads the stored detail rows of the sheet with the given guid and date. GetOldPage uses
        /// it to rebuild the stored copy's rows.
        /// </summary>
        public static Task<List<EvaluationDetailModel>> GetAllDetailsAsync(string contextGuid, Guid? guid, DateTime dateM,CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Evaluation.GetAllDetailsAsync(guid, dateM, token, tranName);
        }

        public static Task<int> GetNextId2Async(string contextGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Evaluation.GetNextId2Async(token, tranName);
        }

        /// <summary>
        /// Builds an unsaved sheet with a new Guid, the current cashier, the current time and the
        /// next Id2. SanadNo stays 0, so SaveAsync assigns one.
        /// </summary>
        public static async Task<EvaluationBusiness> GenerateDefaultAsync(string contextGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                return new EvaluationBusiness(contextGuid)
                {
                    CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                    DateM = DateTime.Now,
                    Guid = Guid.NewGuid(),
                    Modified = DateTime.Now,
                    Status = true,
                    Id2 = await GetNextId2Async(contextGuid, token, tranName).ConfigureAwait(false),
                };
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns an empty string when there is no cashier, and a missing cashier record also
        /// yields an empty string. A non-empty name is cached for the instance's lifetime.
        /// </summary>
        public async Task<string> GetCashierNameAsync(CancellationToken token, string tranName = "")
        {
            try
            {
                if (CashierGuid == Guid.Empty)
                    return "";

                if (string.IsNullOrEmpty(_cashierName))
                {
                    var business = await CashierBusiness.GetAsync(ContextGuid, CashierGuid, token, tranName).ConfigureAwait(false);
                    _cashierName = business?.Name ?? "" ;
                }
                return _cashierName;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Static, so every instance in the process shares it. SaveAsync enters it through
        /// GaurdAsync with a 300000 ms limit, which keeps its document-building steps from
        /// overlapping with another save's.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = new CancellationToken(), bool awaitOnSemaphore = true,
            string tranName = "")
        {
            //For Saving The Result
            var res = new ReturnedSaveFuncInfo();

            // With no tranName, the method opens its own transaction under a new guid and ends it
            // in the finally block. With a tranName, the caller owns the transaction and must end
            // it.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var transactionHasBeenCreated = false;

            var action = ENAction.Edit;

            try
            {
                using (var guard = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "EvaluationBusiness/SaveAsync", 300000, token).ConfigureAwait(false))
                {
                    // The guard's own token can be cancelled (for example, by waiting too long),
                    // and then nothing is written.
                    if (guard.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();

                    if (autoTran)
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 300000).ConfigureAwait(false));
                    // This flag is set even when the caller owns the transaction. The finally
                    // block also checks autoTran, so a caller's transaction is never ended here.
                    transactionHasBeenCreated = true;

                    // Loads the stored copy from the database once per instance. Its absence makes
                    // this an Add rather than an Edit, and it is passed to the cashier log as the
                    // before image.
                    await GetOldPage(token, tranName).ConfigureAwait(false);
                    action = _oldPage == null
                        ? ENAction.Add
                        : ENAction.Edit;

                    if (SanadNo <= 0)
                        SanadNo = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName).ConfigureAwait(false);

                    if (Id2 <= 0)
                        Id2 = await GetNextId2Async(ContextGuid, token, tranName).ConfigureAwait(false);

                    // Loads every stock-taking row dated from DateM onward, then keeps only rows
                    // whose product appears on the sheet and whose Amount is above zero. For
                    // example, with sheet products A and B and stock rows A=5, B=0, C=3, only A=5
                    // remains. Both cached documents are cleared so validation rebuilds them from
                    // these rows.
                    if (ListDetail?.Any() == true)
                    {
                        _anbarGardaniDetailList = await PrdAnbarGardaniBusiness
                            .GetAllProductWithDetListAsync(ContextGuid, null,
                                new AnbarGardaniFilter() {DateFrom = DateM}, token, tranName).ConfigureAwait(false);

                        _anbarGardaniDetailList =
                            _anbarGardaniDetailList?.Where(q =>
                                ListDetail.Select(a => a.ProductGuid).Contains(q.PrdGuid) && q.Amount > 0).ToList();

                        _anbarGardaniKasr = _anbarGardaniEzafe = null;
                    }

                    // Validation runs before any write, and it builds and caches both documents
                    // through GetAnbarGardaniKasrAsync and GetAnbarGardaniEzafeAsync. The calls
                    // below therefore return those same cached objects.
                    res.AddReturnedValue(await CheckValidationAsync(false, system, token, tranName).ConfigureAwait(false));
                    if (res.HasError)
                        return res;

                    var anbarGardaniKasr = await GetAnbarGardaniKasrAsync(false, token, tranName).ConfigureAwait(false);
                    // The account guids come from the private fields filled by the Set…Guid
                    // methods or the Get…GuidAsync lookups. They are stamped onto the document
                    // just before it is saved.
                    anbarGardaniKasr.KasrDebitMoeinGuid = debitMoeinGuid;
                    anbarGardaniKasr.KasrDebitTafsilGuid = debitTafsilGuid;
                    // Keeps the Kasr document under the sheet's SanadNo, which may have been
                    // assigned only a few lines earlier.
                    if (anbarGardaniKasr.SanadNo != SanadNo)
                        anbarGardaniKasr.SanadNo = SanadNo;

                    // Kasr is saved before Ezafe. Any error returns at once, and the finally block
                    // then ends the owned transaction with the error flag set.
                    res.AddReturnedValue(await anbarGardaniKasr.SaveAsync(system, 0, true, false, token, true, tranName: tranName).ConfigureAwait(false));
                    if (res.HasError)
                        return res;

                    var anbarGardaniEzafe = await GetAnbarGardaniEzafeAsync(false, token, tranName).ConfigureAwait(false);
                    anbarGardaniEzafe.EzafeCreditMoeinGuid = creditMoeinGuid;
                    anbarGardaniEzafe.EzafeCreditTafsilGuid = creditTafsilGuid;
                    // Keeps the Ezafe document under the same SanadNo as the sheet and the Kasr
                    // document.
                    if (anbarGardaniEzafe.SanadNo != SanadNo)
                        anbarGardaniEzafe.SanadNo = SanadNo;

                    res.AddReturnedValue(await anbarGardaniEzafe.SaveAsync(system, 0, true, false, token, true, tranName: tranName).ConfigureAwait(false));
                    if (res.HasError)
                        return res;

                    // The sheet is saved last, so the AnbarGardaniKasrGuid and
                    // AnbarGardaniEzafeGuid set while building the documents are stored with it.
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Evaluation.SaveAsync(this, token, tranName).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Ends an owned transaction, passing res.HasError so the outcome follows whether
                // any step failed. Its own result is merged into res.
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));

                // Only a successful save is logged, and saves coming from
                // EnSystem.CalculationMachine are never logged.
                if (!res.HasError && system != EnSystem.CalculationMachine)
                    CashiersLogBusiness.Logger(ContextGuid, system, true, EnLog.Evaluation, action, this, _oldPage, token: token);
            }

            return res;
        }

        /// <summary>
        /// Collects errors into one result. An empty detail list and a Daemi document return
        /// immediately, while a duplicate number and invalid documents are accumulated. With
        /// isDeleteAction set, the empty-list and duplicate-number checks are skipped, and the
        /// documents are only loaded by guid, not rebuilt.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(
            bool isDeleteAction,
            EnSystem system,
            CancellationToken token,
            string tranName)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                //صحت اطلاعات سرگری برگه
                if (ListDetail?.Any() != true && !isDeleteAction)
                    return await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("برگه جاری فاقد اقلام می باشد"));

                if (!isDeleteAction)
                {
                    var _temp = await EvaluationBusiness.GetAsync(ContextGuid, Id2, token, tranName).ConfigureAwait(false);
                    // A sheet with the same Id2 counts as a duplicate only when its Guid differs,
                    // so re-saving the same sheet passes.
                    if (_temp != null && _temp.Guid != Guid)
                        await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("شماره برگه تعدیل انبار") + $" {Id2} " + PacketParser.Utilities.GetTranslate(" تکراری می باشد")).ConfigureAwait(false);
                }

                // Looks the document up by SanadNo. No transaction name is passed to this lookup.
                var sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token).ConfigureAwait(false);
                if (sanad?.SanadSt == SanadSt.Daemi)
                    return await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("این برگه به علت دائمی شدن سند غیر قابل ویرایش و ابطال می باشد")).ConfigureAwait(false);
                
                // A missing Kasr document is treated as a sum of 0 and reported as invalid.
                // Otherwise the document's own validation result is merged in.
                var _anbarGardaniKasr = await GetAnbarGardaniKasrAsync(isDeleteAction, token, tranName).ConfigureAwait(false);
                if ((_anbarGardaniKasr?.KasrSum ?? 0) <= 0)
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("انبارگردانی خروج معتبر نمی باشد")).ConfigureAwait(false);
                else
                    res.AddReturnedValue(await _anbarGardaniKasr.CheckValidationAsync(system, false, 0, token, tranName).ConfigureAwait(false));
                
                // Same rule for the Ezafe document, checked against EzafeSum.
                var _anbarGardaniEzafe = await GetAnbarGardaniEzafeAsync(isDeleteAction, token, tranName).ConfigureAwait(false);
                if ((_anbarGardaniEzafe?.EzafeSum ?? 0) <= 0)
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("انبارگردانی ورود معتبر نمی باشد")).ConfigureAwait(false);
                else
                    res.AddReturnedValue(await _anbarGardaniEzafe.CheckValidationAsync(system, false, 0, token, tranName).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        #endregion

        #region GenerateList And Related Functions

        /// <summary>
        /// Stored copy of this sheet as it is in the database. It is loaded once and kept for the
        /// instance's lifetime, so later saves on the same instance reuse the first load.
        /// </summary>
        private EvaluationBusiness _oldPage;
        private List<EvaluationDetailModel> _detailModelList;

        /// <summary>
        /// Cached Ezafe and Kasr documents. Null means "load or build on next request", and
        /// SaveAsync resets them to null before rebuilding.
        /// </summary>
        private PrdAnbarGardaniBusiness _anbarGardaniEzafe;
        private PrdAnbarGardaniBusiness _anbarGardaniKasr;
        /// <summary>
        /// Stock rows loaded by SaveAsync. While this is null or empty, the document getters only
        /// load existing documents and never build new ones.
        /// </summary>
        private List<PrdAnbarGardaniDetBusiness> _anbarGardaniDetailList;

        /// <summary>
        /// A null or empty detList returns before clearList is applied. For example,
        /// AddRangeToDetList(empty, true) leaves the current rows in place. Null entries inside
        /// detList are kept here and dropped later by ListDetail.
        /// </summary>
        public void AddRangeToDetList(List<EvaluationDetailModel> detList, bool clearList)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (detList == null || !detList.Any())
                        return;

                    if (clearList)
                        _detailModelList?.Clear();

                    _detailModelList ??= new List<EvaluationDetailModel>();
                    _detailModelList.AddRange(detList);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads the stored copy directly from the database, not the cache. It then attaches only
        /// the stored detail rows whose NewPrice is above zero.
        /// </summary>
        private async Task<EvaluationBusiness> GetOldPage(CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                if (_oldPage != null)
                    return _oldPage;

                _oldPage = await ClsCache.GetCache(ContextGuid).CacheRepository.Evaluation.GetFromDatabaseAsync(Guid, token, tranName).ConfigureAwait(false);
                if (_oldPage != null)
                {
                    var __detailModelList = await GetAllDetailsAsync(ContextGuid, _oldPage.Guid, _oldPage.DateM, token).ConfigureAwait(false);
                    __detailModelList = __detailModelList?.Where(q => q.NewPrice > 0).ToList();
                    if (__detailModelList != null && __detailModelList.Any())
                        _oldPage.AddRangeToDetList(__detailModelList, true);
                }

                return _oldPage;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        
        /// <summary>
        /// Returns the cached Kasr document if there is one, otherwise loads it by
        /// AnbarGardaniKasrGuid. It only builds a document when stock rows are loaded and this is
        /// not a delete. Building reuses the loaded document, or creates one dated DateM, then
        /// replaces all its rows.
        /// </summary>
        private async Task<PrdAnbarGardaniBusiness> GetAnbarGardaniKasrAsync(bool isDeleteAction, CancellationToken token, string tranName = "")
        {
            try
            {
                if (_anbarGardaniKasr != null)
                    return _anbarGardaniKasr;

                if (AnbarGardaniKasrGuid != Guid.Empty)
                {
                    _anbarGardaniKasr = await PrdAnbarGardaniBusiness.GetAsync(ContextGuid, AnbarGardaniKasrGuid, token, tranName).ConfigureAwait(false);
                }

                // This is the delete path, or a call made before SaveAsync loaded stock rows. The
                // result may be null when no document is linked yet.
                if (isDeleteAction || _anbarGardaniDetailList?.Any() != true)
                    return _anbarGardaniKasr;

                if (_anbarGardaniKasr == null)
                    _anbarGardaniKasr = await PrdAnbarGardaniBusiness
                        .GenerateNewAsync(ContextGuid,
                            Guid.NewGuid(),
                            PacketParser.Utilities.GetTranslate("خروج از انبار بابت تعدیل شماره") + $" {Id2}",
                            DateM, token, tranName)
                        .ConfigureAwait(false);

                // Rows are rebuilt from scratch on each build, so the loaded document's earlier
                // rows are discarded.
                _anbarGardaniKasr.ClearListDet();
                _anbarGardaniKasr.SanadNo = SanadNo;
                _anbarGardaniKasr.UserGuid = CashierGuid;
                // Example: a stock row of product A with Amount 5, where the sheet row has
                // LastKardexPrice 120, gives a Kasr row with Amount 5, QtRealAmount 0 and
                // UnitPrice 120.
                foreach (var item in _anbarGardaniDetailList)
                {
                    var evaluation = GetFromList(item.PrdGuid);
                    // Stock rows with no matching sheet row, or a LastKardexPrice of 0 or less,
                    // add nothing to the Kasr document.
                    if ((evaluation?.LastKardexPrice ?? 0) <= 0)
                        continue;

                    var det =
                        PrdAnbarGardaniDetBusiness.GetFactory(ContextGuid, _anbarGardaniKasr, evaluation.ProductGuid);
                    det = await Mapping.BusinessMappers.Accounting.PrdAnbarGardaniDetMapper.Instance
                        .MapAsync(ContextGuid, item, det, tranName, token).ConfigureAwait(false);

                    // Each rebuilt row gets a new Guid because the previous rows were cleared, not
                    // updated.
                    det.Guid = Guid.NewGuid();
                    det.Amount = item.Amount;
                    det.Modified = DateTime.Now;
                    det.QtRealAmount = 0;
                    det.UnitPrice = evaluation.LastKardexPrice;

                    _anbarGardaniKasr.AddToDetList(det);
                }

                // Links the sheet to the document so the next SaveAsync or RemoveAsync finds it by
                // guid.
                AnbarGardaniKasrGuid = _anbarGardaniKasr.Guid;
                return _anbarGardaniKasr;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Mirror of GetAnbarGardaniKasrAsync for the Ezafe document. A new document is dated one
        /// second after DateM, which places it after the Kasr document.
        /// </summary>
        private async Task<PrdAnbarGardaniBusiness> GetAnbarGardaniEzafeAsync(bool isDeleteAction, CancellationToken token, string tranName = "")
        {
            try
            {
                if (_anbarGardaniEzafe != null)
                    return _anbarGardaniEzafe;

                if (AnbarGardaniEzafeGuid != Guid.Empty)
                {
                    _anbarGardaniEzafe = await PrdAnbarGardaniBusiness.GetAsync(ContextGuid, AnbarGardaniEzafeGuid, token, tranName).ConfigureAwait(false);
                }

                if (isDeleteAction || _anbarGardaniDetailList?.Any() != true)
                    return _anbarGardaniEzafe;

                if (_anbarGardaniEzafe == null)
                    _anbarGardaniEzafe = await PrdAnbarGardaniBusiness
                        .GenerateNewAsync(ContextGuid,
                            Guid.NewGuid(),
                            PacketParser.Utilities.GetTranslate("ورود به انبار بابت تعدیل شماره") + $" {Id2}",
                            DateM.AddSeconds(1), token, tranName)
                        .ConfigureAwait(false);

                _anbarGardaniEzafe.ClearListDet();
                _anbarGardaniEzafe.SanadNo = SanadNo;
                _anbarGardaniEzafe.UserGuid = CashierGuid;
                // Example: the same product A row of Amount 5, with NewPrice 150, gives an Ezafe
                // row with Amount 0, QtRealAmount 5 and UnitPrice 150. The quantity moves from
                // Amount to QtRealAmount compared with the Kasr row.
                foreach (var item in _anbarGardaniDetailList)
                {
                    var evaluation = GetFromList(item.PrdGuid);
                    // Sheet rows whose NewPrice is 0 or less, or products not on the sheet, add
                    // nothing to the Ezafe document.
                    if ((evaluation?.NewPrice ?? 0) <= 0)
                        continue;

                    var det = PrdAnbarGardaniDetBusiness.GetFactory(ContextGuid, _anbarGardaniEzafe, evaluation.ProductGuid);
                    det = await PrdAnbarGardaniDetMapper.Instance
                        .MapAsync(ContextGuid, item, det, tranName, token).ConfigureAwait(false);

                    det.Guid = Guid.NewGuid();
                    det.Amount = 0;
                    det.Modified = DateTime.Now;
                    det.QtRealAmount = item.Amount;
                    det.UnitPrice = evaluation.NewPrice;

                    _anbarGardaniEzafe.AddToDetList(det);
                }

                // Links the sheet to the Ezafe document so the next save or remove reuses it.
                AnbarGardaniEzafeGuid = _anbarGardaniEzafe.Guid;
                return _anbarGardaniEzafe;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion
        
        #region Check Access
        
        /// <summary>
        /// Reads the backing list directly instead of ListDetail. It returns the first row for the
        /// product, so with duplicate rows only the first one is used, and it returns null when the
        /// product is absent.
        /// </summary>
        public EvaluationDetailModel GetFromList(Guid productGuid)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (_detailModelList == null)
                        _detailModelList = new List<EvaluationDetailModel>();
                    return _detailModelList.FirstOrDefault(p => p.ProductGuid == productGuid);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// True only when the current cashier's access has Evaluation.Insert set.
        /// </summary>
        public async Task<bool> CanInsertAsync(CancellationToken token = new CancellationToken())
        {
            try
            {
                var current = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false);
                return (await current.GetUserAccessAsync(token).ConfigureAwait(false)).Evaluation.Insert;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Allowed with Update, or with Update_Self when the sheet belongs to the current cashier.
        /// A cashier holding only Update_Self therefore gets false for another cashier's sheet.
        /// </summary>
        public async Task<bool> CanUpdateAsync(CancellationToken token = new CancellationToken())
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false);
                var identifierAccess = await cashier.GetUserAccessAsync(token).ConfigureAwait(false);
                return identifierAccess.Evaluation.Update || (identifierAccess.Evaluation.Update_Self && CashierGuid == cashier.Guid);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Same rule as CanUpdateAsync, using Delete and Delete_Self.
        /// </summary>
        public async Task<bool> CanDeleteAsync(CancellationToken token = new CancellationToken())
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false);
                var identifierAccess = await cashier.GetUserAccessAsync(token).ConfigureAwait(false);
                return identifierAccess.Evaluation.Delete || (identifierAccess.Evaluation.Delete_Self && CashierGuid == cashier.Guid);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion

        #region Remove

        /// <summary>
        /// Runs in one transaction: validate, remove the sheet, then the Ezafe and Kasr documents.
        /// Validation runs with isDeleteAction set, which loads both documents by their guids into
        /// the cached fields. That is why the null checks below find them after validation.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system,CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var transactionHasBeenCreated = false;
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                transactionHasBeenCreated = true;
                // A failure to open the owned transaction stops here, and the finally block still
                // ends it.
                if (res.HasError)
                    return res;

                res.AddReturnedValue(await CheckValidationAsync(true, system, token, tranName).ConfigureAwait(false));
                if (res.HasError)
                    return res;

                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Evaluation.RemoveAsync(Guid, token, tranName).ConfigureAwait(false));
                if (res.HasError)
                    return res;

                // Ezafe is removed before Kasr. A document that could not be loaded is skipped.
                if (_anbarGardaniEzafe != null)
                    res.AddReturnedValue(await _anbarGardaniEzafe.RemoveAsync(system, token: token, tranName: tranName).ConfigureAwait(false));

                if (_anbarGardaniKasr != null)
                    res.AddReturnedValue(await _anbarGardaniKasr.RemoveAsync(system, token: token, tranName: tranName).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
            }

            return res;
        }

        #endregion

        #region Detail Properties

        /// <summary>
        /// Resolves in this order: the cached field, then the Kasr document's KasrDebitMoeinGuid,
        /// then the local setting Kardex.KosoratDebitMoeinGuid. Before SaveAsync on a new sheet, no
        /// stock rows are loaded and no document is linked, so the value comes from the setting. An
        /// existing document's value is returned even when it is empty.
        /// </summary>
        public async Task<Guid> GetDebitMoeinGuidAsync(CancellationToken token, string tranName = "")
        {
            try
            {
                if (debitMoeinGuid != Guid.Empty)
                    return debitMoeinGuid;

                var _ = await GetAnbarGardaniKasrAsync(false, token, tranName).ConfigureAwait(false);
                if (_ != null)
                {
                    debitMoeinGuid = _.KasrDebitMoeinGuid;
                    return debitMoeinGuid;
                }

                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token, tranName).ConfigureAwait(false);
                debitMoeinGuid = setting.Kardex.KosoratDebitMoeinGuid;

                return debitMoeinGuid;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Same order as GetDebitMoeinGuidAsync. Null and Guid.Empty both count as unset, so either
        /// one triggers the lookup.
        /// </summary>
        public async Task<Guid?> GetDebitTafsilGuidAsync(CancellationToken token, string tranName = "")
        {
            try
            {
                if ((debitTafsilGuid ?? Guid.Empty) != Guid.Empty)
                    return debitTafsilGuid;

                var _ = await GetAnbarGardaniKasrAsync(false, token, tranName).ConfigureAwait(false);
                if (_ != null)
                {
                    debitTafsilGuid = _.KasrDebitTafsilGuid;
                    return debitTafsilGuid;
                }

                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token, tranName).ConfigureAwait(false);
                debitTafsilGuid = setting.Kardex.KosoratDebitTafsilGuid;

                return debitTafsilGuid;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Same order, using the Ezafe document's EzafeCreditMoeinGuid and then
        /// Kardex.EzafatCreditMoeinGuid.
        /// </summary>
        public async Task<Guid> GetCreditMoeinGuidAsync(CancellationToken token, string tranName = "")
        {
            try
            {
                if (creditMoeinGuid != Guid.Empty)
                    return creditMoeinGuid;

                var _ = await GetAnbarGardaniEzafeAsync(false, token, tranName).ConfigureAwait(false);
                if (_ != null)
                {
                    creditMoeinGuid = _.EzafeCreditMoeinGuid;
                    return creditMoeinGuid;
                }

                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token, tranName).ConfigureAwait(false);
                creditMoeinGuid = setting.Kardex.EzafatCreditMoeinGuid;

                return creditMoeinGuid;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Same order, using EzafeCreditTafsilGuid and then Kardex.EzafatCreditTafsilGuid. Null and
        /// Guid.Empty both count as unset.
        /// </summary>
        public async Task<Guid?> GetCreditTafsilGuidAsync(CancellationToken token, string tranName = "")
        {
            try
            {
                if ((creditTafsilGuid ?? Guid.Empty) != Guid.Empty)
                    return creditTafsilGuid;

                var _ = await GetAnbarGardaniEzafeAsync(false, token, tranName).ConfigureAwait(false);
                if (_ != null)
                {
                    creditTafsilGuid = _.EzafeCreditTafsilGuid;
                    return creditTafsilGuid;
                }

                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token, tranName).ConfigureAwait(false);
                creditTafsilGuid = setting.Kardex.EzafatCreditTafsilGuid;

                return creditTafsilGuid;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion


        #region Set Detail

        /// <summary>
        /// Written by SetDebitMoeinGuid or the lookup, and stamped onto the Kasr document by
        /// SaveAsync. Guid.Empty makes the getter look it up again.
        /// </summary>
        private Guid debitMoeinGuid;

        public void SetDebitMoeinGuid(Guid value)
        {
            debitMoeinGuid = value;
        }

        private Guid? debitTafsilGuid;

        /// <summary>
        /// Guid.Empty is stored as null, so passing it clears the value rather than fixing an empty
        /// account.
        /// </summary>
        public void SetDebitTafsilGuid(Guid? value)
        {
            if (value == Guid.Empty)
                debitTafsilGuid = null;
            else
                debitTafsilGuid = value;

        }

        /// <summary>
        /// Written by SetCreditMoeinGuid or the lookup, and stamped onto the Ezafe document by
        /// SaveAsync.
        /// </summary>
        private Guid creditMoeinGuid;

        public void SetCreditMoeinGuid(Guid value)
        {
            creditMoeinGuid = value;
        }

        private Guid? creditTafsilGuid;

        /// <summary>
        /// Guid.Empty is stored as null, so a later GetCreditTafsilGuidAsync call looks the value
        /// up again.
        /// </summary>
        public void SetCreditTafsilGuid(Guid? value)
        {
            if (value == Guid.Empty)
                creditTafsilGuid = null;
            else
                creditTafsilGuid = value;
        }

        #endregion
    }
}
