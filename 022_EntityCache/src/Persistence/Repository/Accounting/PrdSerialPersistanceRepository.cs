/*
 * Reads and deletes product serial rows in a SQLite table through a SQLite-net async connection,
 * and converts between those rows and business objects through one nested mapper. The three list
 * queries filter on a detail GUID, product GUID or serial, with an optional status filter. The
 * single lookup returns the first row for a serial. The deletes hold the shared Locks.DbSemaphore
 * while they run and retry after a failure, while the reads run without it. Every public data
 * method throws once the repository is disposed, and Dispose clears the connection and mapper
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using EntityCache.Entities.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using PacketParser.Entities;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Business.Accounting;
using Serilog.Context;
using EntityCache.Core;
using System.Threading;

/// <summary>
/// PrdSerialData operations against a Sqlite Database
/// </summary>
namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// PrdSerialRepository class.
    /// </summary>
    internal partial class PrdSerialPersistanceRepository : PersistenceSyncRepository<PrdSerialBusiness, PrdSerial>, IPrdSerialRepository
    {
        /// <summary>
        /// Both overrides return true; the queries below filter on the Status column, and the
        /// mappers copy Modified in both directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// A second reference to the same connection the base class receives; only
        /// GetAsync(serialNumber) reads it, and Dispose sets it to null.
        /// </summary>
        private SQLiteAsyncConnection connectionAync;
        /// <summary>
        /// A single instance serves as both MapFromDatabase and MapToDatabase, because the nested
        /// class implements both mapping directions.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public PrdSerialPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            connectionAync = asyncConnection;
        }
        #region SelectAsync
        /// <summary>
        /// Returns every row whose DetailGuid equals orderDetailGuid. When status is null, no
        /// status filter is applied; for example, status true keeps only rows whose Status is true.
        /// On any exception it logs the error and returns null rather than an empty list, so
        /// callers must check for null.
        /// </summary>
        public async Task<IEnumerable<PrdSerialBusiness>> GetAllAsync(Guid orderDetailGuid, Document orderType, bool? status, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // The using block spans both the query and the mapping, so the monitor is disposed on
            // every exit path, including the catch that returns null.
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    var query = AsyncConnection.Table<PrdSerial>().Where(p => p.DetailGuid == orderDetailGuid);
                    if (status != null)
                    {
                        // A second Where on a SQLite-net table query adds an AND condition to the
                        // same SQL statement, so the status test runs in the database.
                        query = query.Where(q => q.Status == status);
                    }
                    // The rows are fetched in full before mapping, and a null destination means
                    // the mapper receives no existing list to fill.
                    return await MapFromDatabase.MapListAsync(ContextGuid, await query.ToListAsync(), null);
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                     return null;
                }
            }
        }
        /// <summary>
        /// Same shape as the detail query, keyed on the product GUID; a null status returns rows of
        /// every status, and an exception yields null.
        /// </summary>
        public async Task<IEnumerable<PrdSerialBusiness>> GetAllAsync(Guid prdguid, bool? status, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // The filter compares the PrdGuid column, which SQLite-net can turn into SQL.
                    var query = AsyncConnection.Table<PrdSerial>().Where(p => p.PrdGuid == prdguid);
                    if (status != null)
                    {
                        query = query.Where(q => q.Status == status);
                    }
                    return await MapFromDatabase.MapListAsync(ContextGuid, await query.ToListAsync(), null);
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return null;
                }
            }
        }

        /// <summary>
        /// Unlike GetAsync, this returns every row carrying the serial, for example one row per
        /// detail line, each mapped to its own business object.
        /// </summary>
        public async Task<IEnumerable<PrdSerialBusiness>> GetAllAsync(string serial, bool? status, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    var query = AsyncConnection.Table<PrdSerial>().Where(p => p.Serial == serial);
                    if (status != null)
                    {
                        query = query.Where(q => q.Status == status);
                    }
                    return await MapFromDatabase.MapListAsync(ContextGuid, await query.ToListAsync(), null);
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns only the first row whose Serial matches, mapped to a business object. The query
        /// has no ordering, so when several rows share a serial, it does not define which one comes
        /// back.
        /// </summary>
        public async Task<PrdSerialBusiness> GetAsync(string serialNumber, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // When no row matches, FirstOrDefaultAsync yields null and the mapper turns
                    // that into a null result. A null result therefore means either no match or a
                    // logged exception.
                    var result = await connectionAync.Table<PrdSerial>().FirstOrDefaultAsync(p => p.Serial == serialNumber);
                    return await MapFromDatabase.MapAsync(ContextGuid, result);
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return null;
                }
            }
        }
        #endregion

        #region Remove
        /// <summary>
        /// Deletes every row with the given OrderGuid; zero matching rows still counts as success
        /// and returns an empty ReturnedSaveFuncInfo.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByOrderGuidAsync(Guid orderGuid, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // Writes are serialized on the shared semaphore; the reads in this class do
                    // not take it.
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        await AsyncConnection.Table<PrdSerial>().DeleteAsync(x => x.OrderGuid == orderGuid);

                    }
                    finally
                    {
                        // Release runs in finally, before the outer catch, so a retry can take the
                        // semaphore again rather than wait on the hold left by its own failed
                        // attempt.
                        Locks.DbSemaphore.Release();
                    }
                    return new ReturnedSaveFuncInfo();
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // A thread abort is passed on at once and is never retried or turned into a
                    // failure result.
                    throw;
                }
                catch (Exception ex)
                {
                    // A failed delete is tried again after one second, with tryCount lowered by
                    // one each time, so tryCount 3 gives up to four attempts in all. The retry's
                    // result is returned; only the last failed attempt logs its exception and
                    // returns a failure result.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        // A zero or negative tryCount skips this branch, so the call makes one
                        // attempt with no retry.
                        return await RemoveByOrderGuidAsync(orderGuid, (short)(tryCount - 1), tranName);
                    }
                    ex.StartLog();
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }
        /// <summary>
        /// Deletes every row whose DetailGuid matches, under the same semaphore and retry handling
        /// as the order-based delete.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByDetailGuidAsync(Guid detailGuid, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        await AsyncConnection.Table<PrdSerial>().DeleteAsync(x => x.DetailGuid == detailGuid);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                    return new ReturnedSaveFuncInfo();
                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // This follows the same retry rule as RemoveByOrderGuidAsync: wait one second,
                    // lower tryCount by one and return the retry's result.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await RemoveByDetailGuidAsync(detailGuid, (short)(tryCount - 1), tranName);
                    }
                    ex.StartLog();
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }
        /// <summary>
        /// Deletes every row for the product, under the same semaphore and retry handling as the
        /// other deletes.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByPrdGuidAsync(Guid prdGuid, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        await AsyncConnection.Table<PrdSerial>().DeleteAsync(x => x.PrdGuid == prdGuid);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                    return new ReturnedSaveFuncInfo();
                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // This follows the same retry rule as RemoveByOrderGuidAsync: wait one second,
                    // lower tryCount by one and return the retry's result.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await RemoveByPrdGuidAsync(prdGuid, (short)(tryCount - 1), tranName);
                    }
                    ex.StartLog();
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }
        #endregion

        #region IDisposable
        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Safe to call more than once: IsDisposed is set before base.Dispose runs, so a second
        /// call returns at once even if the first one threw. Exceptions are logged rather than
        /// thrown.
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
                connectionAync = null;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        #endregion

        public override IItemAsyncMapper<PrdSerial, PrdSerialBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PrdSerialBusiness, PrdSerial> MapToDatabase => Mapper;

        #region Mapping
        /// <summary>
        /// Converts in both directions between the business object, which holds a list of detail
        /// lines, and the flat row, which holds at most one detail.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdSerialBusiness, PrdSerial>, IItemAsyncMapper<PrdSerial, PrdSerialBusiness>
        {
            /// <summary>
            /// Business-to-row direction. A null source gives null. On an exception the error is
            /// logged and the partly filled destination is still returned, not null. There are no
            /// awaits, so the method completes synchronously.
            /// </summary>
            public async Task<PrdSerial> MapAsync(string contextGuid, PrdSerialBusiness source, PrdSerial destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new PrdSerial();
                    }
                    // The row is flat: the product and the first detail line (document, in or out) are kept on it.
                    destination.SetPrdGuid(source.ProductGuid);
                    var det = source.DetList.FirstOrDefault();
                    // With an empty DetList, the row gets Guid.Empty here, IsKhoroj false and the
                    // default Document value. The reverse mapper relies on that empty GUID to add
                    // no detail.
                    destination.DetailGuid = det?.DetailGuid ?? Guid.Empty;
                    destination.Serial = source.Serial;
                    destination.GarrantyCode = source.GarrantyCode;
                    destination.StartDate = source.StartDate;
                    destination.EndDate = source.EndDate;
                    // IsKhoroj is the inverse of the detail's IsVorod; for example, IsVorod true
                    // gives false, and a missing detail also gives false.
                    destination.IsKhoroj = det != null && !det.IsVorod;
                    destination.DetailType = det?.AsType ?? default(Document);
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }
                return destination;
            }
            /// <summary>
            /// Row-to-business direction. A null source gives null. An exception is logged and the
            /// partly filled destination is returned.
            /// </summary>
            public async Task<PrdSerialBusiness> MapAsync(string contextGuid, PrdSerial source, PrdSerialBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new PrdSerialBusiness(contextGuid);
                    }
                    // Set even when the caller supplies an existing destination, so that object
                    // also carries the context GUID of this call.
                    destination.ContextGuid = contextGuid;
                    destination.ProductGuid = source.GetPrdGuid();
                    // Rebuilds one detail only when the row has a detail GUID. The detail's Guid
                    // and MasterGuid both take the row's Guid, and IsVorod is restored as the
                    // inverse of IsKhoroj.
                    if (source.DetailGuid != Guid.Empty)
                        destination.AddDet(new PrdSerialDetailBusiness(contextGuid) { Guid = source.Guid, MasterGuid = source.Guid, DetailGuid = source.DetailGuid, AsType = source.DetailType, IsVorod = !source.IsKhoroj, Modified = source.Modified });
                    destination.Serial = source.Serial;
                    destination.GarrantyCode = source.GarrantyCode;
                    destination.StartDate = source.StartDate;
                    destination.EndDate = source.EndDate;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }
                return destination;
            }
            /// <summary>
            /// Both list forms hand the whole sequence to the MapListAsync extension with this
            /// mapper for each item; the cancellation token is not passed on.
            /// </summary>
            public Task<List<PrdSerial>> MapListAsync(string contextGuid, IEnumerable<PrdSerialBusiness> source, List<PrdSerial> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
            public Task<List<PrdSerialBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdSerial> source, List<PrdSerialBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        #endregion
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<PrdSerialBusiness> GetAsync(string serialNumber, CancellationToken token, string tranName = null) => GetAsync(serialNumber, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveByPrdGuidAsync(Guid prdGuid, short tryCount, CancellationToken token, string tranName = null) => RemoveByPrdGuidAsync(prdGuid, tryCount, tranName);

    }
}
