/*
 * Holds an evaluation sheet and keeps two stock-count documents in step with it, using the
 * per-context cache that ClsCache.GetCache(ContextGuid) returns. Static methods load sheets,
 * numbers and detail lines from the cache repository, and list results are narrowed by the current
 * cashier's report rights. SaveAsync runs under a static semaphore and a transaction, which it
 * creates itself when no tranName is given. It numbers the sheet, fetches count rows for the
 * sheet's products from DateM onward, validates, saves a removal document priced at
 * LastKardexPrice and an addition document priced at NewPrice, and saves the sheet last.
 * RemoveAsync validates in delete mode, which loads both documents, then removes the sheet and
 * both documents in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Evaluation;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Filters;
using Serilog;
using EntityCache.Business.Accounting;

namespace EntityCache.Business.Evaluation
{
    /// <summary>
    /// The constructor is private, so outside this class GenerateDefaultAsync is the factory shown
    /// here; every later call reaches its cache through the ContextGuid it stores.
    /// </summary>
    public class EvaluationBusiness : IEvaluation
    {
        #region Properties

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Boolean Status { get; set; }
        public Int32 Id2 { get; set; }
        public DateTime DateM { get; set; }
        public Int32 SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }
        public Guid CashierGuid { get; set; }
        public String Description { get; set; }
        /// <summary>
        /// Both document Guids stay empty until the builders below create the documents, and then
        /// they are used to reload the same documents on later saves or deletes.
        /// </summary>
        public Guid AnbarGardaniEzafeGuid { get; set; }
        public Guid AnbarGardaniKasrGuid { get; set; }
        public String ContextGuid { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public Int32 DeliveryId { get; set; }
        public String DeliveryMessage { get; set; }
        public String DeliveryShortMessage { get; set; }
        public String HostRefrenced { get; set; }

        /// <summary>
        /// Filled lazily by GetCashierNameAsync; an empty value means "not looked up yet", so a
        /// cashier that resolves to no name is looked up again on each call.
        /// </summary>
        private String _cashierName;
        private List<EvaluationDetailModel> _detailModelList;
        /// <summary>
        /// Each read swaps the backing list for a new null-free copy, so [a, null, b] becomes [a,
        /// b] and the getter never yields null. A reference taken earlier does not see later
        /// AddRangeToDetList calls, because those add to the new list.
        /// </summary>
        public IReadOnlyList<EvaluationDetailModel> ListDetail => _detailModelList = (_detailModelList?.Where(p => p != null)?.ToList()) ?? new List<EvaluationDetailModel>();
        private PrdAnbarGardaniBusiness _anbarGardaniEzafe;
        private PrdAnbarGardaniBusiness _anbarGardaniKasr;
        /// <summary>
        /// Filled in SaveAsync with count rows for this sheet's products that have a positive
        /// Amount; both document builders read these rows.
        /// </summary>
        private List<PrdAnbarGardaniDetBusiness> _anbarGardaniDetailList;
        #endregion

        #region Ctor

        /// <summary>
        /// Marks the instance as not yet stored.
        /// </summary>
        private EvaluationBusiness(String contextGuid)
        {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.New;
        }

        #endregion

        #region Methods

        /// <summary>
        /// A null or empty repository result is returned as is, without the access filter; errors
        /// are logged and rethrown.
        /// </summary>
        public static async Task<IEnumerable<EvaluationModel>> GetAllAsync(String contextGuid, EvaluationFilter filter, CancellationToken token, String tranName = "")
        {
            try
            {
                var result = await ClsCache.GetCache(contextGuid).CacheRepository.Evaluation.GetAllAsync(filter, token, tranName);
                return result is not null && result.Any() ? await ApplyAccessAsync(contextGuid, result?.ToList(), token, tranName) : result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns the list unfiltered when there is no current cashier or user, and null if
        /// cancellation was requested. Report shows every row and ReportSelf shows only the current
        /// cashier's rows. With neither flag the result is an empty list; for example, ReportSelf
        /// alone with rows from cashiers A and B shows only A's rows to A.
        /// </summary>
        private static async Task<IEnumerable<EvaluationModel>> ApplyAccessAsync(String contextGuid, List<EvaluationModel> items, CancellationToken token, String tranName)
        {
            try
            {
                if (items is not { Count: > 0 })
                    return items;

                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName);
                if (currentCashier is null)
                    return items;

                var user = await currentCashier.GetUserAsync(token, tranName);
                if (user is null)
                    return items;

                if (token.IsCancellationRequested)
                    return null;

                items = items?.Where(q => user.UserAccess.Evaluation.Report || (user.UserAccess.Evaluation.ReportSelf && q.CashierGuid == currentCashier.Guid))?.ToList();

                return items;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The overloads below only forward to the context's repository; the Int32 overload looks a
        /// sheet up by its Id2 number, which CheckValidationAsync uses to find duplicates.
        /// </summary>
        public static Task<EvaluationBusiness> GetAsync(String contextGuid, Guid guid, CancellationToken token = default, String tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Evaluation.GetAsync(guid, token, tranName);

        public static Task<EvaluationBusiness> GetByAnbargardaniAsync(String contextGuid, Guid anbarGardaniGuid, CancellationToken token = default, String tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Evaluation.GetByAnbargardaniAsync(anbarGardaniGuid, token, tranName);

        public static Task<EvaluationBusiness> GetAsync(String contextGuid, Int32 number, CancellationToken token = default, String tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Evaluation.GetAsync(number, token, tranName);

        public static Task<List<EvaluationDetailModel>> GetAllDetailsAsync(String contextGuid, Guid? guid, DateTime dateM, CancellationToken token = default, String tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Evaluation.GetAllDetailsAsync(guid, dateM, token, tranName);

        public static Task<Int32> GetNextId2Async(String contextGuid, CancellationToken token = default, String tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.Evaluation.GetNextId2Async(token, tranName);

        /// <summary>
        /// Fills a new sheet with a fresh Guid, the current time, Status true and the next Id2 from
        /// the repository. SanadNo is left at 0, so SaveAsync assigns it.
        /// </summary>
        public static async Task<EvaluationBusiness> GenerateDefaultAsync(String contextGuid, CancellationToken token = default, String tranName = "")
        {
            try
            {
                var entity = new EvaluationBusiness(contextGuid);
                entity.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                entity.DateM = DateTime.Now;
                entity.Guid = Guid.NewGuid();
                entity.Modified = DateTime.Now;
                entity.Status = true;
                entity.Id2 = await GetNextId2Async(contextGuid, token, tranName);
                return entity;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// An empty CashierGuid yields "" without a lookup; otherwise the name is fetched once and
        /// kept in _cashierName.
        /// </summary>
        public async Task<String> GetCashierNameAsync(CancellationToken token, String tranName = "")
        {
            try
            {
                if (CashierGuid == Guid.Empty)
                    return "";

                if (String.IsNullOrEmpty(_cashierName))
                {
                    var cashier = await CashierBusiness.GetAsync(ContextGuid, CashierGuid, token, tranName);
                    _cashierName = cashier?.Name ?? "";
                }

                return _cashierName;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        /// <summary>
        /// A null or empty detList returns at once, so clearList has no effect then: passing an
        /// empty list with clearList true keeps the old lines.
        /// </summary>
        public void AddRangeToDetList(List<EvaluationDetailModel> detList, Boolean clearList)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                if (detList is not { Count: > 0 })
                    return;
                if (clearList)
                {
                    _detailModelList?.Clear();
                }

                if (_detailModelList is null)
                    _detailModelList = new List<EvaluationDetailModel>();
                _detailModelList.AddRange(detList);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Static, so every instance in every context shares it; with a count of 1 it admits one
        /// guarded section at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// The order matters: number the sheet, gather count rows, validate, save the removal
        /// document, save the addition document, then save the sheet. Any error result stops the
        /// sequence and is returned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, Boolean awaitOnSemaphore = true, String tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            // With no caller transaction, a new Guid names one created here, and the finally block
            // settles it.
            var autoTran = String.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            // Set only after the transaction step, so an early cancellation or guard failure
            // leaves no transaction for the finally block to settle.
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(EvaluationBusiness)}/{nameof(SaveAsync)}", token: token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled("", "", nameof(SaveAsync));

                    if (autoTran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 300000));
                    }

                    transactionHasBeenCreated = true;

                    // Numbers are assigned only when not yet positive, so saving the same sheet
                    // again keeps its SanadNo and Id2.
                    if (SanadNo <= 0)
                        SanadNo = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);
                    if (Id2 <= 0)
                        Id2 = await GetNextId2Async(ContextGuid, token, tranName);

                    // With no detail lines this step is skipped and _anbarGardaniDetailList keeps
                    // its previous value, null on the first save. Validation then reports the
                    // empty sheet.
                    if (ListDetail?.Any() == true)
                    {
                        _anbarGardaniDetailList = await PrdAnbarGardaniBusiness.GetAllProductWithDetListAsync(ContextGuid, filter: new AnbarGardaniFilter { DateFrom = DateM }, token: token, tranName: tranName);
                        _anbarGardaniDetailList = _anbarGardaniDetailList?.Where(q => ListDetail.Select(a => a.ProductGuid).Contains(q.PrdGuid) && q.Amount > 0).ToList();
                    }

                    // Validation already calls both builders, which is how it checks the sums; the
                    // calls below rebuild the same documents' lines before saving.
                    res.AddReturnedValue(await CheckValidationAsync(false, system, token, tranName));
                    if(res.HasError)
                        return res;

                    // The removal document is saved before the addition document, and
                    // ensureValidated is false because CheckValidationAsync has just checked both.
                    var anbarGardaniKasr = await GetAnbarGardaniKasrAsync(false, token, tranName);
                    res.AddReturnedValue(await anbarGardaniKasr.SaveAsync(system, 0, logItem: true, ensureValidated: false, token: token, tranName: tranName));
                    if (res.HasError)
                        return res;
                    
                    var anbarGardaniEzafe = await GetAnbarGardaniEzafeAsync(false, token, tranName);
                    res.AddReturnedValue(await anbarGardaniEzafe.SaveAsync(system, 0, logItem: true, ensureValidated: false, token: token, tranName: tranName));
                    if (res.HasError)
                        return res;

                    // The builders have already written the documents' Guids into
                    // AnbarGardaniKasrGuid and AnbarGardaniEzafeGuid, so the stored sheet refers
                    // to them.
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Evaluation.SaveAsync(this, 1, token, tranName));
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "", "SaveAsync");
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // res.HasError is passed so the transaction's outcome follows the collected
                    // result, including errors raised inside the try block.
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true, nameof(SaveAsync)));
                }
            }

            return res;
        }

        /// <summary>
        /// Gathers every failing check into one result instead of stopping at the first. In delete
        /// mode the empty-sheet and duplicate-number checks are skipped, but the permanent-voucher
        /// and document checks still apply.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(Boolean isDeleteAction, EnSystem system, CancellationToken token, String tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (ListDetail?.Any() != true && !isDeleteAction)
                    await res.AddErrorAsync("برگه جاری فاقد اقلام می باشد", "", "CheckValidationAsync");

                // A match with the same Guid is this sheet being saved again and does not count as
                // a duplicate.
                if (!isDeleteAction && (await GetAsync(ContextGuid, Id2, token, tranName)) is { } duplicate && duplicate.Guid != Guid)
                    await res.AddErrorAsync($"شماره برگه ارزیابی {Id2} تکراری می باشد", "", "CheckValidationAsync");

                // A sheet whose voucher is already permanent can be neither edited nor deleted.
                var sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, "");
                if (sanad?.SanadSt == SanadSt.Permanent)
                    await res.AddErrorAsync($"این برگه به علت دائمی شدن سند غیر قابل ویرایش و ابطال می باشد", "", "CheckValidationAsync");

                var anbarGardaniKasr = await GetAnbarGardaniKasrAsync(isDeleteAction, token, tranName);
                // A null document counts as a sum of 0 and so fails here, as does one whose
                // removal sum is zero or negative.
                if ((anbarGardaniKasr?.KasrSum ?? 0) <= 0)
                    await res.AddErrorAsync($"انبارگردانی خروج معتبر نمی باشد", "", "CheckValidationAsync");
                res.AddReturnedValue(await anbarGardaniKasr.CheckValidationAsync(system, false, 0, token, tranName));

                var anbargardaniEzafe = await GetAnbarGardaniEzafeAsync(isDeleteAction, token, tranName);
                if ((anbargardaniEzafe?.EzafeSum ?? 0) <= 0)
                    await res.AddErrorAsync($"انبارگردانی ورود معتبر نمی باشد", "", "CheckValidationAsync");
                res.AddReturnedValue(await anbargardaniEzafe.CheckValidationAsync(system, false, 0, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "", "CheckValidationAsync");

            }

            return res;
        }
        private async Task<PrdAnbarGardaniBusiness> GetAnbarGardaniKasrAsync(Boolean isDeleteAction, CancellationToken token, String tranName)
        {
            try
            {
                // Once built or loaded, the same document instance is kept for the lifetime of
                // this instance, and its lines are rebuilt on every non-delete call.
                if (isDeleteAction && _anbarGardaniKasr is not null)
                    return _anbarGardaniKasr;

                // On first use the document is reloaded from the stored Guid before any new one is
                // made.
                if (_anbarGardaniKasr is null && AnbarGardaniKasrGuid != Guid.Empty)
                    _anbarGardaniKasr = await PrdAnbarGardaniBusiness.GetAsync(ContextGuid, AnbarGardaniKasrGuid, token, tranName);

                if (isDeleteAction)
                    return _anbarGardaniKasr;

                // With no count rows, nothing is built and null is returned; validation then
                // reports the document as invalid.
                if (!(_anbarGardaniDetailList?.Any() ?? false))
                    return null;

                // Clearing the lines before rebuilding them means repeated calls, once in
                // validation and once in SaveAsync, replace the lines instead of adding them
                // twice.
                _anbarGardaniKasr ??= await PrdAnbarGardaniBusiness.GenerateNewAsync(ContextGuid, Guid.NewGuid(), $"خروج از انبار بابت تجدید ارزیابی شماره {Id2}", DateM, token, tranName);
                _anbarGardaniKasr.ClearListDet();
                _anbarGardaniKasr.SanadNo = SanadNo;
                _anbarGardaniKasr.UserGuid = CashierGuid;

                foreach (var item in _anbarGardaniDetailList)
                {
                    var evaluation = GetFromList(item.PrdGuid);
                    // Rows whose product has no positive LastKardexPrice in the sheet are skipped,
                    // so those products are left out of the removal.
                    if ((evaluation?.LastKardexPrice ?? 0) <= 0)
                        continue;

                    // Mapping copies the row, and the fields set after it override that copy: each
                    // line removes the row's whole Amount at the old price. For example, a row of
                    // 10 units with LastKardexPrice 500 becomes a line of 10 at 500 with
                    // QtRealAmount 0.
                    var det = PrdAnbarGardaniDetBusiness.GetFactory(ContextGuid, _anbarGardaniKasr, evaluation?.ProductGuid);
                    det = await PrdAnbarGardaniDetMapper.Instance.MapAsync(ContextGuid, item, det, tranName, token);
                    det.Guid = Guid.NewGuid();
                    det.Amount = item.Amount;
                    det.Modified = DateTime.Now;
                    det.QtRealAmount = 0;
                    det.UnitPrice = evaluation.LastKardexPrice;
                    _anbarGardaniKasr.AddToDetList(det);

                }

                // Stored so a later save or delete reloads this same document.
                AnbarGardaniKasrGuid = _anbarGardaniKasr.Guid;
                return _anbarGardaniKasr;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Mirrors GetAnbarGardaniKasrAsync but for the addition document, and it must be built
        /// with the same rows so that both sides cover the same products.
        /// </summary>
        private async Task<PrdAnbarGardaniBusiness> GetAnbarGardaniEzafeAsync(Boolean isDeleteAction, CancellationToken token, String tranName)
        {
            try
            {
                if (isDeleteAction && _anbarGardaniEzafe is not null)
                    return _anbarGardaniEzafe;

                if (_anbarGardaniEzafe is null && AnbarGardaniEzafeGuid != Guid.Empty)
                    _anbarGardaniEzafe = await PrdAnbarGardaniBusiness.GetAsync(ContextGuid, AnbarGardaniEzafeGuid, token, tranName);

                if (isDeleteAction)
                    return _anbarGardaniEzafe;

                if (!(_anbarGardaniDetailList?.Any() ?? false))
                    return null;
                // Dated one second after DateM so the addition follows the removal in time.
                _anbarGardaniEzafe ??= await PrdAnbarGardaniBusiness.GenerateNewAsync(ContextGuid, Guid.NewGuid(), $"ورود به انبار بابت تجدید ارزیابی شماره {Id2}", DateM.AddSeconds(1), token, tranName);
                _anbarGardaniEzafe.ClearListDet();
                _anbarGardaniEzafe.SanadNo = SanadNo;
                _anbarGardaniEzafe.UserGuid = CashierGuid;


                foreach (var item in _anbarGardaniDetailList)
                {
                    var evaluation = GetFromList(item.PrdGuid);
                    // Products without a positive NewPrice are skipped here, even if their removal
                    // line was kept.
                    if ((evaluation?.NewPrice ?? 0) <= 0)
                        continue;

                    // Each line sets Amount to 0 and QtRealAmount to the row's amount at the new
                    // price, so the 10-unit row above comes back as 10 counted units at, say, a
                    // NewPrice of 650.
                    var det = PrdAnbarGardaniDetBusiness.GetFactory(ContextGuid, _anbarGardaniEzafe, evaluation?.ProductGuid);
                    det = await PrdAnbarGardaniDetMapper.Instance.MapAsync(ContextGuid, item, det, tranName, token);
                    det.Guid = Guid.NewGuid();
                    det.Amount = 0;
                    det.Modified = DateTime.Now;
                    det.QtRealAmount = item.Amount;
                    det.UnitPrice = evaluation.NewPrice;
                    _anbarGardaniEzafe.AddToDetList(det);

                }

                AnbarGardaniEzafeGuid = _anbarGardaniEzafe.Guid;
                return _anbarGardaniEzafe;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns the first line for the product or null; if a product appears twice, only its
        /// first line's prices are used by the builders.
        /// </summary>
        public EvaluationDetailModel GetFromList(Guid productGuid)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                if (_detailModelList is null)
                    _detailModelList = new List<EvaluationDetailModel>();
                return _detailModelList.FirstOrDefault(p => p.ProductGuid == productGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Any failure, such as no current cashier, is logged and read as no permission rather than
        /// thrown.
        /// </summary>
        public async Task<Boolean> CanInsertAsync(CancellationToken token = default)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token); ;
                var access = await cashier.GetUserAccessAsync(token);
                return access.Evaluation.Insert;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }

        }

        /// <summary>
        /// Update allows any sheet; Update_Self allows only sheets whose CashierGuid is the current
        /// cashier.
        /// </summary>
        public async Task<Boolean> CanUpdateAsync(CancellationToken token = default)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var access = await cashier.GetUserAccessAsync(token);
                return access.Evaluation.Update || (access.Evaluation.Update_Self && CashierGuid == cashier.Guid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Same rule as CanUpdateAsync, using the Delete and Delete_Self flags.
        /// </summary>
        public async Task<Boolean> CanDeleteAsync(CancellationToken token = default)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var access = await cashier.GetUserAccessAsync(token);
                return access.Evaluation.Delete || (access.Evaluation.Delete_Self && CashierGuid == cashier.Guid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Unlike SaveAsync, this does not take the save semaphore, and its transaction is begun
        /// without a timeout argument.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, CancellationToken token = default, String tranName = "")
        {
            var autoTran = String.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var res = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }

                if (res.HasError)
                    return res;

                // Delete-mode validation loads both linked documents into _anbarGardaniKasr and
                // _anbarGardaniEzafe, which the removal steps below rely on, so it has to run
                // first.
                res.AddReturnedValue(await CheckValidationAsync(true, system, token, tranName));
                if (res.HasError)
                    return res;

                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Evaluation.RemoveAsync(Guid, 1, token, tranName));
                if (res.HasError)
                    return res;

                // Only documents that were loaded or built are removed; if a stored Guid was
                // empty, nothing exists for that side.
                if (_anbarGardaniEzafe != null)
                {
                    res.AddReturnedValue(await _anbarGardaniEzafe.RemoveAsync(system, 1, token, tranName));
                }

                if (_anbarGardaniKasr != null)
                {
                    res.AddReturnedValue(await _anbarGardaniKasr.RemoveAsync(system, 1, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "", nameof(RemoveAsync));

            }
            finally
            {
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true, nameof(RemoveAsync)));
                }
            }

            return res;


        }

        #endregion
    }
}
