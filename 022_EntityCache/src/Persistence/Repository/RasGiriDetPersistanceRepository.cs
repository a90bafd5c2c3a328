/*
 * Stores RasGiriDet detail rows in SQLite, each linked to a master through MasterGuid, and
 * converts them to and from RasGiriDetBusiness objects. A nested mapper copies six fields in each
 * direction and serves as both MapFromDatabase and MapToDatabase. The class keeps its own
 * reference to the connection and uses it to load or delete all the rows of one master. The delete
 * holds Locks.DbSemaphore while it runs and can retry after a delay when it fails.
 */
using System.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;

namespace EntityCache.Persistence.Repository
{
    public class RasGiriDetPersistanceRepository : PersistenceRepository<RasGiriDetBusiness, RasGiriDet>,IRasGiriDetRepository
    {
        /// <summary>
        /// This is the same connection that is passed to the base. GetAllByMasterGuidAsync and
        /// RemoveAllByMasterGuidAsync read and write through it.
        /// </summary>
        private SQLiteAsyncConnection connectionAync;

        #region ہر ریپازیتوری
        public override bool HasStatus => true;
        public override bool HasModified { get { return true; } }
        #endregion

        #region Mapper
        RasgiriPersistenceMapper Mapper { get; set; } = new RasgiriPersistenceMapper();

        /// <summary>
        /// Copies Guid, DateM, Price, Description, Modified and MasterGuid. It sets neither Status
        /// nor ChangeStatus.
        /// </summary>
        class RasgiriPersistenceMapper : IItemAsyncMapper<RasGiriDetBusiness, RasGiriDet>, IItemAsyncMapper<RasGiriDet, RasGiriDetBusiness>
        {

            /// <summary>
            /// A null source gives null. Exceptions are logged, and the destination is returned as
            /// far as it was filled.
            /// </summary>
            public async Task<RasGiriDet> MapAsync(string contextGuid, RasGiriDetBusiness source, RasGiriDet destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }

                    if (destination == null)
                        destination = new RasGiriDet();

                    destination.Guid = source.Guid;
                    destination.DateM = source.DateM;
                    destination.Price = source.Price;
                    destination.Description = source.Description;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;

                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }

                return destination;
            }

            /// <summary>
            /// contextGuid goes into the constructor and is also assigned afterwards, so a
            /// destination passed in from another context is rebound.
            /// </summary>
            public async Task<RasGiriDetBusiness> MapAsync(string contextGuid, RasGiriDet source, RasGiriDetBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }

                    if (destination == null)
                        destination = new RasGiriDetBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.DateM = source.DateM;
                    destination.Price = source.Price;
                    destination.Description = source.Description;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;

                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }

                return destination;
            }

            public Task<List<RasGiriDet>> MapListAsync(string contextGuid, IEnumerable<RasGiriDetBusiness> source, List<RasGiriDet> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<RasGiriDetBusiness>> MapListAsync(string contextGuid, IEnumerable<RasGiriDet> source, List<RasGiriDetBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)

            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        #endregion
        public RasGiriDetPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // The connection is kept here for the master-guid query and delete below.
            connectionAync = asyncConnection;
        }

        /// <summary>
        /// Returns every row whose MasterGuid matches, as business objects; no matching rows gives
        /// an empty list. On any exception it logs the error and returns null.
        /// </summary>
        public async Task<IEnumerable<RasGiriDetBusiness>> GetAllByMasterGuidAsync(Guid masterGuid, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using (var monitor = new JaegerMonitor())
            try
            {
                // sqlite-net translates this predicate into a SQL WHERE clause, so the filtering
                // runs in SQLite rather than in memory.
                var result = await connectionAync.Table<RasGiriDet>().Where(x => x.MasterGuid == masterGuid).ToListAsync();

                // A new list is passed as the destination, so each call returns its own list.
                return await MapFromDatabase.MapListAsync(ContextGuid, result, new List<RasGiriDetBusiness>());

            }
            catch (Exception ex)
            {
                ex.StartLog();
                return null;
            }
        }

        #region بازیابی
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Repeated calls stop at the guard. The flag is set before base.Dispose, so the instance
        /// counts as disposed even if the base throws, and that exception is logged and swallowed.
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
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }



        #endregion


        #region توکار

        /// <summary>
        /// Both properties return the Mapper field, so they are null after Dispose.
        /// </summary>
        public override IItemAsyncMapper<RasGiriDet, RasGiriDetBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<RasGiriDetBusiness, RasGiriDet> MapToDatabase => Mapper;



        #endregion
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<RasGiriDetBusiness>> GetAllByMasterGuidAsync(Guid masterGuid, CancellationToken token, string tranName = null) => GetAllByMasterGuidAsync(masterGuid, tranName);

        /// <summary>
        /// Deletes every detail row of the master, retrying up to tryCount times after a failure.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAllByMasterGuidAsync(Guid masterGuid, short tryCount = 0, CancellationToken token = default, string tranName = "")
        {
            // A disposed instance throws here, before any wait or retry.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                // Waiting honours token, so a cancelled wait throws OperationCanceledException,
                // which the catch below rethrows.
                await Locks.DbSemaphore.WaitAsync(token);
                try
                {
                    // A single DELETE removes every row of the master; a master with no rows is
                    // not an error.
                    await connectionAync.Table<RasGiriDet>().DeleteAsync(x => x.MasterGuid == masterGuid);
                }
                finally
                {
                    // The semaphore is released even when the delete throws, so a retry can take
                    // it again without deadlocking itself.
                    Locks.DbSemaphore.Release();
                }
                // A default ReturnedSaveFuncInfo is the success result.
                return new ReturnedSaveFuncInfo();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is passed on to the caller and never retried.
                throw;
            }
            catch (Exception ex)
            {
                // For example, with tryCount 2 a failure waits one second and retries with 1, then
                // with 0, and a third failure is logged and returned, so there are at most three
                // attempts. With the default of 0 there is only one attempt.
                if (tryCount > 0)
                {
                    // If token is cancelled during this delay, the OperationCanceledException
                    // escapes the method, because a catch block does not catch what its own
                    // sibling throws.
                    await Task.Delay(1000, token);
                    return await RemoveAllByMasterGuidAsync(masterGuid, (short)(tryCount - 1), token, tranName);
                }
                Serilog.Log.Error(ex, "");
                // The final failure is returned inside the result instead of being thrown.
                return new ReturnedSaveFuncInfo(ex: ex);
            }
        }

    }

}
