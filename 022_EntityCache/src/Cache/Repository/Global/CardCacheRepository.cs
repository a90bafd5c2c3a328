/*
 * Provides card entities solely through the generic CacheRepository base. It supplies the
 * CardMapper singleton, a Guid-keyed TimingCache and the inner repository, and it declares no
 * queries of its own. Dispose nulls the kept inner reference and then defers to the base class.
 */
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using EntityCache.Mapping.Global;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;

namespace EntityCache.Cache.Repository.Global
{
    public class CardCacheRepository : CacheRepository<CardBusiness>, ICardRepository, IDisposable
    {
        /// <summary>
        /// Kept only so Dispose can release it. No method here calls it.
        /// </summary>
        private ICardRepository _dbRepository;

        public override IItemAsyncMapper<CardBusiness, CardBusiness> Mapper
        {
            get
            {
                return CardMapper.Instance;
            }
        }

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, CardBusiness> TimingCache { get; set; }

        /// <summary>
        /// The repository goes both to the base constructor and into the field. The TimingCache is
        /// built once the base has been set up.
        /// </summary>
        public CardCacheRepository(ICardRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, CardBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// Repeated calls are skipped. Failures are logged and rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }
    }
}
