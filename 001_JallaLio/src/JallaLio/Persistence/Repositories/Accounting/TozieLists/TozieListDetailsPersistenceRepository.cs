/*
 * Saves the detail lines of a distribution list under a master record, and maps them both ways
 * between business objects and database entities. SaveAsync maps each item with the nested mapper,
 * stamps the master Guid on it, and adds or updates it in the context of an open transaction. The
 * mapper copies only Guid, Modified, AsGuid, AsType and Status. The repository keeps its own
 * disposed flag next to the base class's flag.
 */
using JallaLio.Entities.Accounting.TozieLists;
using JallaLio.Model;
using EntityCache.Business.Accounting.TozieList;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.TozieList;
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
    internal class TozieListDetailsPersistenceRepository : PersistenceMasterRepository<TozieListDetailBusiness, TozieListDetail>, ITozieListDetailRepository
    {

        #region Dispose
        /// <summary>
        /// Hides the base field so this class can make Dispose run once without relying on the base
        /// state.
        /// </summary>
        private new bool _disposed;
        public override void Dispose()
        {
            try
            {
                if (_disposed)
                {
                    return;
                }
                // Set before the cleanup runs, so a second call returns early even if the first
                // one threw and its error was logged.
                _disposed = true;

                // After disposal, MapFromDatabase and MapToDatabase return null.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// True if either this class or the base class has been disposed.
        /// </summary>
        public new bool IsDisposed
        {
            get => _disposed || base.IsDisposed;
        }
        #endregion Dispose

        /// <summary>
        /// Mapping class
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public TozieListDetailsPersistenceRepository(ContextHolder dbContext) : base(dbContext) { }

        /// <summary>
        /// The same mapper instance serves both directions.
        /// </summary>
        public override IItemAsyncMapper<TozieListDetail, TozieListDetailBusiness> MapFromDatabase { get => Mapper; }

        public override IItemAsyncMapper<TozieListDetailBusiness, TozieListDetail> MapToDatabase { get => Mapper; }

        /// <summary>
        /// A non-empty transaction name is required, because the context belongs to the caller's
        /// transaction and is not disposed here.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<TozieListDetailBusiness> items, Guid masterGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using var _ = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new();
            try
            {
                // Null or empty input returns an empty result without fetching a context.
                if (items != null && items?.Count() > 0)
                {
                    BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName);

                    foreach (var item in items)
                    {
                        TozieListDetail m = await MapToDatabase.MapAsync(ContextGuid, item, new TozieListDetail(), tranName, token);
                        // The mapper does not copy MasterGuid, so it is set here after mapping;
                        // without this line every row would carry the default master.
                        m.MasterGuid = masterGuid;
                        // Rows are matched by the business item's Guid, so a Guid that already
                        // exists is updated and a new one is inserted. Each outcome is collected
                        // into ret.
                        ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync<TozieListDetail>(m, item.Guid));
                    }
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
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(e);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Errors while copying fields are logged, not thrown, so a failed map returns whatever
        /// destination was filled so far.
        /// </summary>
        private class mapper : IItemAsyncMapper<TozieListDetailBusiness, TozieListDetail>, IItemAsyncMapper<TozieListDetail, TozieListDetailBusiness>
        {
            public Task<TozieListDetail> MapAsync(string contextGuid, TozieListDetailBusiness source, TozieListDetail destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source always maps to null, even when a destination was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new TozieListDetail();
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Status = source.Status;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                }

                return Task.FromResult(destination);
            }

            public Task<TozieListDetailBusiness> MapAsync(string contextGuid, TozieListDetail source, TozieListDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        // The new business object is created with the caller's context Guid.
                        destination = new TozieListDetailBusiness(contextGuid);
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Status = source.Status;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Mapping of the whole list is delegated to MapperUtilities, which applies this mapper
            /// to each element.
            /// </summary>
            public Task<List<TozieListDetail>> MapListAsync(string contextGuid, IEnumerable<TozieListDetailBusiness> source, List<TozieListDetail> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<TozieListDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TozieListDetail> source, List<TozieListDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
