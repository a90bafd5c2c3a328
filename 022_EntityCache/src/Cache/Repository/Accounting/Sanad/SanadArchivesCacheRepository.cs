/*
 * Puts SanadArchivesBusiness items behind the synchronized cache base with a TimingCache keyed by
 * Guid. Apart from the mapper and the two flags, this class adds no methods of its own.
 */
using System;
using System.Collections.Concurrent;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Sanad;
using EntityCache.Mapping.BusinessMappers.Accounting.Sanad;
using PacketParser.Caching;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting.Sanad
{
    public class SanadArchivesCacheRepository : SyncCacheRepository<SanadArchivesBusiness>, ISanadArchivesRepository
    {
        /// <summary>
        /// This field is assigned but never read within this class; the base receives the same
        /// repository object.
        /// </summary>
        private ISanadArchivesRepository _dbRepository;
        public override IItemAsyncMapper<SanadArchivesBusiness, SanadArchivesBusiness> Mapper { get => SanadArchivesMapper.Instance; }

        public override bool HasStatus => true;
        public override bool HasModified => true;
        protected override TimingCache<Guid, SanadArchivesBusiness> TimingCache { get; set; }

        /// <summary>
        /// cachingEnable defaults to true and goes straight to the base, so callers can turn
        /// caching off here, unlike the cheque repositories, which always pass true.
        /// </summary>
        public SanadArchivesCacheRepository(ISanadArchivesRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, SanadArchivesBusiness>(ContextGuid, Mapper, CachingTime);
        }
    }
}
