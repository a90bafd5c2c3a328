/*
 * Serves account groups through the generic CacheRepository base, with a TimingCache built from
 * ContextGuid, the HesabGroup mapper and the caching time. The three group-specific queries have
 * no cache logic: they forward directly to the wrapped repository, and unlike the other
 * repositories they do not check IsDisposed. Dispose clears the wrapped reference and then calls
 * the base Dispose, logging and rethrowing on failure.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Filters.Hotel;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using PacketParser.BusinessLayer;
using EntityCache.Business.Accounting.Coding.ReportsT;
using PacketParser.BusinessLayer.Reports;

namespace EntityCache.Cache.Repository
{
    public class HesabGroupCacheRepository : CacheRepository<HesabGroupBusiness>, IHesabGroupRepository
    {
        #region Properties

        /// <summary>
        /// Typed as IHesabGroupRepository so the group queries can be forwarded, while the base
        /// only receives it through its constructor.
        /// </summary>
        IHesabGroupRepository dbRepository;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public HesabGroupCacheRepository(IHesabGroupRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this.dbRepository = dbRepository;
            // Mapper is read here, during construction. It is safe to read because it returns the
            // HesabGroupMapper.Instance singleton.
            TimingCache = new TimingCache<Guid, HesabGroupBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, HesabGroupBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<HesabGroupBusiness, HesabGroupBusiness> Mapper => HesabGroupMapper.Instance;

        #endregion

        public override void Dispose()
        {

            try
            {
                if (IsDisposed)
                    return;



                // Once cleared, the forwarding methods below have no guard, so they must only be
                // called before Dispose.
                dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #region Call Data Base


        public Task<IEnumerable<HesabGroupBusiness>> GetAllAsync(Guid? hesabTypeGuid, bool? status, CancellationToken token, string tranName)
        {
            // Both filters are nullable: hesabTypeGuid narrows by type and status narrows by
            // state, and what null means is decided by the wrapped repository.
            return dbRepository.GetAllAsync(hesabTypeGuid, status, token, tranName);
        }

        public Task<int> GetNextCodeHesabGroupAsync(Guid typeGuid, CancellationToken token, string tranName)
        {
            // The next code is computed entirely by the wrapped repository for the given type
            // Guid, and nothing is cached here.
            return dbRepository.GetNextCodeHesabGroupAsync(typeGuid, token, tranName);
        }

        /// <summary>
        /// This overload is chosen by the HesabGroupFilter argument. It returns report rows, so
        /// callers may omit the token and transaction name.
        /// </summary>
        public Task<IEnumerable<HesabGroupReportBusiness>> GetAllAsync(HesabGroupFilter filter, CancellationToken token = default, string tranName = "")
        {
            return dbRepository.GetAllAsync(filter, token, tranName);
        }
        #endregion

    }
}
