/*
 * Wraps the database order repository in a Guid-keyed timing cache for OrderAbadBusiness items.
 * The constructor hands the database repository to the base class and keeps its own reference. It
 * then builds the TimingCache from the base's ContextGuid, the singleton mapper and the caching
 * time. The lookup by detail Guid and document type goes straight to the database, and Dispose
 * drops the database reference before the base class tears down.
 */
namespace EntityCache.Cache.Repository
{
    using EntityCache.Business.OrderDepot;
    using EntityCache.Core.Repository;
    using EntityCache.Mapping.BusinessMappers.OrderDepot;
    using PacketParser.Caching;
    using PacketParser.Entities;
    using PacketParser.Mapping;
    using Serilog;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class OrderAbadCacheRepository : CacheRepository<OrderAbadBusiness>, IOrderAbadRepository
    {
        #region Propertice

        private IOrderAbadRepository dbRepository;

        /// <inheritdoc cref="IItemMapper.HasStatus"/>
        public override bool HasStatus { get; } = true;

        /// <inheritdoc cref="IItemMapper.HasModified"/>
        public override bool HasModified { get; } = true;

        #endregion Propertice

        public OrderAbadCacheRepository(IOrderAbadRepository dbRepository, int CachingTime) :
            base(dbRepository, CachingTime, true)
        {
            this.dbRepository = dbRepository;
            // TimingCache is assigned only after the base constructor has run, keyed by Guid and
            // sharing the same mapper instance that the Mapper property returns; CachingTime is
            // passed through unchanged.
            TimingCache = new TimingCache<Guid, OrderAbadBusiness>(ContextGuid, Mapper,
                CachingTime);
        }

        #region CachingChannine

        /// <inheritdoc cref="TimingCache" />
        protected override TimingCache<Guid, OrderAbadBusiness> TimingCache { get; set; }

        public Task<OrderAbadBusiness> GetAsync(Guid DetailGuid,
            Document OrderType, CancellationToken token = default, string tranName = null)
        {
            // Fails fast after disposal, since Dispose clears dbRepository and the call below
            // would otherwise dereference it.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // The result is read from the database each time and is not placed in TimingCache
            // here.
            return dbRepository.GetAsync(DetailGuid, OrderType, token, tranName);
        }

        #endregion CachingChannine

        #region Overrides

        #region Property

        /// <inheritdoc cref="IRepository{T}.Mapper" />
        public override IItemAsyncMapper<OrderAbadBusiness, OrderAbadBusiness> Mapper =>
            OrderAbadMapper.Instance;

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                dbRepository = default;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion Property

        #endregion Overrides
    }
}
