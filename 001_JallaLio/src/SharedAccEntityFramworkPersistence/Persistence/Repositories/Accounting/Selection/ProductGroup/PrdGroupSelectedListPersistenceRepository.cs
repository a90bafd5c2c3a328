/*
 * Stores selected product group headers through an Entity Framework context and keeps their detail
 * rows in step through a companion detail repository built on the same ContextHolder. A nested
 * mapper converts between the business object and the ProductGroupSelected entity in both
 * directions, and MapFromDatabase and MapToDatabase both return that one instance. Reads fetch the
 * header rows, map them, then load each header's details by its Guid. Saves upsert the header,
 * delete its stored details and re-insert the current detail list. SaveAsync, SaveRangeAsync and
 * RemoveAsync reject an empty transaction name, while GetAsync and GetAllAsync accept one and then
 * dispose the context in their finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using EntityCache.Business.Accounting.Selection.ProductGroup;
using EntityCache.Core.Repository.Accounting.Selection.ProductGroup;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Selection.ProductGroup;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Selection.ProductGroup
{
    internal class PrdGroupSelectedListPersistenceRepository : JallaLio.Persistence.PersistenceRepository<PrdGroupSelectedListBusiness, ProductGroupSelected>, IPrdGroupSelectedListRepository
    {
        /// <summary>
        /// One private class serves as the mapper for both directions, so both base mapper
        /// properties share a single instance held for the repository's lifetime.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdGroupSelectedListBusiness, ProductGroupSelected>, IItemAsyncMapper<ProductGroupSelected, PrdGroupSelectedListBusiness>
        {
            Task<ProductGroupSelected> IItemAsyncMapper<PrdGroupSelectedListBusiness, ProductGroupSelected>.MapAsync
                (string contextGuid, PrdGroupSelectedListBusiness source, ProductGroupSelected destination, string tranName,
                 CancellationToken token)
            {
                try
                {
                    // A null source maps to a null result instead of an exception, and any
                    // destination passed in is discarded.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null) destination = new ProductGroupSelected();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // Code and Description are stored as empty strings when null, but Title is
                    // copied unchanged; a header saved with a null Code therefore reads back with
                    // Code "" because the reverse map does no conversion.
                    destination.Code = source.Code ?? "";
                    destination.Title = source.Title;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description ?? "";

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // These two messages are turned into OperationCanceledException so callers
                    // handle them as cancellation and they skip the error log; any other failure
                    // is logged and rethrown with its original stack.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            Task<PrdGroupSelectedListBusiness> IItemAsyncMapper<ProductGroupSelected, PrdGroupSelectedListBusiness>.MapAsync
                (string contextGuid, ProductGroupSelected source, PrdGroupSelectedListBusiness destination, string tranName,
                 CancellationToken token)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // ContextGuid is set again after construction so that a destination object
                    // passed in by the caller is also bound to the current context.
                    if (destination == null) destination = new PrdGroupSelectedListBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Code = source.Code;
                    destination.Title = source.Title;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description;
                    // Every object mapped from the database is marked Edited, whether or not it
                    // was supplied by the caller.
                    destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.Edited;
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

                return Task.FromResult(destination);
            }

            async Task<List<ProductGroupSelected>> IItemAsyncMapper<PrdGroupSelectedListBusiness, ProductGroupSelected>.MapListAsync
                (string contextGuid, IEnumerable<PrdGroupSelectedListBusiness> source, List<ProductGroupSelected> destination,
                 string tranName, CancellationToken token)
            {
                // Both list methods hand the source and this mapper to MapperUtilities, which maps
                // each item through the matching MapAsync; the direction follows from the generic
                // types of the source and destination lists.
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20).ConfigureAwait(false);
            }

            async Task<List<PrdGroupSelectedListBusiness>>
                IItemAsyncMapper<ProductGroupSelected, PrdGroupSelectedListBusiness>.MapListAsync
                (string contextGuid, IEnumerable<ProductGroupSelected> source, List<PrdGroupSelectedListBusiness> destination,
                 string tranName, CancellationToken token)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20).ConfigureAwait(false);
            }
        }


#pragma warning disable IDE1006 // Naming Styles
        private bool _isDisposed;


        /// <summary>
        /// Built from the same ContextHolder as this repository, so detail reads and writes resolve
        /// their context by the same transaction name as the header. Dispose releases it.
        /// </summary>
        private PrdGroupSelectedDetListPersistenceRepository _detRepo;

        #region مپ کردن و تنظیم لیست پشتیبان مپ
        private mapper Mapper { get; set; } = new mapper();
        #endregion

        #region پراپرتی ها
        public override IItemAsyncMapper<ProductGroupSelected, PrdGroupSelectedListBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PrdGroupSelectedListBusiness, ProductGroupSelected> MapToDatabase => Mapper;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #endregion


        #region سازنده کلاس
        public PrdGroupSelectedListPersistenceRepository(ContextHolder db) : base(db)
        {
            _detRepo = new PrdGroupSelectedDetListPersistenceRepository(db);
        }
        #endregion

        #region متد های حذف
        /// <summary>
        /// Removes a header and every detail row under it. An unknown Guid returns an empty,
        /// error-free result without touching the details. The header is only marked for removal on
        /// the context; this method makes no SaveChanges call.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var j = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The context is looked up by transaction name, and the detail repository receives
                // the same name, so the header and detail removals act on the same transaction.
                Acc_ModelContext db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                var ent = await db.ProductGroupSelected.FirstOrDefaultAsync(w => w.Guid == item, token).ConfigureAwait(false);
                if (ent == null) return ret;
                db.ProductGroupSelected.Remove(ent);

                var tmp = await _detRepo.RemoveAsync(item, token, tranName).ConfigureAwait(false);
                // If detail removal reports an error, that result is returned in place of ret.
                // Exceptions are logged and folded into ret instead of being thrown.
                if (tmp.HasError) return tmp;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        #endregion

        #region متد های علمیاتی
        /// <summary>
        /// Returns null when no row has the Guid. Otherwise the header is mapped and its details
        /// are attached before it is returned.
        /// </summary>
        public override async Task<PrdGroupSelectedListBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using var jmonitor = new JaegerMonitor();
            var db = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext dbContext = (Acc_ModelContext)db;
            {
                try
                {
                    var res = await dbContext.ProductGroupSelected.FirstOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);
                    if (res == null) return null;

                    var ret = await MapFromDatabase.MapAsync(ContextGuid, res, tranName: tranName, token: token)
                                                   .ConfigureAwait(false);

                    if (ret != null)
                    {
                        var det = await _detRepo.GetAllAsync(ret.Guid, token, tranName).ConfigureAwait(false);
                        ret.AddRangeToDetList(det);
                    }

                    return ret;
                }
                catch (ThreadAbortException)
                {
                    throw;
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
                    // With no transaction name, the context was opened only for this read and is
                    // disposed here, on success and on failure alike; with a name it stays open
                    // for the caller's transaction.
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(nameof(GetAsync)).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Only the non-cancel failures come back as a result. OperationCanceledException is
        /// rethrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PrdGroupSelectedListBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var jmonitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A new Guid is assigned before mapping, so the entity and the detail rows both
                // use the generated key.
                if (item.Guid == Guid.Empty) item.Guid = Guid.NewGuid();
                var res = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
                Acc_ModelContext dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                {

                    // The header is inserted or updated by its Guid, and that outcome goes into
                    // ret.
                    ret.AddReturnedValue(await dbContext.AddOrUpdateAsync(res, res.Guid).ConfigureAwait(false));

                    // Details are replaced as a whole: every stored detail for the header is
                    // removed first, then the current list is saved. A null DetList reaches
                    // SaveAsync as null.
                    var deRem = await _detRepo.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false);

                    deRem.AddReturnedValue(await _detRepo.SaveAsync(item.DetList?.ToList(), item.Guid, token, tranName).ConfigureAwait(false));

                    // Detail errors take precedence. Example: the header upsert succeeds and the
                    // detail save fails, so the caller receives deRem with the detail error. When
                    // both succeed, ret is returned with only the header outcome.
                    if (deRem.HasError) return deRem;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfo(ex);
            }

            return ret;
        }
        #endregion

        #region متد های یافتن
        /// <summary>
        /// Saves items one at a time in order and stops at the first error. Example: for A, B and C
        /// where B fails, C is never attempted, and the returned result holds the outcomes for A
        /// and B. An empty sequence returns an empty result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync
            (IEnumerable<PrdGroupSelectedListBusiness> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var jmonitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in items)
                {
                    ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfo(ex);
            }

            return ret;
        }
        /// <summary>
        /// Loads every header and then makes one detail query per header, run one after another on
        /// the same context.
        /// </summary>
        public override async Task<IEnumerable<PrdGroupSelectedListBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            using var jmonitor = new JaegerMonitor();
            var db = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext dbContext = (Acc_ModelContext)db;
            {
                try
                {
                    var query = dbContext.ProductGroupSelected;
                    var business = await MapFromDatabase.MapListAsync(ContextGuid, query, tranName: tranName, token: token).ConfigureAwait(false);

                    // A null or empty mapped list is returned unchanged without any detail
                    // queries.
                    if (business != null && business.Any())
                        foreach (var prdSelected in business)
                        {
                            var det = await _detRepo.GetAllAsync(prdSelected.Guid, token, tranName).ConfigureAwait(false);

                            // Details are attached only when the query returns at least one row,
                            // so headers without details keep an untouched DetList.
                            if (det != null && det.Any())
                                prdSelected.AddRangeToDetList(det);
                        }

                    return business;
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
                        await dbContext.DisposeAsync(nameof(GetAllAsync)).ConfigureAwait(false);
                }
            }
        }

        #endregion

        #region متد های Dispose و Destructor
        /// <summary>
        /// The _isDisposed flag makes a repeat call a no-op. The detail repository is disposed
        /// before the context, and both references are cleared, so later calls on this repository
        /// will find them null.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                _detRepo?.Dispose();
                _detRepo = null;

                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                // Failures during disposal are logged and swallowed, so Dispose does not throw.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
    }
}
