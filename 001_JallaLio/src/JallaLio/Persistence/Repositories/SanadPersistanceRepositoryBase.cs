/*
 * Reads and updates voucher headers (the Sanads table) and joins each header to its articles,
 * which come either from the manual-article repository or from the auto-detail view repository.
 * Each database method gets its context from the shared dbContext holder by tranName. When no
 * transaction name is given, the method disposes that context on exit; otherwise the context stays
 * open for the named transaction. The two write methods require a transaction name and only mark
 * the entity as updated, without saving it here. The private mapper converts between the entity,
 * the business object and the report models, while the derived partial class supplies the abstract
 * queries.
 */
using JallaLio.Entities;
using JallaLio.Model;
using JallaLio.ModelClass;
using JallaLio.Persistence.Repositories.Accounting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Sanad;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class SanadPersistanceRepositoryBase : PersistenceSyncRepository<SanadBusiness, Sanads>, ISanadRepository
    {
        // Written by the repository that derives from this base.
        public abstract System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<PacketParser.BusinessLayer.Models.SanadGhestViewModel>> GetAllSanadGhestAsync(System.Guid sanadGuid, System.Threading.CancellationToken token, string tranName = "");
        /// <summary>
        /// Abstract like the methods below; the concrete repository supplies the query and the
        /// result object.
        /// </summary>
        public abstract System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> RemoveDuplicateSanadNoAsync(System.Threading.CancellationToken token, string tranName = "");
        #region Fields

        /// <summary>
        /// دسترسي به اقلام سند
        /// </summary>
        protected SanadDetPersistenceRepository _manualArticles;

        /// <summary>
        /// Declared as the base view repository type but filled by the constructor with
        /// ViewSanadDetailPersistenceRepository. GetAsync(int), IsVSanadDetailAsync and NextIdAsync
        /// read articles and the next number through it.
        /// </summary>
        protected ViewSanadDetailPersistenceRepositoryBase _autoArticles;

        #endregion Fields

        #region Abstracts

        /// <summary>
        /// The derived repository supplies the renumbering logic; nothing in this base calls it.
        /// </summary>
        public abstract Task<ReturnedSaveFuncInfo> SanadSortAsync(CancellationToken token, string tranName);

        /// <summary>
        /// Overload that accepts tryCount but discards it and forwards the other arguments to the
        /// abstract overload, so no retry happens at this level.
        /// </summary>
        public Task<int> UpdateVSanadDetailAsync(short mode, Guid asGuid, int sanadNo, int oldSanadNo, string oldDateSh, Guid cashierGuid, short tryCount, CancellationToken token, string tranName) => UpdateVSanadDetailAsync(mode, asGuid, sanadNo, oldSanadNo, oldDateSh, cashierGuid, token, tranName);
        public abstract Task<int> UpdateVSanadDetailAsync(short mode, Guid asGuid, int sanadNo, int oldSanadNo, string oldDateSh, Guid cashierGuid,
            CancellationToken token, string tranName);

        /// <summary>
        /// Report query whose rows are probably turned into SanadReportBusiness through a
        /// SanadReportModel mapper such as MapFromSanadReport.
        /// </summary>
        public abstract Task<IEnumerable<SanadReportBusiness>> GetAllAsync(SanadFilter filter,
            CancellationToken token, string tranName);

        public abstract Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(RoznameFilter filter, string tranName,
           CancellationToken token);

        public abstract Task<List<SanadDetRoznameKolBusiness>> GetAllSanadDetRoznameKolAsync(DateTime date1, DateTime date2, string tranName,
             CancellationToken token);

        public abstract Task<List<MoeinTafsilReportModel>> GetMoein2TafsilsRptAsync(DateTime date1, DateTime date2, Guid moeinGuid,
            string tranName,
            CancellationToken token);

        public abstract Task<List<MoeinTafsilReportModel>> GetTafsil2MoeinsRptAsync(DateTime date1, DateTime date2, Guid tafsilGuid,
            string tranName,
            CancellationToken token);

        public abstract Task<List<SanadDetRoznameKolBusiness>> GetTestTarazNameAsync(DateTime date, string tranName,
          CancellationToken token);

        /// <summary>
        /// GetSanadStByGuidTypeAsync calls this with LoadDets false and GetFromDbAsync calls it
        /// with LoadDets true, so both depend on how the derived class treats that flag.
        /// </summary>
        public abstract Task<SanadBusiness> GetAsync(Guid SanadGuid, Document SanadType, bool LoadDets, CancellationToken token, string tranName);

        public abstract Task<List<SanadDetReportBusiness>> GetAllGardeshSanadAsync(ENHesabLevel level, DateTime? date1, DateTime? date2,
            long? code1, long? code2, long? codeMoein, Guid? kolGuid,
       string tranName, int? maxCount, short maxParalelThreads, CancellationToken token);

        /// <summary>
        /// Drops tryCount in the same way as the UpdateVSanadDetailAsync overload and calls the
        /// abstract RemoveAsync once.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid asGuid, Document asType, short tryCount, CancellationToken token, string tranName) => RemoveAsync(asGuid, asType, token, tranName);
        public abstract Task<ReturnedSaveFuncInfo> RemoveAsync(Guid asGuid, Document asType, CancellationToken token, string tranName);

        public abstract Task<List<MoeinTafsilReportModel>> GetTafsilTajmeeReportAsync(DateTime date1, DateTime date2, string moeinCode1, string moeinCode2,
           string tafsilCode1, string tafsilCode2, CancellationToken token, string tranName);

        public abstract Task<List<SanadDetReportBusiness>> GetMoeinTafsilGardeshAsync(DateTime d1, DateTime d2, Guid tafsilGuid,
          string moeinCode1, string moeinCode2, string tranName, CancellationToken token);

        public abstract Task<ReturnedSaveFuncInfo> ChangeSanadNoAsync(List<int> oldSanadNo, int newSanadNo, string description,
            DateTime date, CancellationToken token, string tranName);

        /// <summary>
        /// Forwards to the abstract overload without tryCount; sansdNos is passed on as a single
        /// string exactly as received.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ChangeSanadStatusAsync(string sansdNos, SanadSt st, short tryCount, CancellationToken token, string tranName) => ChangeSanadStatusAsync(sansdNos, st, token, tranName);
        public abstract Task<ReturnedSaveFuncInfo> ChangeSanadStatusAsync(string sansdNos, SanadSt st, CancellationToken token, string tranName);

        public abstract Task<int> CountOfAutoSanadWithDiffrentDateAsync(int sanadNo,
            DateTime dateM,
            Guid asGuid1, short asType1,
            Guid asGuid2, short asType2,
            CancellationToken token, string tranName);

        /// <summary>
        /// Receives the ContextHolder as an argument rather than using the inherited field;
        /// GetEkhtetamieSanadAsync passes its own dbContext.
        /// </summary>
        public abstract Task<SanadBusiness> GetStaticEkhtetamieSanadAsync(ContextHolder dbContext, CancellationToken token, string tranName);
        /// <summary>
        /// Called by GetSanadTempAsync with this repository's dbContext holder.
        /// </summary>
        public abstract Task<List<Sanad_DetBusiness>> GetStaticSanadTempAsync(ContextHolder dbContext, CancellationToken token, string tranName);
        public abstract Task<bool> CheckGhestAsync(Guid sanadGuid, CancellationToken token, string tranName);

        /// <summary>
        /// autoSanadItemsForSave is a params array of (Document, Guid) pairs, so callers may pass
        /// none. lst carries the view-detail covers that belong to the save.
        /// </summary>
        public abstract Task<ReturnedSaveFuncInfo> SaveAsync(string caller,
            SanadBusiness item, EnSystem system, int oldSanadNo,
            CancellationToken token, string tranName, IEnumerable<ViewSanadDetailCoverBusiness> lst,
            params Tuple<Document, Guid>[] autoSanadItemsForSave);
        public abstract Task<decimal> GetBeforeAccountAsync(Guid tafsilGuid, Guid asGuid, Document asType,
            CancellationToken token, string tranName);

        public abstract Task<DateTime?> GetSanadBargashtDateAsync(decimal price, Guid debitTafsilGuid, Guid creditTafsilGuid,
            int sanadNo, CancellationToken token, string tranName);

        public abstract Task<List<Sanad_DetBusiness>> GetSanadTemporaryAsync(CancellationToken token, string tranName);

        #endregion Abstracts

        #region Constructors

        /// <summary>
        /// The header repository and both article repositories are built on the same ContextHolder,
        /// so they resolve a given tranName against the same holder.
        /// </summary>
        public SanadPersistanceRepositoryBase(ContextHolder db) : base(db)
        {
            _manualArticles = new SanadDetPersistenceRepository(db);
            _autoArticles = new ViewSanadDetailPersistenceRepository(db);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The read and write mappings both return the single private Mapper instance. After
        /// Dispose sets it to null, both properties return null.
        /// </summary>
        public override IItemAsyncMapper<Sanads, SanadBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<SanadBusiness, Sanads> MapToDatabase => Mapper;
        /// <summary>
        /// Unlike MapFromDatabase, this property and the next each hold a separate mapper instance
        /// and can be replaced through their public setters; Dispose does not clear them.
        /// </summary>
        public IItemAsyncMapper<SanadReportModel, SanadReportBusiness> MapFromSanadReport { get; set; } = new mapper();
        public IItemAsyncMapper<SanadDetRoznameKolModel, SanadDetRoznameKolBusiness> MapFromRoznameKolModel { get; set; } = new mapper();
        /// <summary>
        /// Fixed overrides telling the base repository that this entity has a status and a modified
        /// field.
        /// </summary>
        public override bool HasStatus { get { return true; } }

        public override bool HasModified { get { return true; } }

        public bool IsDisposed { get; private set; }

        private mapper Mapper { get; set; } = new mapper();

        #endregion Properties

        #region Methods

        #region GetMethods

        /// <summary>
        /// Finds the header by voucher number. If no header exists but auto-detail rows do, it
        /// builds a header in memory from those rows. It returns null only when there is neither a
        /// header nor any detail row.
        /// </summary>
        public async Task<SanadBusiness> GetAsync(int SanadNO, CancellationToken token, string tranName)
        {
            using var j = new JaegerMonitor();
            // The context is fetched and cast before the try, so a failure or an invalid cast here
            // reaches the caller without logging and without the finally block.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                SanadBusiness ret = null;
                Sanads item = await context.Sanads.
                     FirstOrDefaultAsync(p => p.SanadNo == SanadNO, token).ConfigureAwait(false);
                if (item != null)
                {
                    ret = await MapFromDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                    // A manual voucher takes its articles only from the manual repository, keyed
                    // by the header Guid with Document.ManualSanad, and returns early, so the view
                    // rows for the same number are never read.
                    if (ret.SanadType == SanadType.ManualVoucher)
                    {
                        // Unlike the by-Guid GetAsync, this path checks for null or empty results
                        // before adding articles.
                        var manualSanadDet = await _manualArticles.GetAllAsync(ret.Guid, Document.ManualSanad, null, null, token, tranName).ConfigureAwait(false);
                        if (manualSanadDet != null && manualSanadDet.Any())
                        {
                            await ret.AddRangeToListSanadAsync(manualSanadDet, EnSystem.Accounting, false, token).ConfigureAwait(false);
                        }
                        return ret;
                    }
                    // Every header that is not a manual voucher gets its articles from the view by
                    // voucher number. They are mapped with SanadDetMapper and added under
                    // EnSystem.Accounting.
                    var autoSanadDet = await _autoArticles.GetAllSanadDetailsAsync(SanadNO, token, tranName).ConfigureAwait(false);
                    if (autoSanadDet != null && autoSanadDet.Any())
                    {
                        var lstSanadDetOnly = await SanadDetMapper.Instance.MapListAsync(ContextGuid, autoSanadDet, new List<Sanad_DetBusiness>(), tranName, token).ConfigureAwait(false); ;
                        await ret.AddRangeToListSanadAsync(lstSanadDetOnly, EnSystem.Accounting, false, token).ConfigureAwait(false);
                    }
                    return ret;
                }
                // With no header row, the view rows for the number become the only source. The
                // first row supplies the description, date, status and cashier as user.
                var lst = await _autoArticles.GetAllSanadDetailsAsync(SanadNO, token, tranName).ConfigureAwait(false);
                if (lst != null && lst.Any())
                {
                    var first = lst.FirstOrDefault();
                    ret = new SanadBusiness(ContextGuid, first.SanadNo)
                    {
                        Description = first?.Description,
                        Status = true,
                        DateM = first.DateM,
                        SanadSt = first.SanadST,
                        Modified = DateTime.Now,
                        UserGuid = first.CashierGuid
                    };
                    // Uses the first row's AsGuid as the header Guid when it is set. Otherwise a
                    // fresh Guid is generated, so repeated calls on a headerless number return
                    // different Guids.
                    if ((first?.AsGuid ?? Guid.Empty) != Guid.Empty)
                        ret.Guid = first.AsGuid;
                    else
                        ret.Guid = Guid.NewGuid();
                    // A headerless voucher is marked Edited only when the first row has a non-zero
                    // number and no row is a manual document. Otherwise ChangeStatus keeps the
                    // value the constructor gave it.
                    if (first.SanadNo != 0)
                    {
                        if (lst == null || !lst.Any(q => q.AsType == Document.ManualSanad))
                            ret.ChangeStatus = EntityChangeSt.Edited;
                    }
                    // Replaces the number taken from the first row in the constructor with the
                    // number that was asked for, so the result always carries SanadNO.
                    ret.SanadNo = SanadNO;
                    var lstSanadDetOnly = await SanadDetMapper.Instance.MapListAsync(ContextGuid, lst, new List<Sanad_DetBusiness>(), tranName, token).ConfigureAwait(false);
                    // Unlike the header-backed path above, these articles are added under
                    // EnSystem.NA.
                    await ret.AddRangeToListSanadAsync(lstSanadDetOnly, EnSystem.NA, false, token).ConfigureAwait(false);
                }
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // A failure whose message contains one of these two texts is turned into a plain
                // OperationCanceledException, so callers see cancellation rather than a logged
                // error. Any other failure is logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Disposes only contexts that this call created without a transaction name; a
                // named-transaction context must stay open for its later steps.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Finds the header by Guid. A missing row maps to null, because the mapper returns null
        /// for a null source, and the method then returns null without loading articles.
        /// </summary>
        public override async Task<SanadBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using var j = new JaegerMonitor();
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                Sanads item = await context.Sanads.
                     FirstOrDefaultAsync(p => p.Guid == guid, token).ConfigureAwait(false);
                var ret = await MapFromDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                if (ret != null)
                {
                    // Always loads manual articles keyed by the header Guid with
                    // Document.ManualSanad, whatever the header's SanadType. View-based articles
                    // are not read here, and the result is added without a null or empty check.
                    var manualSanadDet = await _manualArticles.GetAllAsync(ret.Guid, Document.ManualSanad, null, null, token, tranName)
                        .ConfigureAwait(false);
                    await ret.AddRangeToListSanadAsync(manualSanadDet, EnSystem.NA, false, token).ConfigureAwait(false);
                }
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        #endregion GetMethods

        #region Save

        /// <summary>
        /// Records the delivery outcome sent back for a voucher onto its stored row. It requires a
        /// transaction name and throws ArgumentNullException when the name is null or empty.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            // No finally or dispose here; the context belongs to the named transaction, which the
            // check above makes mandatory.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var j = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                token.ThrowIfCancellationRequested();
                var q = await context.Sanads.FirstOrDefaultAsync(p => p.Guid == item.Guid, token).ConfigureAwait(false);
                // An unknown Guid is not an error; the empty result is returned and nothing is
                // updated.
                if (q == null)
                    return ret;
                q.HostRefrenced = item.HostRefrenced;
                // A true SaveResultStatus becomes Executed and a false one becomes Error; no other
                // ServerStatus value is set here.
                q.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.Executed : ServerStatusForClient.Error;
                q.DeliveryMessage = item.Message;
                q.DeliveryShortMessage = item.Shortmessage;
                // Marks the row as updated in the transaction's context only; no save is issued in
                // this method.
                context.Update(q);
            }
            catch (OperationCanceledException ex)
            {
                // Unlike the read methods, cancellation is stored in the returned result instead
                // of being thrown.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #endregion Save

        /// <summary>
        /// Returns NotControled both when no header has this number and when any exception occurs,
        /// including cancellation. Callers therefore cannot tell a missing header, a failure and a
        /// real NotControled status apart.
        /// </summary>
        public async Task<SanadSt> GetSanadStBySanadNoAsync(int sanadNo, CancellationToken token, string tranName)
        {
            using var j = new JaegerMonitor();
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var ret = (await context.Sanads.
                    FirstOrDefaultAsync(p => p.SanadNo == sanadNo, token).ConfigureAwait(false))?.SanadSt ?? SanadSt.NotControled;
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return SanadSt.NotControled;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Voucher numbers are taken from the auto-detail repository, not from the Sanads table.
        /// </summary>
        public Task<int> NextIdAsync(CancellationToken token, string tranName)
        {
            return _autoArticles.NextSanadNoAsync(token, tranName);
        }

        /// <summary>
        /// Returns 0 when no header has this Guid. A stored voucher number of 0 gives the same
        /// result.
        /// </summary>
        public async Task<int> GetSanadNoByGuidAsync(Guid guid, CancellationToken token, string tranName)
        {
            using var j = new JaegerMonitor();
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var ret = (await context.Sanads.
                  FirstOrDefaultAsync(p => p.Guid == guid, token).ConfigureAwait(false))?.SanadNo ?? 0;
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// True when the view holds at least one detail row for the number, whether or not a header
        /// exists. It opens no context of its own, so context handling is left to the view
        /// repository.
        /// </summary>
        public async Task<bool> IsVSanadDetailAsync(int SanadNo, CancellationToken token, string tranName)
        {
            try
            {
                var q = await _autoArticles.GetAllSanadDetailsAsync(SanadNo, token, tranName).ConfigureAwait(false);
                bool ret = q.Count > 0;
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public async Task<SanadSt> GetSanadStByGuidTypeAsync(Guid SanadGuid, Document SanadType, CancellationToken token, string tranName)
        {
            // Loads the header without articles and returns NotControled when none is found.
            return (await GetAsync(SanadGuid, SanadType, false, token, tranName).ConfigureAwait(false))?.SanadSt ?? SanadSt.NotControled;
        }

        public Task<SanadBusiness> GetFromDbAsync(Guid sanadGuid, Document sanadType, CancellationToken token, string tranName)
        {
            return GetAsync(sanadGuid, sanadType, true, token, tranName);
        }

        public Task<List<Sanad_DetBusiness>> GetSanadTempAsync(CancellationToken token, string tranName)
        {
            return GetStaticSanadTempAsync(dbContext, token, tranName);
        }

        public Task<SanadBusiness> GetEkhtetamieSanadAsync(CancellationToken token, string tranName)
        {
            return GetStaticEkhtetamieSanadAsync(dbContext, token, tranName);
        }

        /// <summary>
        /// Returns Guid.Empty when no header has this number. If several headers share the number,
        /// the first one the query returns wins.
        /// </summary>
        public async Task<Guid> GetGuidBySanadNoAsync(int sanadNo, CancellationToken token, string tranName)
        {
            using var j = new JaegerMonitor();
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var ret = (await context.Sanads.FirstOrDefaultAsync(p => p.SanadNo == sanadNo, token)
                    .ConfigureAwait(false))?.Guid ?? Guid.Empty;
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The IsDisposed flag is set before base.Dispose runs, so a second call returns at once
        /// even if the first one threw. Any exception from base disposal is logged and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Sets a new status id on the header found by key, stamps Modified with local time, and
        /// resets ServerStatus to Waiting. It requires a transaction name.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeStatusIdAsync(Guid guid, int statusId, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var j = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Unlike the other methods, the context is fetched inside the try, so a failure
                // here is logged and returned in the result rather than thrown.
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // FindAsync looks up the primary key and first checks entities already tracked by
                // this context. The token is not passed to it.
                var q = await context.Sanads.FindAsync(new object[] { guid }).ConfigureAwait(false);
                if (q == null)
                    return res;
                // The int is narrowed to short; in the default unchecked context a value outside
                // the short range wraps, for example 40000 becomes -25536.
                q.StatusId = (short)statusId;
                q.Modified = DateTime.Now;
                q.ServerStatus = ServerStatusForClient.Waiting;
                // Like SetSaveResult, this only marks the row as updated; saving depends on
                // whoever completes the named transaction.
                context.Update(q);
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        #endregion Methods

        #region Mapper

        /// <summary>
        /// Implements four mapping directions in one class; MapFromDatabase, MapToDatabase,
        /// MapFromSanadReport and MapFromRoznameKolModel are all typed as these interfaces.
        /// </summary>
        private class mapper : IItemAsyncMapper<SanadBusiness, Sanads>, IItemAsyncMapper<Sanads, SanadBusiness>,
            IItemAsyncMapper<SanadDetRoznameKolModel, SanadDetRoznameKolBusiness>, IItemAsyncMapper<SanadReportModel, SanadReportBusiness>
        {
            /// <summary>
            /// Builds or refreshes the Sanads row from the business object. Id is not assigned, so
            /// a supplied destination keeps its own Id and a new one starts with the default.
            /// </summary>
            public async Task<Sanads> MapAsync(string contextGuid, SanadBusiness source,
                Sanads destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                        destination = new Sanads();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    // The number is taken from the business object's async GetSanadNoAsync rather
                    // than copied from a field, which is why this overload is truly asynchronous
                    // and receives the token and transaction name.
                    destination.SanadNo = await source.GetSanadNoAsync(token, tranName).ConfigureAwait(false);
                    destination.SanadSt = source.SanadSt;
                    destination.UserGuid = source.UserGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.StatusId = source.StatusId;
                    destination.SanadType = source.SanadType;
                    destination.IsTemp = source.IsTemp;
                    // Metadata is stored as a JSON string and is read back with
                    // FromJson<SanadMetaData> in the reverse mapping.
                    destination.MetaData = PacketParser.Json.ToStringJson(source.MetaData);
                    return destination;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Returns null for a null source. Otherwise it fills the destination or a new
            /// SanadBusiness built with the context id and number, overwriting even a supplied
            /// destination's ContextGuid.
            /// </summary>
            public Task<SanadBusiness> MapAsync(string contextGuid, Sanads source,
                SanadBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new SanadBusiness(contextGuid, source.SanadNo);
                    destination.ContextGuid = contextGuid;
                    destination.Id = source.Id;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;
                    destination.UserGuid = source.UserGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.StatusId = source.StatusId;
                    destination.SanadType = source.SanadType;
                    destination.IsTemp = source.IsTemp;
                    destination.MetaData = PacketParser.Json.FromJson<SanadMetaData>(source.MetaData);
                    // Every header loaded from the database is marked Edited, so a later save
                    // treats it as an existing record.
                    destination.ChangeStatus = EntityChangeSt.Edited;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Both list overloads delegate to MapperUtilities with this instance as the item
            /// mapper and pass the destination list through.
            /// </summary>
            public Task<List<Sanads>> MapListAsync(string contextGuid, IEnumerable<SanadBusiness> source,
                List<Sanads> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<SanadBusiness>> MapListAsync(string contextGuid, IEnumerable<Sanads> source,
                List<SanadBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            /// <summary>
            /// Converts a daily-summary row; the only derived value is DateM, which
            /// Calendar.ShamsiToMiladi produces from the Datesh string.
            /// </summary>
            public Task<SanadDetRoznameKolBusiness> MapAsync(string contextGuid, SanadDetRoznameKolModel source,
                SanadDetRoznameKolBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new SanadDetRoznameKolBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.CodeKol = source.CodeKol;
                    destination.Credit = source.Credit;
                    destination.DateM = PacketParser.Calendar.ShamsiToMiladi(source.Datesh);
                    destination.Debit = source.Debit;
                    destination.SanadNo = source.SanadNo;
                    destination.KolName = source.KolName;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<List<SanadDetRoznameKolBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadDetRoznameKolModel> source,
                List<SanadDetRoznameKolBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            /// <summary>
            /// Straight field copy for report rows; DateSh and DateM are both copied as given, with
            /// no conversion between them.
            /// </summary>
            public Task<SanadReportBusiness> MapAsync(string contextGuid, SanadReportModel source,
                SanadReportBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new SanadReportBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.DateSh = source.DateSh;
                    destination.SanadSt = source.SanadSt;
                    destination.SanadType = source.SanadType;
                    destination.Sum = source.Sum;
                    destination.UserGuid = source.UserGuid;
                    destination.Description = source.Description;
                    destination.SanadNo = source.SanadNo;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<List<SanadReportBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadReportModel> source,
                List<SanadReportBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion Mapper
    }
}
