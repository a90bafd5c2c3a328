/*
 * Loads and stores the location rows of a SarNakh record through the Global_ModelContext that the
 * ContextHolder returns for a transaction name. A save maps a business object to a new entity and
 * hands it to AddOrUpdateAsync along with its parent guid and ordinal. Range saves repeat this for
 * each item, and RemoveRangeAsync marks every row of one parent for deletion. GetAllAsync reads a
 * parent's rows back, maps each one into a fresh business object and attaches it to the parent.
 * The nested mapper handles both directions until Dispose clears it.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Global.Tasks;
using EntityCache.Core.Repository.Global.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.Tasks
{
    /// <summary>
    /// Location rows have no Guid key of their own, so saves identify them by SarNakhGuid and
    /// Ordinal instead.
    /// </summary>
    internal class SarNakhLocationPersistenceRepository : PersistenceNoGuidRepository<SarNakhLocationBusiness, Entities.Global.Tasks.SarNakhLocation>, ISarNakhLocationRepository
    {
        #region Prop


        /// <summary>
        /// Only Dispose sets this. GetAllAsync checks it and throws ObjectDisposedException, but
        /// the save and remove methods do not check it.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// One instance implements both mapping directions, so both properties below return this
        /// same object. After Dispose sets it to null, both return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<Entities.Global.Tasks.SarNakhLocation, SarNakhLocationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<SarNakhLocationBusiness, Entities.Global.Tasks.SarNakhLocation> MapToDatabase => Mapper;

        #endregion

        #region Constructors

        public SarNakhLocationPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #endregion
        #region Dispose
        /// <summary>
        /// The body runs only once, because a second call sees IsDisposed and returns. Errors
        /// raised while disposing, including those from the base, are logged and swallowed instead
        /// of reaching the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                IsDisposed = true;
                Mapper = null;

                base.Dispose();

            }
            catch (Exception ex)
            { WebErrorLog.Instance.StartLog(ex); }
        }

        #endregion
        #region Save
        // The base's token forms: TryCount is not used by these saves.
        public override Task<ReturnedSaveFuncInfo> SaveAsync(SarNakhLocationBusiness item, CancellationToken token, string tranName) => SaveAsync(item, 0, token, tranName);
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<SarNakhLocationBusiness> items, CancellationToken token, string tranName) => SaveRangeAsync(items, 0, token, tranName);
        /// <summary>
        /// A null item gives an empty result, not an error. Any failure while getting the context,
        /// mapping or writing is logged and added to the returned result instead of being thrown,
        /// so callers must check the result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(SarNakhLocationBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            if (item == null)
            {
                return ret;
            }

            try
            {

                var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // The destination is passed as null, so the mapper builds a new entity every time.
                var dest = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                // The parent guid and ordinal are the values handed over to identify the row, and
                // the outcome is merged into the result.
                ret.AddReturnedValue(await context.AddOrUpdateAsync(dest, dest.SarNakhGuid, dest.Ordinal).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Items are saved one at a time, in enumeration order, under the same transaction name.
        /// SaveAsync records its own errors, so one failing item does not stop the items after it.
        /// The outer catch only sees errors from outside SaveAsync, such as those raised while
        /// enumerating items.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<SarNakhLocationBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();

            // A null or empty sequence returns an empty result without touching the database.
            if (items == null)
            {
                return ret;
            }

            try
            {
                if (items != null && items.Any())
                {
                    foreach (var item in items)
                    {
                        ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName).ConfigureAwait(false));
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Needs a transaction name, so the context it changes is shared with the caller. A null or
        /// empty name throws ArgumentNullException before any work is done.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                // The query is deferred: Any runs it once to check for rows, and RemoveRange
                // enumerates it again to load and mark them.
                var records = context.SarNakhLocations.Where(x => x.SarNakhGuid == masterGuid);

                if (records != null && records.Any())
                {
                    // This only marks the rows as deleted in the context. Nothing in this method
                    // writes them to the database, so they are removed only when that context's
                    // changes are saved.
                    context.SarNakhLocations.RemoveRange(records);
                }
            }
            catch (ThreadAbortException)
            {
                // Thread aborts pass through untouched. Other exceptions are logged and returned
                // in the result.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;

        }

        #endregion
        #region Fill Properties
        /// <summary>
        /// Fills master's location list: each row whose SarNakhGuid equals master.Guid is mapped
        /// and added through AddDetailLocationListAsync. If there are no rows, the list is left
        /// unchanged. Unlike the saves, this method rethrows errors after logging them.
        /// </summary>
        public async Task GetAllAsync(SarNakhBusiness master, CancellationToken token, string tranName)
        {

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using var monitor = new JaegerMonitor();
            // Fetched before the try so that the finally block can always reach it.
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                var modelContext = context.SarNakhLocations.Where(x => x.SarNakhGuid == master.Guid);

                if (modelContext == null || !modelContext.Any())
                {
                    return;
                }

                foreach (var lst in modelContext)
                {
                    // The entity-to-business mapper expects an existing destination, so a new
                    // business object is made from the factory for each row before that row's
                    // fields are copied into it.
                    var temp = await MapFromDatabase.MapAsync(ContextGuid, lst, await SarNakhLocationBusiness.GetFactoryAsync(ContextGuid, master, token).ConfigureAwait(false), tranName, token).ConfigureAwait(false);
                    await master.AddDetailLocationListAsync(temp).ConfigureAwait(false);
                }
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
                // These two messages are treated as cancellation. They are turned into
                // OperationCanceledException so callers can handle them like a cancelled token,
                // and the original exception is not logged.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With no transaction name, the context is disposed when this call ends. With a
                // name, it is left open for later work under that name.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync(nameof(GetAllAsync)).ConfigureAwait(false);
                }
            }
        }



        #endregion
        #region Fill Method
        /// <summary>
        /// Copies the seven location fields between entity and business object in either direction.
        /// Both MapAsync methods finish synchronously and return an already completed task.
        /// </summary>
        private class mapper : IItemAsyncMapper<SarNakhLocationBusiness, Entities.Global.Tasks.SarNakhLocation>, IItemAsyncMapper<Entities.Global.Tasks.SarNakhLocation, SarNakhLocationBusiness>
        {
            public Task<Entities.Global.Tasks.SarNakhLocation> MapAsync(string contextGuid, SarNakhLocationBusiness source, Entities.Global.Tasks.SarNakhLocation destination = null, string tranName = "", CancellationToken token = default)
            {

                using var monitor = new JaegerMonitor();

                try
                {
                    // A null source maps to null, whatever destination was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // Reuses the given entity when there is one and fills it in place; otherwise
                    // it creates a new one.
                    destination ??= new Entities.Global.Tasks.SarNakhLocation();

                    destination.SarNakhGuid = source.SarNakhGuid;
                    destination.Email = source.Email;
                    destination.WebSite = source.WebSite;
                    destination.Address = source.Address;
                    destination.State = source.State;
                    destination.City = source.City;
                    destination.Ordinal = source.Ordinal;

                    return Task.FromResult(destination);
                }

                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Expects the caller to supply the destination, as GetAllAsync does through the
            /// factory. It stamps the given context guid onto that object before copying the
            /// fields.
            /// </summary>
            public Task<SarNakhLocationBusiness> MapAsync(string contextGuid, Entities.Global.Tasks.SarNakhLocation source, SarNakhLocationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();

                if (destination == null)
                {
                    new ArgumentNullException("Please Pass New Destination");
                }

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination.ContextGuid = contextGuid;

                    destination.SarNakhGuid = source.SarNakhGuid;
                    destination.Email = source.Email;
                    destination.WebSite = source.WebSite;
                    destination.Address = source.Address;
                    destination.State = source.State;
                    destination.City = source.City;
                    destination.Ordinal = source.Ordinal;

                    return Task.FromResult(destination);
                }

                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Both list methods delegate to MapperUtilities. The cast picks which of this class's
            /// two mapper interfaces is used, because the object implements both directions.
            /// </summary>
            public Task<List<Entities.Global.Tasks.SarNakhLocation>> MapListAsync(string contextGuid, IEnumerable<SarNakhLocationBusiness> source, List<Entities.Global.Tasks.SarNakhLocation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<SarNakhLocationBusiness, Entities.Global.Tasks.SarNakhLocation>)this, destination, tranName);
            }

            public Task<List<SarNakhLocationBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Global.Tasks.SarNakhLocation> source, List<SarNakhLocationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<Entities.Global.Tasks.SarNakhLocation, SarNakhLocationBusiness>)this, destination, tranName);
            }
        }

        #endregion

    }
}
