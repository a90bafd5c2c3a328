/*
 * Caches LotteryScoreBusiness items in a Guid-keyed TimingCache built from ContextGuid, the
 * LotteryScoreMapper instance and the base's CachingTime. The score query and StartLottery are
 * passed straight to the database repository after the IsDisposed guard, so neither touches the
 * cache. Dispose drops the repository and disposes the base, logging and rethrowing errors.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Exceptions;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
    public class LotteryScoreCacheRepository : CacheRepository<LotteryScoreBusiness>, ILotteryScoreRepository
    {
        private ILotteryScoreRepository dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public override IItemAsyncMapper<LotteryScoreBusiness, LotteryScoreBusiness> Mapper => LotteryScoreMapper.Instance;

        public LotteryScoreCacheRepository(ILotteryScoreRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime, true)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            this.dbRepository = dbRepository;
            // Reads the base's CachingTime, not the cachingTime parameter.
            TimingCache = new TimingCache<Guid, LotteryScoreBusiness>(ContextGuid, Mapper, CachingTime);

        }

        protected override TimingCache<Guid, LotteryScoreBusiness> TimingCache { get; set; }

        /// <summary>
        /// The parameter order here is date1, date2, status, cusGuid, and they are passed on in
        /// that same order.
        /// </summary>
        public async Task<IEnumerable<LotteryScoreBusiness>> GetAllAsync(DateTime date1, DateTime date2, LotteryStatus status, Guid cusGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return await dbRepository.GetAllAsync(date1, date2, status,cusGuid, token, tranName);
        }

        /// <summary>
        /// count is handed to the database repository unchecked; what zero or a negative value
        /// does, and which Guids come back, is decided there. Items already in TimingCache are not
        /// refreshed after the call.
        /// </summary>
        public async Task<List<Guid>> StartLottery(int count, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
           return await dbRepository.StartLottery(count,token, tranName);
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
