/*
 * Persists the detail rows of a master record. SaveAsync maps each business item to a new database
 * entity through the nested mapper, stamps it with the master's Guid, and adds or updates it in
 * the context obtained for the named transaction. One mapper instance serves both directions
 * through MapFromDatabase and MapToDatabase, and it copies Guid, Modified, AsGuid, AsType and
 * Status. Dispose clears that mapper, so both mapping properties return null after disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting.TozieLists;
using PacketParser.Mapping;
using EntityCache.Business.Accounting.TozieList;
using EntityCache.Core.Repository.Accounting.TozieList;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting.TozieLists
{
    internal class TozieListDetailsPersistenceRepository : PersistenceMasterRepository<TozieListDetailBusiness, TozieListDetail>, ITozieListDetailRepository
    {
        /// <summary>
        /// Guards Dispose against running twice; IsDisposed also reports true when only the base
        /// repository has been disposed.
        /// </summary>
        private bool _disposed = false;

        public override IItemAsyncMapper<TozieListDetail, TozieListDetailBusiness> MapFromDatabase { get => Mapper; }

        public override IItemAsyncMapper<TozieListDetailBusiness, TozieListDetail> MapToDatabase { get => Mapper; }

        public bool IsDisposed { get => _disposed || base.IsDisposed; }

        /// <summary>
        /// A single instance implements both mapping directions, so both mapping properties return
        /// this same object.
        /// </summary>
        private mapper Mapper { get; set; } = new();

        public TozieListDetailsPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
        }

        public override void Dispose()
        {
            try
            {
                if (_disposed)
                    return;
                // Set before the cleanup steps so that a repeated call returns early even if
                // base.Dispose throws.
                _disposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception exp)
            {
                // Exceptions during disposal are logged and not rethrown.
                Log.Error(exp, "");
            }
        }

        // پیاده سازی توابع عمومی بازگشت
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<TozieListDetailBusiness> items, Guid masterGuid, short tryCount, CancellationToken token, string tranName)
        {
            // A null or empty transaction name throws before the monitor starts or any context is
            // requested.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty sequence skips the context lookup and returns an empty result.
                if (items != null && items?.Count() > 0)
                {
                    var dbcontext = await dbContext.GetContextAsync(tranName);

                    foreach (var item in items)
                    {
                        // A fresh entity is mapped for each item. The mapper does not copy
                        // MasterGuid, so it is assigned on the next line.
                        var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, new TozieListDetail(), tranName, token);
                        dbItem.MasterGuid = masterGuid;

                        // The business item's Guid is passed as the key for add-or-update, and
                        // each outcome is accumulated in ret; for example, three items yield three
                        // returned values.
                        ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbItem, item.Guid));
                    }
                }
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception exp)
            {
                // Other exceptions are logged and rethrown, so callers never receive a partial
                // ret. ThreadAbortException is rethrown by the clause above without being logged.
                Log.Error(exp, "");

                throw;
            }

            return ret;
        }


        #region Mapper

        private class mapper : IItemAsyncMapper<TozieListDetailBusiness, TozieListDetail>,
                               IItemAsyncMapper<TozieListDetail, TozieListDetailBusiness>
        {
            public async Task<List<TozieListDetail>> MapListAsync(string contextGuid,
                                                                  IEnumerable<TozieListDetailBusiness> source,
                                                                  List<TozieListDetail> destination = null,
                                                                  string tranName = "",
                                                                  CancellationToken token = default)
            {
                // The cast picks which of the two implemented interfaces MapperUtilities uses for
                // each element, here business to database.
                return await MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<TozieListDetailBusiness, TozieListDetail>)this, destination, tranName);
            }

            public async Task<List<TozieListDetailBusiness>> MapListAsync(string contextGuid,
                                                                          IEnumerable<TozieListDetail> source,
                                                                          List<TozieListDetailBusiness> destination = null,
                                                                          string tranName = "",
                                                                          CancellationToken token = default)
            {
                // The cast selects the database-to-business direction for each element.
                return await MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<TozieListDetail, TozieListDetailBusiness>)this, destination, tranName);
            }

            public Task<TozieListDetail> MapAsync(string contextGuid,
                                                  TozieListDetailBusiness source,
                                                  TozieListDetail destination = null,
                                                  string tranName = "",
                                                  CancellationToken token = default)
            {
                try
                {
                    // A null source yields a null result, even when a destination was supplied.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // Without a destination, a new entity is created. SaveAsync always passes one,
                    // so its fields are overwritten in place.
                    if (destination == null)
                        destination = new TozieListDetail();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;

                    destination.Status = source.Status;
                }
                catch (Exception exp)
                {
                    // On failure the error is logged and the destination is returned with whatever
                    // fields were already copied.
                    Log.Error(exp, "");
                }

                return Task.FromResult(destination);
            }

            public Task<TozieListDetailBusiness> MapAsync(string contextGuid,
                                                          TozieListDetail source,
                                                          TozieListDetailBusiness destination = null,
                                                          string tranName = "",
                                                          CancellationToken token = default)
            {

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new TozieListDetailBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;

                    destination.Status = source.Status;
                }
                catch (Exception exp)
                {
                    // As in the other direction, a failure is logged and the partly filled
                    // destination is returned rather than thrown.
                    Log.Error(exp, "");
                }

                return Task.FromResult(destination);
            }
        }

        #endregion Mapper
    }
}
