/*
 * Stores and loads selected-product list headers (PrdSelected) together with their detail rows,
 * which a second repository built on the same ContextHolder handles. Each read fetches the header
 * row, maps it into a PrdSelectedBusiness through the nested mapper, then attaches the detail rows
 * found under the header's Guid. Each save upserts the header, deletes every existing detail row
 * for that Guid and writes the current DetList in its place. Remove, Save and SaveRange require a
 * transaction name. Get and GetAll also run without one and then dispose the context they opened.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class PrdSelectedListPersistenceRepository : PersistenceRepository<PrdSelectedBusiness, PrdSelected>, IPrdSelectedListRepository
    {
       
      
        bool _isDisposed = false;
        /// <summary>
        /// Built from the same ContextHolder as this repository, so header and detail operations
        /// run through the same named transaction context. It is disposed and nulled by Dispose.
        /// </summary>
        PrdSelectedDetListPersistenceRepository _Prd_DetailsRepo;


        /// <summary>
        /// Both flags are overridden to true for the base repository. The mappers copy Modified in
        /// both directions, and the read mapper resets ChangeStatus.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        #region Constractor
        public PrdSelectedListPersistenceRepository(ContextHolder db) : base(db)
        {
            _Prd_DetailsRepo = new PrdSelectedDetListPersistenceRepository(db);
        }
        #endregion

        #region IPrdSelectedListRepository
        #region PrdSelected
        #region Remove
        /// <summary>
        /// The item parameter is the header's Guid. The same Guid is passed to the details
        /// repository, so the header and all detail rows keyed to it are removed together.
        /// </summary>
        public async override Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, CancellationToken token, string tranName)
        {
            // Removal only marks rows in a transaction-bound context, so a missing name is
            // rejected before any work starts.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var j = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                Acc_ModelContext dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                PrdSelected prdSelected = dbContext.ListPrds.FirstOrDefault(w => w.Guid == item);
                // An unknown Guid is not an error: the empty result is returned and the details
                // repository is never called.
                if (prdSelected == null)
                    return ret;
                dbContext.ListPrds.Remove(prdSelected);
                // Runs after the header is marked for deletion. A detail failure is returned as
                // is, and this method does not undo the header removal.
                var removeReturn = await _Prd_DetailsRepo.RemoveAsync(item, token, tranName).ConfigureAwait(false);
                if (removeReturn.HasError)
                    return removeReturn;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and folded into the returned info instead of being thrown.
                // Callers must check HasError.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        #endregion
        #region Get
        public async override Task<PrdSelectedBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using var j = new JaegerMonitor();
            // The context is fetched outside the try, so a failure to obtain it reaches the caller
            // without logging and skips the finally block.
            Acc_ModelContext dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                PrdSelected prdSelected = await dbContext.ListPrds.FirstOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);
                if (prdSelected == null)
                    return null;
                var ret = await MapFromDatabase.MapAsync(ContextGuid, prdSelected, null, "", token).ConfigureAwait(false);
                if (ret != null)
                {
                    // Details are loaded only when mapping produced an object. They are looked up
                    // by the mapped Guid, which the mapper copied from the row.
                    var detList = await _Prd_DetailsRepo.GetAllAsync(ret.Guid, token, tranName).ConfigureAwait(false);
                    ret.AddRangeToDetList(detList);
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
                // Errors are recognised by message text: these two messages become an
                // OperationCanceledException, so callers see them as cancellation and not as
                // logged faults.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    ex = new OperationCanceledException();
                    throw ex;
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Without a transaction name the context belongs to this call alone and is
                // disposed here. With a name, it is left open for the rest of the transaction.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync().ConfigureAwait(false);
            }
        }
        #endregion
        #region Save
        public async override Task<ReturnedSaveFuncInfo> SaveAsync(PrdSelectedBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var j = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A header without an id gets a new Guid before mapping. The same value then keys
                // the upsert and every detail row saved below.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();
                var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // The header is inserted or updated by its Guid, and the result is merged into
                // ret.
                ret.AddReturnedValue(await dbContext.AddOrUpdateAsync(dbItem, dbItem.Guid).ConfigureAwait(false));
                // Detail rows are replaced, not diffed: if the stored header had 3 detail rows and
                // DetList now holds 2, all 3 are deleted and the 2 are written again under
                // item.Guid.
                var removed = await _Prd_DetailsRepo.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false);
                // The save result is merged into the removal result, so a failure in either step
                // appears on the single object checked below.
                removed.AddReturnedValue(await _Prd_DetailsRepo.SaveAsync(item.DetList?.ToList(), item.Guid, token, tranName).ConfigureAwait(false));
                // On a detail error, the detail result is returned and any header outcome
                // collected in ret is dropped. On success, ret is returned, holding only the
                // header upsert result.
                if (removed.HasError)
                    return removed;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // A non-cancellation failure is logged and turned into a returned error, never
                // rethrown.
                return new ReturnedSaveFuncInfo(ex);
            }

            return ret;
        }
        public async override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdSelectedBusiness> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var j = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Items are saved one by one in order. The loop stops at the first item whose save
                // reports an error, and earlier items saved in the same transaction are not undone
                // here.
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
        #endregion
        #region Get
        public async Task<IEnumerable<PrdSelectedBusiness>> GetAllAsync(string title, string description, CancellationToken token, string tranName)
        {
            using var j = new JaegerMonitor();
            Acc_ModelContext dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Null becomes an empty string before FixString. Only the normalised value is
                // compared below, while title is used exactly as passed.
                description = Text.FixString(description ?? "");
                // Each filter is skipped when its input is empty: title null matches every row,
                // and a normalised description of "" matches every row. Otherwise the column must
                // contain the text, so title "ab" matches "Cab list".
                List<PrdSelected> prdSelectedList = await dbContext.ListPrds.Where(e =>
                     (title == null || e.Title.Contains(title))
                     && (description == "" || e.Description.Contains(description))
                 ).ToListAsync(token).ConfigureAwait(false);
                var business = await MapFromDatabase.MapListAsync(ContextGuid, prdSelectedList, null, tranName, token).ConfigureAwait(false);
                // A null or empty mapping result skips the detail lookups. The same object is
                // returned, so callers may receive null.
                if (business != null && business.Any())
                    foreach (var prdSelected in business)
                    {
                        // One detail query runs per header, so N matching headers cost N extra
                        // queries in the same context.
                        var detList = await _Prd_DetailsRepo.GetAllAsync(prdSelected.Guid, token, tranName).ConfigureAwait(false);
                        if (detList != null && detList.Any())
                            prdSelected.AddRangeToDetList(detList);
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
                {
                    ex = new OperationCanceledException();
                    throw ex;
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync().ConfigureAwait(false);
            }
        }
        #endregion
        #endregion

        public override void Dispose()
        {
            try
            {
                // The flag makes repeated Dispose calls do nothing after the first.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // The detail repository is disposed before the shared context holder. Both
                // references are nulled so later use fails rather than reaching disposed objects.
                _Prd_DetailsRepo?.Dispose();
                _Prd_DetailsRepo = null;
                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and swallowed, so Dispose never throws.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Mapper
        #region Properties
        /// <summary>
        /// Each property read creates a new mapper. It holds no state, so the instances are
        /// interchangeable.
        /// </summary>
        public override IItemAsyncMapper<PrdSelected, PrdSelectedBusiness> MapFromDatabase => new mapper();
        public override IItemAsyncMapper<PrdSelectedBusiness, PrdSelected> MapToDatabase => new mapper();
        #endregion
        /// <summary>
        /// A single class implements both mapping directions and copies the same seven persisted
        /// fields each way.
        /// </summary>
        class mapper : IItemAsyncMapper<PrdSelectedBusiness, PrdSelected>
                        , IItemAsyncMapper<PrdSelected, PrdSelectedBusiness>
        {
            #region Methods
            public Task<PrdSelected> MapAsync(string contextGuid, PrdSelectedBusiness source, PrdSelected destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source maps to null rather than an empty entity.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A supplied destination is updated in place. Fields not listed below keep
                    // their existing values.
                    if (destination == null)
                    {
                        destination = new PrdSelected();
                    }
                    destination.Guid = source.Guid;
                    destination.Code = source.Code;
                    destination.Title = source.Title;
                    destination.Type = source.Type;
                    destination.UserGuid = source.UserGuid;
                    destination.Description = source.Description;
                    destination.Modified = source.Modified;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        ex = new OperationCanceledException();
                        throw ex;
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);

            }
            /// <summary>
            /// Business objects are created for the given context Guid. ContextGuid is assigned
            /// again below, so a passed-in destination is also moved to this context.
            /// </summary>
            public Task<PrdSelectedBusiness> MapAsync(string contextGuid, PrdSelected source, PrdSelectedBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new PrdSelectedBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Code = source.Code;
                    destination.Title = source.Title;
                    destination.Type = source.Type;
                    destination.UserGuid = source.UserGuid;
                    destination.Description = source.Description;
                    destination.Modified = source.Modified;
                    // A freshly loaded object starts as NotChanged. Fields are assigned before
                    // this line, so any change tracking those assignments trigger is reset here.
                    destination.ChangeStatus = EntityChangeSt.NotChanged;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        ex = new OperationCanceledException();
                        throw ex;
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);

            }
            /// <summary>
            /// Both list overloads delegate to MapperUtilities with this mapper. The token is not
            /// passed on.
            /// </summary>
            public Task<List<PrdSelected>> MapListAsync(string contextGuid, IEnumerable<PrdSelectedBusiness> source, List<PrdSelected> destination = null, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            public Task<List<PrdSelectedBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdSelected> source, List<PrdSelectedBusiness> destination = null, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            #endregion
        }
        #endregion
    }
}
