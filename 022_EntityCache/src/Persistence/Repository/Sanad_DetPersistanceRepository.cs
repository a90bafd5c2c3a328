/*
 * Stores Sanad_Det rows in SQLite through the generic PersistenceRepository base and supplies the
 * mapper that converts between each row and its Sanad_DetBusiness object. Saving goes through the
 * base SaveAsync; SaveRangeAsync calls it once per item and collects every result into one
 * ReturnedSaveFuncInfo. The delete methods take the shared Locks.DbSemaphore around their SQLite
 * call, so they run one at a time with any other code that takes that semaphore. The overloads
 * that take a CancellationToken hand off to the forms that take only the transaction name. The
 * read and delete methods check IsDisposed first, and Dispose sets that flag before it clears the
 * mapper.
 */
using System.Threading;
using EntityCache.Business;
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
    internal class Sanad_DetPersistanceRepository : PersistenceRepository<Sanad_DetBusiness, Sanad_Det>, ISanad_DetRepository
    {
        private SQLiteAsyncConnection connectionAync;
        /// <summary>
        /// A single mapper instance serves both directions, since MapFromDatabase and MapToDatabase
        /// both return it; Dispose sets it to null, so after disposal both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public Sanad_DetPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
              : base(asyncConnection, context)
        {
            connectionAync = asyncConnection;
        }

        public async Task<List<Sanad_DetBusiness>> GetAllAsync(int SanadNo, string tranName)
        {
            // A call after Dispose throws ObjectDisposedException carrying the runtime type name,
            // before the monitoring scope is opened.
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            // The monitor is disposed when the using block exits, on the return path and on the
            // catch path alike.
            using (new JaegerMonitor("GetAllAsync"))
            {
                try
                {
                    return null;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<Sanad_DetBusiness> items, SanadBusiness master, string tranName)
        {
            throw new NotImplementedException();
        }
        public async Task<List<Sanad_DetBusiness>> GetAllAsync(Guid SanadGuid, Document SanadType, Guid? MoeinGuid, Guid? TafsilGuid, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            using (new JaegerMonitor("GetAllAsync"))
            {
                try
                {
                    return null;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }


        public async Task<ReturnedSaveFuncInfo> DeleteBySanadNoAsync(int SanadNo, Guid item, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            using (JaegerMonitor monitormo = new JaegerMonitor("DeleteBySanadNoAsync"))
            {
                // If nothing is added to this result, that is what a successful delete returns.
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    try
                    {
                        // The finally releases the semaphore before the catch block runs, so the
                        // one-second delay and the retry happen without holding it.
                        await Locks.DbSemaphore.WaitAsync();
                        // Rows are matched on Guid equal to item; SanadNo is only passed along to
                        // the retry call. On each failure the method calls itself with tryCount
                        // lowered by one. With tryCount 2 that gives up to three attempts: 2, then
                        // 1, then 0, and only a failure at 0 is logged.
                        await AsyncConnection.Table<Sanad_Det>().DeleteAsync(x => x.Guid == item);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                }
                catch (Exception ex)
                {
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        // The result of the retry is returned, so a later successful attempt is
                        // reported as success.
                        return await DeleteBySanadNoAsync(SanadNo, item, --tryCount, tranName);
                    }
                    // Runs only when no tries remain, so the last attempt's error is logged and
                    // returned.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }
        /// <summary>
        /// Adds nothing to the base save; SaveRangeAsync below calls this override for each item.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SaveAsync(Sanad_DetBusiness item, short tryCount, string tranName)
        {
            return base.SaveAsync(item, tryCount, tranName);
        }

        /// <summary>
        /// Uses the same delete-and-retry flow as DeleteBySanadNoAsync, except that ret is created
        /// before the monitor. When a retry happens, the result returned is the one built by the
        /// recursive call, and this call's ret is dropped.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteByGuIdAsync(Guid item, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            using (JaegerMonitor monitormo = new JaegerMonitor("DeleteByGuIdAsync"))
            {
                try
                {
                    try
                    {
                        await Locks.DbSemaphore.WaitAsync();
                        await AsyncConnection.Table<Sanad_Det>().DeleteAsync(x => x.Guid == item);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                }
                catch (Exception ex)
                {
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await DeleteByGuIdAsync(item, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<Sanad_DetBusiness> items, short tryCount, string tranName)
        {
            using (JaegerMonitor monitormo = new JaegerMonitor("SaveRangeAsync"))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                // This check sits outside the try, so a null or empty tranName throws to the
                // caller instead of being logged. It throws even when items is null or empty.
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException(nameof(tranName));
                try
                {
                    // Null or empty items returns an empty result. Items are saved one at a time,
                    // each awaited, and each item's result is added to ret. An exception thrown
                    // out of SaveAsync ends the loop, so the items after it are not saved.
                    if (items != null && items.Any())
                        foreach (var item in items)
                        {
                            ret.AddReturnedValue(await SaveAsync(item, tryCount, tranName));
                        }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        public Task<ReturnedSaveFuncInfo> SaveListToSanadDetAsync(int SanadGuid, Document SanadType, List<Sanad_DetBusiness> lst, Guid SanadMoeinGuid, Guid SanadTafsilGuid, short tryCount, string tranName)
        {
            throw new NotImplementedException();
        }

        #region Mapper

        #region Dispose
        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// A repeated call returns at once. The flag is set before base.Dispose, so if the base
        /// throws, the error is only logged and the repository still counts as disposed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                this.Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion

        public override bool HasStatus => false;
        public override bool HasModified => false;

        public override IItemAsyncMapper<Sanad_Det, Sanad_DetBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<Sanad_DetBusiness, Sanad_Det> MapToDatabase => Mapper;

        #region Mapper
        /// <summary>
        /// Converts in both directions. Any exception is logged and the destination is returned as
        /// it stands, possibly half filled, rather than thrown.
        /// </summary>
        internal class mapper : IItemAsyncMapper<Sanad_DetBusiness, Sanad_Det>, IItemAsyncMapper<Sanad_Det, Sanad_DetBusiness>
        {
            /// <summary>
            /// A destination passed in is filled in place. A null source returns null whatever
            /// destination was given.
            /// </summary>
            public async Task<Sanad_Det> MapAsync(string contextGuid, Sanad_DetBusiness source, Sanad_Det destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                        destination = new Sanad_Det();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.Qt = source.Qt;
                    // The row's Description and the business object's RowDesc hold the same text.
                    destination.Description = source.RowDesc;
                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.Serial = source.Serial;
                }
                catch (Exception ex)  
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            public async Task<Sanad_DetBusiness> MapAsync(string contextGuid, Sanad_Det source, Sanad_DetBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                        // A new business object is built for EnSystem.Accounting with the row's
                        // AsGuid and AsType. Both are assigned again below, so a destination
                        // passed in also gets them.
                        destination = new Sanad_DetBusiness(contextGuid, EnSystem.Accounting, source.AsGuid, source.AsType, 0);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // Unlike the other fields, MoeinGuid and TafsilGuid go through awaited
                    // setters, and only the Moein setter receives the cancellation token.
                    await destination.SetMoeinGuidAsync(source.MoeinGuid, token, tranName);
                    await destination.SetTafsilGuidAsync(source.TafsilGuid, tranName);
                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.Qt = source.Qt;
                    destination.RowDesc = source.Description;
                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.Serial = source.Serial;
                }
                catch (Exception ex)  
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// Each list form sends every element through MapAsync via the MapListAsync extension;
            /// the token is not passed on.
            /// </summary>
            public Task<List<Sanad_Det>> MapListAsync(string contextGuid, IEnumerable<Sanad_DetBusiness> source, List<Sanad_Det> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<Sanad_DetBusiness>> MapListAsync(string contextGuid, IEnumerable<Sanad_Det> source, List<Sanad_DetBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }

        #endregion

        #endregion
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<ReturnedSaveFuncInfo> DeleteBySanadNoAsync(int SanadNo, Guid item, short tryCount, CancellationToken token, string tranName = null) => DeleteBySanadNoAsync(SanadNo, item, tryCount, tranName);
        public Task<List<Sanad_DetBusiness>> GetAllAsync(Guid SanadGuid, Document SanadType, Guid? MoeinGuid, Guid? TafsilGuid, CancellationToken token, string tranName = null) => GetAllAsync(SanadGuid, SanadType, MoeinGuid, TafsilGuid, tranName);
        public Task<ReturnedSaveFuncInfo> SaveListToSanadDetAsync(int SanadGuid, Document SanadType, List<Sanad_DetBusiness> lst, Guid SanadMoeinGuid, Guid SanadTafsilGuid, short tryCount, CancellationToken token, string tranName = null) => SaveListToSanadDetAsync(SanadGuid, SanadType, lst, SanadMoeinGuid, SanadTafsilGuid, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<Sanad_DetBusiness> items, SanadBusiness master, CancellationToken token, string tranName = null) => SaveRangeAsync(items, master, tranName);

        /// <summary>
        /// Deletes the voucher lines written for one document (AsGuid and AsType).
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid asGuid, Document asType, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The inner try starts only after the wait succeeds, so Release runs only when the
                // semaphore was actually acquired.
                await Locks.DbSemaphore.WaitAsync(token);
                try
                {
                    // Removes every line whose AsGuid and AsType both match. Finding no matching
                    // rows is not an error.
                    await AsyncConnection.Table<Sanad_Det>().DeleteAsync(x => x.AsGuid == asGuid && x.AsType == asType);
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

    }
}
