/*
 * Stores and loads order headers whose detail rows are kept by a separate detail repository on the
 * same connection. Reads filter headers by DetailGuid and OrderType and map them to business
 * objects whose detail lists come from the detail repository's mapper. Removal deletes the header
 * and its details while holding the shared DbSemaphore, retrying after a one-second pause while
 * tryCount lasts. Query failures are logged and return null; removal failures come back in a
 * ReturnedSaveFuncInfo. The mapper holds the detail repository, so both mapping directions map the
 * detail list along with the header fields.
 */
using System.Threading;
using EntityCache.Business.OrderDepot;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    internal class OrderAbadPersistanceRepository : PersistenceRepository<OrderAbadBusiness, OrderAbad>, IOrderAbadRepository
    {
        /// <summary>
        /// A second reference to the connection the base class also receives.
        /// </summary>
        SQLiteAsyncConnection connectionAync;
        /// <summary>
        /// Built in the constructor on the same connection and context, and shared with the mapper.
        /// </summary>
        AbadDetPersistanceRepository AbadDetRepo;
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// The property initializer has already created a mapper without a detail repository; the
        /// constructor replaces it with one that holds AbadDetRepo.
        /// </summary>
        public OrderAbadPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            connectionAync = asyncConnection;
            AbadDetRepo = new AbadDetPersistanceRepository(asyncConnection, context);
            Mapper = new mapper(AbadDetRepo);
        }

        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Returns all headers matching both DetailGuid and OrderType, each with its detail list
        /// mapped in.
        /// </summary>
        public async Task<List<OrderAbadBusiness>> GetAsync(Guid DetailGuid, Document OrderType, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    return await MapFromDatabase
                    .MapListAsync(ContextGuid, await AsyncConnection
                    .Table<OrderAbad>()
                    .Where(p => p.DetailGuid == DetailGuid && p.OrderType == OrderType)
                    .ToListAsync());
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
            }
        }
        /// <summary>
        /// Deletes the header rows whose Guid equals OrderGuid, then that order's details; the
        /// returned info is empty on success.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Remove(Guid OrderGuid, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // The semaphore is held across both deletes, so the header and detail removals
                    // run as one step with respect to other holders of DbSemaphore.
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {

                        await AsyncConnection
                        .Table<OrderAbad>()
                        .DeleteAsync(w => w.Guid == OrderGuid);
                        await AbadDetRepo.RemoveAsync(OrderGuid, tryCount, tranName);

                    }
                    finally
                    {
                        // This finally runs before the outer catch, so the semaphore is already
                        // free when a retry calls WaitAsync again.
                        Locks.DbSemaphore.Release();
                    }
                }
                catch (Exception ex)
                {
                    // While retries remain, nothing is logged and this attempt's exception is not
                    // recorded.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        // The retry's own result is returned in place of this attempt's. With
                        // tryCount 3, up to four attempts run, the last failed one logging.
                        return await Remove(OrderGuid, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                    // Only the attempt with no retries left records its exception in the result.
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Mirrors the other repositories: idempotent, and exceptions from the base Dispose are
        /// logged rather than thrown.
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
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        public override IItemAsyncMapper<OrderAbad, OrderAbadBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<OrderAbadBusiness, OrderAbad> MapToDatabase => Mapper;

        private class mapper : IItemAsyncMapper<OrderAbadBusiness, OrderAbad>,
            IItemAsyncMapper<OrderAbad, OrderAbadBusiness>
        {
            /// <summary>
            /// Set only by the second constructor, which the repository's constructor uses.
            /// </summary>
            private AbadDetPersistanceRepository _abadDetRepo;
            public mapper()
            {
            }

            public mapper(AbadDetPersistanceRepository abadDetRepo)
            {
                _abadDetRepo = abadDetRepo;
            }
            public async Task<OrderAbad> MapAsync(string contextGuid, OrderAbadBusiness source, OrderAbad destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        destination = new OrderAbad();
                    }
                    destination.OrderType = source.OrderType;
                    destination.DetailGuid = source.DetailGuid;
                    destination.RefrencedGuid = source.RefrencedGuid;
                    destination.ShapeInfo = source.ShapeInfo;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    // Maps the business ListAbad into a list started from the entity's current
                    // DetList and stores the result back as DetList.
                    destination.DetList
                     = await _abadDetRepo.MapToDatabase
                    .MapListAsync(contextGuid, source.ListAbad, destination.DetList.ToList(), "");
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                return destination;
            }

            public async Task<OrderAbadBusiness> MapAsync(string contextGuid, OrderAbad source, OrderAbadBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        destination = new OrderAbadBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.OrderType = source.OrderType;
                    destination.DetailGuid = source.DetailGuid;
                    destination.RefrencedGuid = source.RefrencedGuid;
                    destination.ShapeInfo = source.ShapeInfo;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;

                    // Details are mapped from the entity's DetList into a list started from the
                    // business object's current ListAbad.
                    var details = await _abadDetRepo.MapFromDatabase
                    .MapListAsync(contextGuid, source.DetList, destination.ListAbad.ToList(), "");

                    // The mapped details are attached through AddRangeToDetList rather than
                    // assigned to ListAbad.
                    destination.AddRangeToDetList(details);
                }
                catch (Exception e)
                {
                    // On failure the exception is logged and the partly filled business object is
                    // returned.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                return destination;
            }

            /// <summary>
            /// Hands the sequence and this mapper to the MapListAsync extension, so each header
            /// goes through the MapAsync above with its details.
            /// </summary>
            public Task<List<OrderAbad>> MapListAsync(string contextGuid, IEnumerable<OrderAbadBusiness> source, List<OrderAbad> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<OrderAbadBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderAbad> source, List<OrderAbadBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public async Task<OrderAbadBusiness> GetAsync(Guid DetailGuid, Document OrderType, CancellationToken token, string tranName = null) => (await GetAsync(DetailGuid, OrderType, tranName))?.FirstOrDefault();

    }
}
