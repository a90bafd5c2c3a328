/*
 * Wraps IPardakhtCheckShRepository on MasterCacheRepository, which is given the inner repository
 * and CachingTime. It forwards the report queries, the single-item lookup and the report update to
 * the wrapped repository. The filtered list and the guid lookup check IsDisposed before
 * forwarding. Dispose nulls the typed reference and then disposes the base.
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
    public class PardakhtCheckShCacheRepository : MasterCacheRepository<PardakhtCheckShBusiness>, IPardakhtCheckShRepository
    {
        /// <summary>
        /// Kept so the entity-specific methods can reach the inner repository; it is set to null in
        /// Dispose.
        /// </summary>
        private IPardakhtCheckShRepository dbRepository;

        public PardakhtCheckShCacheRepository(IPardakhtCheckShRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            this.dbRepository = dbRepository;
        }

        /// <summary>
        /// Returns report rows of PardakhtCheckShReportBusiness rather than the entity type; the
        /// parameter named tranNamer is passed on as the transaction name.
        /// </summary>
        public Task<IEnumerable<PardakhtCheckShReportBusiness>> GetAllAsync(PacketParser.Filters.PardakhtChequeFilter filter, CancellationToken token, string tranNamer)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            return dbRepository.GetAllAsync(filter, token, tranNamer);
        }

        public Task<PardakhtCheckShBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // Lookup by guid goes to the wrapped repository, and its task is returned without
            // awaiting.
            return dbRepository.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Expression-bodied forward with no disposed check, unlike the two methods above.
        /// </summary>
        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateReportAsync(Guid chequeGuid, CancellationToken token, string tranName) =>
            dbRepository.UpdateReportAsync(chequeGuid, token, tranName);

        public Task<IEnumerable<PacketParser.BusinessLayer.Models.BedehiTalabModel>> GetAllReportAsync(PacketParser.Filters.BedehiTalabReportFilter filter, CancellationToken token, string tranName)
        {
            // Returns BedehiTalabModel rows chosen by BedehiTalabReportFilter, straight from the
            // wrapped repository.
            return dbRepository.GetAllReportAsync(filter, token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // Cleared before base.Dispose so this reference is gone even if the base throws;
                // the exception is then logged and rethrown.
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
