/*
 * Repository for SanadStatusLog records built on the shared context holder, with a single mapper
 * object that serves both conversion directions and is released on disposal.
 */
using JallaLio;
using System;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Factor;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Factor;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Factor;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Factor
{
    public partial class SanadStatusLogPersistenceRepository : PersistenceRepository<SanadStatusLogBusiness, SanadStatusLog>, ISanadStatusLogRepository
    {
        /// <summary>
        /// Both properties hand out the same Mapper instance, so they become null together once
        /// Dispose clears it.
        /// </summary>
        public override IItemAsyncMapper<SanadStatusLog, SanadStatusLogBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<SanadStatusLogBusiness, SanadStatusLog> MapToDatabase => Mapper;

        /// <summary>
        /// These are flags for the base repository: this entity declares no Status value but does
        /// declare Modified.
        /// </summary>
        public override bool HasStatus => false;

        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }

        private mapper Mapper { get; set; } = new mapper();

        public SanadStatusLogPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public override void Dispose()
        {
            try
            {
                // Later calls return here, so the teardown runs only once; any exception is logged
                // rather than rethrown.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
