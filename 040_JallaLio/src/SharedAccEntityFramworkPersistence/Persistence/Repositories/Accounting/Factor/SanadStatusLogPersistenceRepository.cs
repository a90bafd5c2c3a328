/*
 * Exposes SanadStatusLog records through the generic JallaLio persistence base. A single nested
 * mapper instance is returned for both MapFromDatabase and MapToDatabase, so it converts in both
 * directions between the database entity and its business type. Disposal clears that mapper before
 * handing off to the base cleanup.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting.Factor;
using EntityCache.Core.Repository.Accounting.Factor;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Factor;
using Serilog;
using System;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Factor
{
    public class SanadStatusLogPersistenceRepository : JallaLio.Persistence.PersistenceRepository<SanadStatusLogBusiness, SanadStatusLog>, ISanadStatusLogRepository
    {
        public override IItemAsyncMapper<SanadStatusLog, SanadStatusLogBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<SanadStatusLogBusiness, SanadStatusLog> MapToDatabase => Mapper;
        private mapper Mapper { get; set; } = new mapper();
        public SanadStatusLogPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        {
        }
        public override bool HasStatus => false;
        public override bool HasModified => true;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The flag is set before base.Dispose runs, so a repeated call returns at once even if the
        /// first one failed partway; exceptions are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                // After this line both MapFromDatabase and MapToDatabase return null, so no
                // mapping may be done through a disposed repository.
                Mapper = null;
                base.Dispose();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
    }
}
