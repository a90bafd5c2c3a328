/*
 * Stores account types in SQLite through the shared persistence base, turning HesabTypes rows into
 * HesabTypeBusiness objects and back with a private mapper that copies only Guid and Name. One
 * mapper instance serves as both MapFromDatabase and MapToDatabase. Dispose drops that instance,
 * so either property gives null once the repository is disposed. HasStatus and HasModified both
 * return false. Dispose is guarded by the IsDisposed flag, so the base is disposed once however
 * often Dispose is called.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Entities.WebErrorLog;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    internal class HesabTypePersistenceRepository : PersistenceRepository<HesabTypeBusiness, HesabTypes>, IHesabTypeRepository, IHasContext
    {
        #region Private Class

        /// <summary>
        /// Implements both mapping directions on one class, so a single object can back both mapper
        /// properties.
        /// </summary>
        private class mapper : IItemAsyncMapper<HesabTypeBusiness, HesabTypes>, IItemAsyncMapper<HesabTypes, HesabTypeBusiness>
        {
            #region IItemAsyncMapper impl

            /// <summary>
            /// A null source gives null; otherwise the fields are written into the given
            /// destination or into a fresh row. An exception is logged through StartLog, and the
            /// partly filled destination is still returned rather than thrown.
            /// </summary>
            public async Task<HesabTypes> MapAsync(string contextGuid, HesabTypeBusiness source, HesabTypes destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return await Task.FromResult<HesabTypes>(null);
                    if (destination == null)
                        destination = new HesabTypes();
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                }
                catch (Exception exc)
                {
                    exc.StartLog();
                }
                return destination;
            }
            public async Task<HesabTypeBusiness> MapAsync(string contextGuid, HesabTypes source, HesabTypeBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return await Task.FromResult<HesabTypeBusiness>(null);
                    if (destination == null)
                        destination = new HesabTypeBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                }
                catch (Exception exc)
                {
                    exc.StartLog();
                }
                return destination;
            }
            public Task<List<HesabTypes>> MapListAsync(string contextGuid, IEnumerable<HesabTypeBusiness> source, List<HesabTypes> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Each element goes through this mapper by way of the shared list extension; the
                // token is not passed on.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
            public Task<List<HesabTypeBusiness>> MapListAsync(string contextGuid, IEnumerable<HesabTypes> source, List<HesabTypeBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            #endregion
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// It is settable so that Dispose can clear it, and both mapper properties read it on every
        /// access.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        SQLiteAsyncConnection connectionAync;
        #endregion

        #region Constructor(s)
        public HesabTypePersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            connectionAync = asyncConnection;
        }
        #endregion

        public override IItemAsyncMapper<HesabTypes, HesabTypeBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<HesabTypeBusiness, HesabTypes> MapToDatabase => Mapper;

        #region IRepository impl
        public override bool HasStatus => false;

        public override bool HasModified => false;

        /// <summary>
        /// Setting IsDisposed before the teardown makes a second call return at once; errors during
        /// teardown are logged, not rethrown.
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
            catch (Exception exc)
            {
                exc.StartLog();
            }
        }
        #endregion

        #region IHasContext impl
        public string ContextGuid { get; set; }

        public bool IsDisposed { get; private set; }
        #endregion
    }
}
