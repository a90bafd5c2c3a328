/*
 * Reads, numbers, saves and removes TozieList header rows and their detail rows through an
 * Acc_ModelContext obtained for a transaction name, converting between database entity and
 * business object with a nested two-way mapper. Detail rows go through a
 * TozieListDetailsPersistenceRepository built in the constructor on the same ContextHolder and
 * transaction name. Saving and removing require a transaction name, while reads and numbering
 * accept an empty one and then dispose the context they obtained. Report queries are left to
 * derived classes. Errors whose message says the operation was cancelled or the connection closed
 * become OperationCanceledException, and other errors are logged to WebErrorLog.
 */
using JallaLio.Entities.Accounting.TozieLists;
using JallaLio.Model;
using EntityCache.Business.Accounting.TozieList;
using EntityCache.Core.Repository.Accounting.TozieList;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repositories.Accounting.TozieLists
{
    /// <summary>
    /// Abstract so that derived classes supply GetAllReportAsync; everything else about headers and
    /// details is handled here.
    /// </summary>
    internal abstract class TozieListBasePersistenceRepository : PersistenceRepository<TozieListBusiness, TozieList>, ITozieListRepository
    {
        /// <summary>
        /// Detail repository sharing this repository's ContextHolder, so header and detail work
        /// under one transaction name reach the same context.
        /// </summary>
        private TozieListDetailsPersistenceRepository _detRepo;

        /// <summary>
        /// Both flags return true, and the mapper carries Status and Modified in both directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Both directions return the same mapper instance, which implements both mapping
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<TozieList, TozieListBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TozieListBusiness, TozieList> MapToDatabase => Mapper;
        /// <summary>
        /// Set to null in Dispose, so after disposal MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public TozieListBasePersistenceRepository(ContextHolder db) : base(db)
        {
            _detRepo = new TozieListDetailsPersistenceRepository(db);
        }
        /// <summary>
        /// Repeated calls return at once because IsDisposed is set before teardown; any exception
        /// during teardown is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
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
        /// Looks up the header by guid, marks it for removal in the transaction's context and then
        /// removes the detail rows keyed by the same guid; results from the detail removal are
        /// merged into the returned info.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            // A transaction name is required because removal only marks rows in the caller's
            // context and never disposes it.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            var res = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(nameof(RemoveAsync));

            try
            {
                var context = await dbContext.GetContextAsync(tranName, 60000, nameof(RemoveAsync)).ConfigureAwait(false);
                var dbcontext = (Acc_ModelContext)context;
                var entity = await dbcontext.TozieList.SingleOrDefaultAsync(p => p.Guid == guid , token).ConfigureAwait(false);
                // An unknown guid returns an empty result and leaves detail rows untouched.
                if (entity is null)
                    return res;

                dbcontext.TozieList.Remove(entity);

                res.AddReturnedValue(await _detRepo.RemoveAsync(guid, token, tranName).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Unlike SaveAsync, failures are recorded on the returned result and not rethrown.
                res.AddReturnedValue(ex, "");
            }
            return res;
        }

        public abstract Task<IEnumerable<TozieListRepostBusiness>> GetAllReportAsync(DateTime? dateFrom, DateTime? dateTo, CancellationToken token, string tranName);
        /// <summary>
        /// Convenience overload that passes null for both date bounds.
        /// </summary>
        public Task<IEnumerable<TozieListRepostBusiness>> GetAllReportAsync(CancellationToken token, string tranName) => GetAllReportAsync(null, null, token, tranName);

        /// <summary>
        /// Returns the largest stored Number plus one, so an empty table yields 1 and a table whose
        /// highest Number is 41 yields 42.
        /// </summary>
        public async Task<int> GetNextNumberAsync(CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60000, nameof(GetNextNumberAsync)).ConfigureAwait(false);
            var dbcontext = (Acc_ModelContext)context;

            using var monitor = new JaegerMonitor(nameof(GetNextNumberAsync));
            try
            {
                // Ordering by Number descending and taking one row reads only the current maximum.
                var getEntity = await dbcontext.TozieList.OrderByDescending(x => x.Number).Take(1).SingleOrDefaultAsync(token).ConfigureAwait(false);
                return (getEntity?.Number ?? 0) + 1;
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
                // Provider errors carrying these messages are rethrown as
                // OperationCanceledException so callers see them as cancellation, not failure, and
                // they are not logged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw ;
            }
            finally
            {
                // With no transaction name the context was opened just for this call and is
                // disposed here; with a name it belongs to the caller's transaction and stays
                // open.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetNextNumberAsync)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Upserts the header, deletes every stored detail row for it and re-inserts the item's
        /// current DetailList, so the stored details end up matching the business object.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TozieListBusiness item, CancellationToken token, string tranName)
        {
            // Required because the header and detail writes must share one transaction context.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor(nameof(SaveAsync));

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                var context = await dbContext.GetContextAsync(tranName, 60000, nameof(SaveAsync)).ConfigureAwait(false);
                var dbcontext = (Acc_ModelContext)context;

                // A guid is assigned before mapping so the header row and the detail rows written
                // below use the same key.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();

                var model = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);

                // AddOrUpdateAsync is keyed on model.Guid, so saving an existing guid updates that
                // header instead of adding a second one.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(model, model.Guid).ConfigureAwait(false));
                // Removal comes before insertion; swapping the two would delete the details just
                // saved.
                ret.AddReturnedValue(await _detRepo.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false));
                // A null DetailList is passed on as null rather than an empty list.
                ret.AddReturnedValue(await _detRepo.SaveAsync(item.DetailList?.ToList(), item.Guid, token, tranName).ConfigureAwait(false));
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
                // The exception is logged and added to the result, then rethrown, so callers
                // receive the exception rather than the result.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex, "");
                throw ;
            }
            return ret;
        }

        /// <summary>
        /// Returns null for an unknown guid; otherwise maps the header and attaches its detail rows
        /// fetched by the header's guid.
        /// </summary>
        public override async Task<TozieListBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60000, nameof(GetAsync)).ConfigureAwait(false);
            var dbcontext = (Acc_ModelContext)context;

            using var monitor = new JaegerMonitor(nameof(GetAsync));
            try
            {
                var getEntity = await dbcontext.TozieList
                    .FirstOrDefaultAsync(x => x.Guid == guid , token).ConfigureAwait(false);
                if (getEntity is null)
                    return null;

                // Mapping sets ChangeStatus to NotChanged before the details are attached.
                var ret = await MapFromDatabase.MapAsync(ContextGuid, getEntity, tranName: tranName, token: token).ConfigureAwait(false);

                var dts = await _detRepo.GetAllAsync(ret.Guid, token, tranName).ConfigureAwait(false);
                // Details are added to the business object after mapping because the mapper copies
                // only header fields.
                await ret.AddRangeToListSanadAsync(dts,false).ConfigureAwait(false);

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
                throw ;
            }
            finally
            {
                // Same ownership rule as GetNextNumberAsync: only a context opened without a
                // transaction name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetAsync)).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Copies the same header fields in each direction; detail lists are not mapped here and
        /// are handled by the detail repository.
        /// </summary>
        private class mapper : IItemAsyncMapper<TozieListBusiness, TozieList>, IItemAsyncMapper< TozieList,TozieListBusiness>
        {
            public Task<TozieList> MapAsync(string contextGuid, TozieListBusiness source, TozieList destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source maps to null regardless of any destination passed in.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // When a destination is supplied its listed fields are overwritten in place
                    // and any other fields keep their values.
                    if (destination is null)
                        destination = new TozieList();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Number = source.Number;
                    destination.DateM = source.DateM;
                    destination.DriverName = source.DriverName;
                    destination.DriverMobile1 = source.DriverMobile1;
                    destination.DriverMobile2 = source.DriverMobile2;
                    destination.CarNumber = source.CarNumber;
                    destination.Description = source.Description;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Status = source.Status;



                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The same cancellation-message translation as the repository methods, so
                    // mapping errors surface consistently.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Maps a database row to a business object, creating a new TozieListBusiness bound to
            /// contextGuid when no destination is given.
            /// </summary>
            public Task<TozieListBusiness> MapAsync(string contextGuid, TozieList source, TozieListBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                        destination = new TozieListBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Number = source.Number;
                    destination.DateM = source.DateM;
                    destination.DriverName = source.DriverName;
                    destination.DriverMobile1 = source.DriverMobile1;
                    destination.DriverMobile2 = source.DriverMobile2;
                    destination.CarNumber = source.CarNumber;
                    destination.Description = source.Description;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Status = source.Status;
                    // A freshly loaded list is marked NotChanged so it starts out unmodified.
                    destination.ChangeStatus = EntityChangeSt.NotChanged;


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
            /// List mapping delegates to MapperUtilities with at most 20 mappings run at once.
            /// </summary>
            public Task<List<TozieList>> MapListAsync(string contextGuid, IEnumerable<TozieListBusiness> source, List<TozieList> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
            }
            /// <summary>
            /// The database-to-business direction uses the same helper and the same limit of 20
            /// concurrent mappings.
            /// </summary>
            public Task<List<TozieListBusiness>> MapListAsync(string contextGuid, IEnumerable<TozieList> source, List<TozieListBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
            }
        }

    }
}
