/*
 * Puts TolidFormulaBusiness items behind the general cache base, with a TimingCache keyed by Guid
 * and caching always on. The product query and the Guid lookup both call the stored database
 * repository, so the cache in this class does not serve either of them.
 */
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using PacketParser.Caching;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Tolid
{
    public class TolidFormulaCacheRepository : CacheRepository<TolidFormulaBusiness>, ITolidFormulaRepository
    {
        public override PacketParser.Mapping.IItemAsyncMapper<TolidFormulaBusiness, TolidFormulaBusiness> Mapper { get => TolidFormulaMapper.Instance; }
        private ITolidFormulaRepository _dbRepository;
        /// <summary>
        /// Status is reported as absent, while modification is reported as present.
        /// </summary>
        public override bool HasStatus => false;
        public override bool HasModified => true;

        protected override TimingCache<Guid, TolidFormulaBusiness> TimingCache { get; set; }

        public TolidFormulaCacheRepository(ITolidFormulaRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            TimingCache = new TimingCache<Guid, TolidFormulaBusiness>(ContextGuid, Mapper, CachingTime);
            _dbRepository = dbRepository;
        }

        public Task<List<TolidFormulaBusiness>> GetAllByProductAsync(
            Guid prdGuid, CancellationToken token, string tranName = null) =>
            _dbRepository.GetAllByProductAsync(prdGuid, token, tranName);

        /// <summary>
        /// Overrides the base read, so a lookup by Guid goes to the database repository and never
        /// returns an item from the TimingCache in this class.
        /// </summary>
        public override Task<TolidFormulaBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = null) =>
             _dbRepository.GetAsync(guid, token, tranName);
    }
}
