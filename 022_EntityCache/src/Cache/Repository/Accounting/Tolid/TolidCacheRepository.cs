/*
 * Wraps a database repository for TolidBusiness items in the entity cache base, which is typed by
 * both TolidBusiness and TolidReportBusiness. Unlike the other repositories here, this class
 * builds no TimingCache of its own. Every query it adds, including the GetAsync override, calls
 * the stored repository directly.
 */
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using PacketParser.Caching;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Tolid
{
    public class TolidCacheRepository : CacheEntityRepository
        <TolidBusiness, TolidReportBusiness>, ITolidRepository
    {
        public override PacketParser.Mapping.IItemAsyncMapper<TolidBusiness, TolidBusiness> Mapper { get => TolidMapper.Instance; }
        private ITolidRepository _dbRepository;
        /// <summary>
        /// These two properties are plain members rather than overrides: HasStatus is fixed at
        /// false and HasModified at true.
        /// </summary>
        public bool HasStatus => false;
        public bool HasModified => true;

        /// <summary>
        /// The caching time goes only to the base; the repository is kept for the forwarding
        /// methods below.
        /// </summary>
        public TolidCacheRepository(ITolidRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime)
        {
            _dbRepository = dbRepository;
        }

        public Task<int> NextId2Async(CancellationToken token, string tranName = null)
            => _dbRepository.NextId2Async(token, tranName);

        public Task<IEnumerable<TolidReportBusiness>> GetAllReportAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName = null)
            => _dbRepository.GetAllReportAsync(date1, date2, token, tranName);

        public Task<TolidBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName = null)
            => _dbRepository.GetFromDbAsync(guid, token, tranName);

        /// <summary>
        /// Overrides the base lookup, so a Guid read always reaches the database repository, the
        /// same path that GetFromDbAsync takes.
        /// </summary>
        public override Task<TolidBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = null) =>
            _dbRepository.GetAsync(guid, token, tranName);
    }
}
