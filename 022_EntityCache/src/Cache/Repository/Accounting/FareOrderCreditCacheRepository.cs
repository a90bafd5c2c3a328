/*
 * Wraps a database fare-order-credit repository in the generic Guid-keyed cache repository and
 * adds no methods of its own. It supplies only the mapper, the status and modified flags, and a
 * TimingCache built in the constructor after the base constructor has run.
 */
using System;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Caching;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
    public class FareOrderCreditCacheRepository : CacheRepository<FareOrderCreditBusiness>, IFareOrderCredit
    {
        private IFareOrderCredit dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public FareOrderCreditCacheRepository(IFareOrderCredit dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            // Mapper is declared further down, but it is an expression-bodied property, so it
            // already returns the singleton here.
            TimingCache = new TimingCache<Guid, FareOrderCreditBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, FareOrderCreditBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<FareOrderCreditBusiness, FareOrderCreditBusiness> Mapper => FareOrderCreditMapper.Instance;

        /// <summary>
        /// Returns early once IsDisposed is true. An exception thrown while dropping the reference
        /// or during base disposal is logged and then rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

    }
}
