/*
 * Shipping mark repository keyed by string in its timing cache, built on CacheRepositoryNoGuiId.
 * Lookups scoped to an owner Guid and a Document type go straight to the database repository.
 */
using EntityCache.Business.Accounting.ShippingMark;
using EntityCache.Core.Repository.Accounting.ShippingMark;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
    public class ShippingMarkCacheRepository : CacheRepositoryNoGuiId<ShippingMarkBusiness, string>, IShippingMarkRepository
    {
        private IShippingMarkRepository _dbRepository;
        public override IItemAsyncMapper<ShippingMarkBusiness, ShippingMarkBusiness> Mapper => EntityCache.Mapping.BusinessMappers.Accounting.ShippingMarkMapper.Instance;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        protected override TimingCache<string, ShippingMarkBusiness> TimingCache { get; set; }

        /// <summary>
        /// Stores the database repository, then builds the string-keyed TimingCache from
        /// ContextGuid and Mapper after the base constructor has run.
        /// </summary>
        public ShippingMarkCacheRepository(IShippingMarkRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<string, ShippingMarkBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// Relies on the inherited IsDisposed to skip repeat calls. This override only clears
        /// _dbRepository before base.Dispose, and it logs any exception instead of throwing.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// status is a plain bool, so each call asks for exactly one status value; asGuid and
        /// asType pass through unchanged.
        /// </summary>
        public Task<IEnumerable<ShippingMarkBusiness>> GetAllAsync(Guid asGuid, Document asType, bool status, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(asGuid, asType, status, token, tranName);
        }

        /// <summary>
        /// A name alone does not identify the mark here; the lookup also takes asGuid and asType.
        /// </summary>
        public Task<ShippingMarkBusiness> GetAsync(string name, Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(name, asGuid, asType, token, tranName);
        }
    }
}
