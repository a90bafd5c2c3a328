/*
 * Caches LotteryBusiness items through the generic CacheRepository, whose TimingCache is built in
 * the constructor from ContextGuid, the LotteryMapper instance and the base's CachingTime. The
 * status and date-range query bypasses the cache: once IsDisposed is checked it awaits the
 * database repository with the same arguments. Dispose drops the repository and disposes the base,
 * logging and rethrowing any error.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Caching;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Exceptions;
using PacketParser.Mapping;

namespace EntityCache.Cache.Repository.Accounting
{
    public class LotteryCacheRepository : CacheRepository<LotteryBusiness>, ILotteryRepository
    {
        private ILotteryRepository dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public override IItemAsyncMapper<LotteryBusiness, LotteryBusiness> Mapper => LotteryMapper.Instance;

        public LotteryCacheRepository(ILotteryRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime, true)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            this.dbRepository = dbRepository;
            // Reads the base's CachingTime property rather than the cachingTime parameter.
            TimingCache = new TimingCache<Guid, LotteryBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, LotteryBusiness> TimingCache { get; set; }

        /// <summary>
        /// Rows come from the database on every call; how date1 and date2 bound the range is
        /// decided there, and nothing is added to TimingCache.
        /// </summary>
        public async Task<IEnumerable<LotteryBusiness>> GetAllAsync(LotteryStatus status, DateTime date1, DateTime date2, Guid cusGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return await dbRepository.GetAllAsync(status, date1, date2, cusGuid, token, tranName);
        }


        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
        }
    }
}
