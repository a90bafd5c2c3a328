/*
 * Persists LkInfoOffline records through the shared sync repository base, converting between
 * database and business forms with one mapper instance used in both directions. Dispose releases
 * that mapper before handing off to the base.
 */
using JallaLio.Entities.Department;
using PacketParser.Mapping;
using EntityCache.Business.Department;
using EntityCache.Core.Repository.Department;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace JallaLio.Persistence.Repositories.Department
{
    partial class LkInfoOfflinePersistenceRepository : PersistenceSyncRepository<LkInfoOffLineBusiness, LkInfoOffline>, ILkInfoOfflineRepository
    {
        #region Properties

        public bool IsDisposed { get; private set; } = false;

        public override IItemMapper<LkInfoOffline, LkInfoOffLineBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
        public override IItemAsyncMapper<LkInfoOffline, LkInfoOffLineBusiness> MapFromDatabase => Mapper;


        /// <summary>
        /// The same mapper object serves both directions, so its type must fit both mapper
        /// interfaces; after Dispose both properties return null.
        /// </summary>
        public override IItemAsyncMapper<LkInfoOffLineBusiness, LkInfoOffline> MapToDatabase => Mapper;

        public override bool HasStatus => true;
        public override bool HasModified => true;

        mapper Mapper { get; set; } = new mapper();
        #endregion

        public LkInfoOfflinePersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override void Dispose()
        {
            try
            {
                // Repeat calls return here, and the flag is set before cleanup so a failure
                // partway still counts as disposed.
                if (IsDisposed) return;
                IsDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception Ex)
            {
                // Exceptions from cleanup or base disposal are logged and swallowed rather than
                // passed to the caller.
                Log.Error(Ex, "");
            }
        }

        public Task<LkInfoOffLineBusiness> GetAsync(string contextGuid, long serial, CancellationToken token, string tranName = "")
        {
            throw new NotImplementedException();
        }
    }
}
