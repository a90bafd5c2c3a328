/*
 * Wraps IPardakhtCheckMRepository on top of MasterCacheRepository, which receives the inner
 * repository and CachingTime. No TimingCache or Mapper is set up here, so any caching comes from
 * that base. The list queries and the save forward directly to the wrapped repository and return
 * its task unawaited. Dispose clears the typed reference and then disposes the base.
 */
using Core.Repository;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class PardakhtCheckMCacheRepository : MasterCacheRepository<PardakhtCheckMBusiness>, IPardakhtCheckMRepository
    {
        /// <summary>
        /// Typed reference to the same object given to the base, used for the calls the base does
        /// not cover.
        /// </summary>
        private IPardakhtCheckMRepository dbRepository;

        public PardakhtCheckMCacheRepository( IPardakhtCheckMRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            this.dbRepository = dbRepository;
        }

        public override void Dispose()
        {
            try
            {
                // Repeated Dispose calls stop here, so base.Dispose runs at most once through this
                // path.
                if (IsDisposed)
                    return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is logged, then rethrown with its original stack trace.
                throw;
            }
        }

        public Task<IEnumerable<PardakhtCheckMBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            return dbRepository.GetAllAsync(token, tranName);
        }

        public Task<IEnumerable<PardakhtCheckMBusiness>> GetAllWithChequeGuidAsync(Guid chequeGuid, CancellationToken token, string tranName)
        {
            // Filters by chequeGuid inside the wrapped repository; no local lookup happens.
            return dbRepository.GetAllWithChequeGuidAsync(chequeGuid, token, tranName);
        }

        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtCheckMBusiness> items, PardakhtBusiness masterItem, PacketParser.Entities.EnSystem system, short trycount, CancellationToken token, string tranName )
        {
            // Items and their PardakhtBusiness master go to the inner repository in one call, with
            // system, trycount and tranName unchanged, and its ReturnedSaveFuncInfo is returned as
            // is.
            return dbRepository.SaveAsync(items, masterItem, system, trycount, token, tranName);
        }
    }
}
