/*
 * Keeps barcode rows in a local SQLite table: it finds them by barcode text or product guid,
 * deletes them, and maps each row to and from a BarcodeBusiness object through one private mapper.
 * The three delete methods take Locks.DbSemaphore around the SQLite call and check the token only
 * once they hold it. On an exception they wait one second and call themselves again with one try
 * fewer, then log the last failure and report it in a ReturnedSaveFuncInfo. The two reads skip the
 * semaphore, map the rows they get, and log and return null on any exception. Dispose sets
 * IsDisposed, and each method that checks it then throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SQLite;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.BusinessLayer;

namespace EntityCache.Persistence.Repository
{
    internal class BarcodePersistenceRepository : PersistenceNoGuidRepository<BarcodeBusiness, Barcode>, IBarcodeRepository
    {
        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null, so MapFromDatabase
        /// and MapToDatabase return null from then on.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public BarcodePersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// The check runs as a stored procedure of the accounting database; the local copy has none,
        /// so no barcode is found at fault here.
        /// </summary>
        public Task<IEnumerable<PacketParser.BusinessLayer.Models.Product.BarcodeModel>> GetAllConflictsAsync(CancellationToken token = default, string tranName = "")
            => Task.FromResult<IEnumerable<PacketParser.BusinessLayer.Models.Product.BarcodeModel>>(new List<PacketParser.BusinessLayer.Models.Product.BarcodeModel>());

        /// <summary>
        /// The inner RemoveAsync does its own retries and logging, and its result is added to this
        /// one; the catch here only gets what escapes it, such as its ObjectDisposedException.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsyncByPrdGuid(Guid prdGuid, short tryCount, string tranName, CancellationToken token)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await RemoveAsync(prdGuid, tryCount, tranName, token));
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Deletes every row whose BarCode equals the given text. With tryCount 2 it makes up to
        /// three attempts with a one-second pause between them.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string barCode, short tryCount, string tranName, CancellationToken token)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // WaitAsync is not given the token, so a caller waiting for the lock cannot be
                    // cancelled while it waits.
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        // The token is checked only after the lock is taken; returning here still
                        // runs the finally, so the semaphore is released.
                        if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                        await AsyncConnection.Table<Barcode>().DeleteAsync(x => x.BarCode == barCode);
                    }
                    finally
                    {
                        // Releasing in finally runs before the catch below, so the retry can take
                        // the semaphore again and never waits on a lock it still holds.
                        Locks.DbSemaphore.Release();
                    }
                    // ret is unchanged on this path, so a fresh instance reports the same success.
                    return new ReturnedSaveFuncInfo();
                }
                catch (Exception e)
                {
                    // Any exception is retried, including one from WaitAsync. The token is not
                    // checked during the delay, only on the next attempt once the lock is held.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        // The prefix decrement passes the lowered count, so the recursion ends
                        // when it reaches zero.
                        return await RemoveAsync(barCode, --tryCount, tranName, token);
                    }

                    // Only the exception from the last attempt is logged and returned; earlier
                    // ones are dropped.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    ret.AddReturnedValue(e);
                }

                return ret;
            }
        }

        /// <summary>
        /// Deletes all barcode rows of one product. Locking, the cancellation check and retries
        /// follow the same steps as the barcode overload.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid prdGuid, short tryCount, string tranName, CancellationToken token)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                        await AsyncConnection.Table<Barcode>().DeleteAsync(x => x.PrdGuid == prdGuid);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                    return ret;
                }
                catch (Exception e)
                {
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await RemoveAsync(prdGuid, --tryCount, tranName, token);
                    }

                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    ret.AddReturnedValue(e);
                }

                return ret;
            }
        }

        /// <summary>
        /// Removes the barcodes of several products in one DeleteAsync call, with the same lock and
        /// retry steps as the single-guid delete.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(List<Guid> prdGuid, short tryCount, string tranName, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                        // sqlite-net turns the list's Contains into an IN test on PrdGuid, so all
                        // matching rows go in one statement.
                        await AsyncConnection.Table<Barcode>().DeleteAsync(x => prdGuid.Contains(x.PrdGuid));
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                    return ret;
                }
                catch (Exception e)
                {
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await RemoveRangeAsync(prdGuid, --tryCount, tranName, token);
                    }

                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    ret.AddReturnedValue(e);
                }

                return ret;
            }
        }

        /// <summary>
        /// Reads without the semaphore and never looks at the token. A null result means the query
        /// or the mapping failed, not that nothing was found, which gives an empty list.
        /// </summary>
        public async Task<List<BarcodeBusiness>> GetByPrdGuidAsync(List<Guid> prdGuid, CancellationToken toekn, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor())
            {
                // Written to the log on failure: 1 means the query threw and 2 means the mapping
                // threw.
                var line = 0;
                try
                {
                    line = 1;
                    var x = await AsyncConnection.Table<Barcode>().Where(b => prdGuid.Contains(b.PrdGuid))?.ToListAsync();
                    line = 2;
                    return await MapFromDatabase.MapListAsync(ContextGuid, x, new List<BarcodeBusiness>());
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{line}//AsyncConnection is null:{AsyncConnection == null}//isDisposed:{IsDisposed}");
                    return null;
                }
            }
        }

        public async Task<BarcodeBusiness> GetAsync(string barcode, CancellationToken toekn, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor())
            {
                // Left at 0 if the query throws and set to 1 before mapping, so the log shows
                // which step failed.
                var line = 0;
                try
                {
                    // Takes the first row with this barcode; when there is none, x is null and the
                    // mapper returns null for it.
                    var x = await AsyncConnection?.Table<Barcode>()?.Where(b => b.BarCode == barcode)?.FirstOrDefaultAsync();
                    line = 1;
                    return await MapFromDatabase.MapAsync(ContextGuid, x);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, $"#Line_{line}/IsDisposed:{IsDisposed}");
                    return null;
                }
            }
        }

        #region Dispose
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Calling Dispose again does nothing. The flag is set before base.Dispose, so the object
        /// counts as disposed even if the base throws, and that exception is logged rather than
        /// rethrown.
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
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        #endregion
        #region Mapper

        /// <summary>
        /// Both properties hand back the same mapper object, which implements both directions.
        /// </summary>
        public override IItemAsyncMapper<Barcode, BarcodeBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<BarcodeBusiness, Barcode> MapToDatabase => Mapper;
        /// <summary>
        /// Copies the same twelve fields each way. The business side also gets the context guid and
        /// a change status, which the table side does not store.
        /// </summary>
        private class mapper : IItemAsyncMapper<BarcodeBusiness, Barcode>, IItemAsyncMapper<Barcode, BarcodeBusiness>
        {
            /// <summary>
            /// Fills the given destination in place, or a new Barcode when none is given; a null
            /// source gives null. If a copy throws, the exception is logged and the partly filled
            /// destination is still returned.
            /// </summary>
            public async Task<Barcode> MapAsync(string contextGuid, BarcodeBusiness source, Barcode destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;
                    if (destination == null)
                        destination = new Barcode();
                    destination.BarCode = source.BarCode;
                    destination.PrdGuid = source.PrdGuid;
                    destination.CreateDate = source.CreateDate;
                    destination.DepotId = source.DepotId;
                    destination.DepotGuid = source.DepotGuid;
                    destination.Description = source.Description;
                    destination.ExpireDate = source.ExpireDate;
                    destination.Name = source.Name;
                    destination.Price = source.Price;
                    destination.PriceType = source.PriceType;
                    destination.Quantity = source.Quantity;
                    destination.Type = source.Type;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return destination;
            }

            /// <summary>
            /// Marks the result with ChangeStatus None, so an object just loaded from the table
            /// counts as unchanged. The context guid is passed to the constructor and also set
            /// again, so a reused destination gets it too.
            /// </summary>
            public async Task<BarcodeBusiness> MapAsync(string contextGuid, Barcode source, BarcodeBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;
                    if (destination == null)
                        destination = new BarcodeBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.BarCode = source.BarCode;
                    destination.PrdGuid = source.PrdGuid;
                    destination.CreateDate = source.CreateDate;
                    destination.DepotId = source.DepotId;
                    destination.DepotGuid = source.DepotGuid;
                    destination.Description = source.Description;
                    destination.ExpireDate = source.ExpireDate;
                    destination.Name = source.Name;
                    destination.Price = source.Price;
                    destination.PriceType = source.PriceType;
                    destination.Quantity = source.Quantity;
                    destination.Type = source.Type;
                    destination.ChangeStatus = EntityChangeSt.None;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return destination;
            }

            /// <summary>
            /// Hands the list to the MapListAsync extension with this mapper, which maps each item.
            /// The token is not passed on.
            /// </summary>
            public Task<List<Barcode>> MapListAsync(string contextGuid, IEnumerable<BarcodeBusiness> source, List<Barcode> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination: destination, tranName: tranName);
            }

            public Task<List<BarcodeBusiness>> MapListAsync(string contextGuid, IEnumerable<Barcode> source, List<BarcodeBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination: destination, tranName: tranName);
            }

        }

        #endregion
    }
}
