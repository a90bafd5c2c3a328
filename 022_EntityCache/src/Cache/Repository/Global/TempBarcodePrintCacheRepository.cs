/*
 * Caches temporary barcode print records under Guid keys, with caching always switched on. It adds
 * one operation that removes records by a master Guid by passing it to the database repository.
 */
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Global;
using EntityCache.Mapping.Global;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Global
{
    public class TempBarcodePrintCacheRepository : CacheRepository<TempBarcodePrintBusiness>, ITempBarcodePrintRepository
    {
        public override IItemAsyncMapper<TempBarcodePrintBusiness, TempBarcodePrintBusiness> Mapper => TempBarcodePrintMapper.Instance;

        /// <summary>
        /// Both flags are true, so records carry an active/inactive status and
        /// creation/modification tracking.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, TempBarcodePrintBusiness> TimingCache { get; set; }

        /// <summary>
        /// There is no optional cachingEnable parameter; true is passed to the base, so callers
        /// cannot turn caching off.
        /// </summary>
        public TempBarcodePrintCacheRepository(
            ITempBarcodePrintRepository dbRepository,
            int CachingTime
        ) : base(dbRepository, CachingTime, true)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, TempBarcodePrintBusiness>(ContextGuid, Mapper, CachingTime);
        }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                _dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Forwards without touching TimingCache; _dbRepository is null after Dispose, so call it
        /// only before disposal.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid masterGuid, CancellationToken token, string tranName) => _dbRepository.RemoveRangeAsync(masterGuid, token, tranName);

        private ITempBarcodePrintRepository _dbRepository;

    }
}
