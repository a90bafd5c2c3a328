/*
 * Stores and reads PardakhtCheckM rows in a local SQLite database through sqlite-net, and turns
 * them into PardakhtCheckMBusiness objects and back with one nested mapper. The read methods query
 * the table and then hand the rows to MapFromDatabase. Both mapping properties return that same
 * mapper, which reaches the base repository through the overrides. Saving against a master payment
 * passes on only the master's Guid. After Dispose the mapper is gone, so both read methods check
 * IsDisposed before touching it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PacketParser.BusinessLayer;
using System.Threading.Tasks;
using Core.Repository;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using EntityCache.Business;
using EntityCache.Entities.Details;

namespace EntityCache.Persistence.Repository
{
    internal class PardakhtCheckMPersistanceRepository : PersistenceMasterRepository<PardakhtCheckMBusiness, PardakhtCheckM>, IPardakhtCheckMRepository
    {

        #region Properties


        /// <summary>
        /// Serves both mapping directions. Dispose sets it to null, after which MapFromDatabase and
        /// MapToDatabase return null.
        /// </summary>
        private PardakhtCheckMotefaregheMapper Mapper { get; set; } = new PardakhtCheckMotefaregheMapper();
        #endregion
       
        #region Constructor

        public PardakhtCheckMPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }
        #endregion

        #region IDispose

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Can run more than once: the flag is set before anything is released, so a later call
        /// returns at once. Exceptions from the base Dispose are logged and not rethrown, so the
        /// caller is not told of a failure.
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
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
}
        #endregion

        #region IPardakhtCheckMRepository

        /// <summary>
        /// The GuidCheck filter runs in SQLite, and only the matching rows are mapped, each with
        /// the context's Guid. The token is given to the mapping step only, not to the query.
        /// </summary>
        public async Task<IEnumerable<PardakhtCheckMBusiness>> GetAllWithChequeGuidAsync(Guid chequeGuid, CancellationToken token, string tranName = null)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<PardakhtCheckM>().Where(x => x.GuidCheck == chequeGuid).ToListAsync();
            return await MapFromDatabase.MapListAsync(Context.Guid, rows, tranName: tranName, token: token);
        }

        /// <summary>
        /// Reads the whole table with no filter and maps every row, so the cost grows with the
        /// table.
        /// </summary>
        public async Task<IEnumerable<PardakhtCheckMBusiness>> GetAllAsync(CancellationToken token, string tranName = null)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<PardakhtCheckM>().ToListAsync();
            return await MapFromDatabase.MapListAsync(Context.Guid, rows, tranName: tranName, token: token);
        }

        /// <summary>
        /// The rows are stored under the master's Guid; the system is not needed by this store.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtCheckMBusiness> items, PardakhtBusiness masterItem, EnSystem system, short trycount, CancellationToken token, string tranName = null)
            => SaveAsync(items, masterItem.Guid, trycount, token, tranName);

        #endregion

        #region MapFromDatabase & MapToDatabase

        /// <summary>
        /// Both properties return the one Mapper object, which implements both interface
        /// directions.
        /// </summary>
        public override IItemAsyncMapper<PardakhtCheckM, PardakhtCheckMBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PardakhtCheckMBusiness, PardakhtCheckM> MapToDatabase => Mapper;

        #endregion

        #region Mapper

        private class PardakhtCheckMotefaregheMapper : IItemAsyncMapper<PardakhtCheckMBusiness, PardakhtCheckM>,
            IItemAsyncMapper<PardakhtCheckM, PardakhtCheckMBusiness>
        {

            /// <summary>
            /// Maps entity to row. A null source gives null, whatever destination was passed. A
            /// supplied destination is filled in place; otherwise a new row is made. The same six
            /// fields are copied as in the reverse mapper. An exception is logged, and the
            /// destination is still returned, possibly half filled. No await is used, so the task
            /// completes synchronously.
            /// </summary>
            public async Task<PardakhtCheckM> MapAsync(string contextGuid, PardakhtCheckMBusiness source, PardakhtCheckM destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                        destination = new PardakhtCheckM();
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.GuidCheck = source.GuidCheck;
                    destination.Price = source.Price;
                    destination.MasterGuid = source.MasterGuid;
                    
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return destination;

            }

            /// <summary>
            /// Maps row to entity by the same rules. ContextGuid is set again after creation, so a
            /// destination passed in by the caller also carries the current context.
            /// </summary>
            public async Task<PardakhtCheckMBusiness> MapAsync(string contextGuid, PardakhtCheckM source, PardakhtCheckMBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                        destination = new PardakhtCheckMBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.GuidCheck = source.GuidCheck;
                    destination.Price = source.Price;
                    destination.MasterGuid = source.MasterGuid;

                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return destination;
            }

            /// <summary>
            /// List mapping in this direction and the next is handed to
            /// MapperUtilities.MapListAsync together with this mapper; the token is not passed on.
            /// </summary>
            public Task<List<PardakhtCheckM>> MapListAsync(string contextGuid, IEnumerable<PardakhtCheckMBusiness> source, List<PardakhtCheckM> destination = null , string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<PardakhtCheckMBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtCheckM> source, List<PardakhtCheckMBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }

        #endregion
    }
}
