/*
 * Serves SIM card entities through the generic CacheRepository base, which receives the inner
 * repository and caching time. A Guid-keyed TimingCache is built from the SimcardMapper singleton.
 * Number allocation, owner lookup, saves, checks and bulk block updates all go to the inner
 * repository after an IsDisposed guard. None of them touch the TimingCache. Dispose drops the
 * inner reference before the base class disposes.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Mapping.BusinessMappers.Advertise;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using PacketParser.Entities.Interfaces.Advertise;

namespace EntityCache.Cache.Repository.Advertise
{
    public class SimCardCacheRepository : CacheRepository<SimCardBusiness>, ISimCardRepository, IDisposable
    {
        /// <summary>
        /// The inner SIM card repository that every query delegates to. It becomes null after
        /// Dispose.
        /// </summary>
        private ISimCardRepository _dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;


        public SimCardCacheRepository(ISimCardRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            _dbRepository = dbRepository;
            // Assigned after base construction. It shares ContextGuid and the mapper with the rest
            // of the cached machinery.
            TimingCache = new TimingCache<Guid, SimCardBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, SimCardBusiness> TimingCache { get; set; }

        /// <summary>
        /// The per-site daily and monthly limits and the per-IP daily limits are forwarded in their
        /// declared order. Several share the short or int type, so swapping two of them at a call
        /// site still compiles.
        /// </summary>
        public Task<long> GetNextNumberAsync(short advType, short maxDailyCountDivar, short maxDailyCountSheypoor, string IP, short maxMountlyCountDivar, short maxMountlyCountSheypoor, int maxAdvCountInIpInDayDivar, int maxAdvCountInIpInDaySheypoor, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetNextNumberAsync(advType, maxDailyCountDivar, maxDailyCountSheypoor, IP, maxMountlyCountDivar, maxMountlyCountSheypoor, maxAdvCountInIpInDayDivar, maxAdvCountInIpInDaySheypoor, tranName);
        }

        /// <summary>
        /// Returns the inner repository's list of numbers as is.
        /// </summary>
        public Task<List<long>> GetSimCardsForSendAdvAsync(string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetSimCardsForSendAdvAsync(tranName);
        }

        public Task<string> GetOwnerNameAsync(long simCardNumber, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetOwnerNameAsync(simCardNumber, tranName);
        }

        /// <summary>
        /// The list and tryCount go straight to the inner repository. Saved items are not added to
        /// the TimingCache here.
        /// </summary>
        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(List<SimCardBusiness> lst, short tryCount, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.SaveAsync(lst, tryCount, tranName);
        }

        /// <summary>
        /// Looks up by number rather than Guid. Because the cache is keyed by Guid, this call goes
        /// to the inner repository.
        /// </summary>
        public Task<SimCardBusiness> GetAsync(long number, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetAsync(number, tranName);
        }

        public Task<bool> CheckNumberAsync(long number, Guid guid, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.CheckNumberAsync(number, guid, tranName);
        }

        public Task<bool> CheckUserNameAsync(string username, Guid guid, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.CheckUserNameAsync(username, guid, tranName);
        }

        /// <summary>
        /// The where expression targets ISimCard and is evaluated by the inner repository, not
        /// against cached business objects.
        /// </summary>
        public Task<List<SimCardBusiness>> GetAllSpecialAsync(Expression<Func<ISimCard, bool>> where, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetAllSpecialAsync(where, tranName);
        }

        /// <summary>
        /// A null ownerGuid is passed through unchanged, and its meaning is decided by the inner
        /// repository.
        /// </summary>
        public Task<IEnumerable<SimCardBusiness>> GetAllAsync(Guid? ownerGuid, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetAllAsync(ownerGuid, tranName);
        }

        public Task<int> DeleteCountAsync(string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.DeleteCountAsync(tranName);
        }

        /// <summary>
        /// The call is awaited, so the returned task completes only after the inner bulk update,
        /// and its ReturnedSaveFuncInfo is passed back as is.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateAllSheypoorBlocks(bool state, short tryCount, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return await _dbRepository.UpdateAllSheypoorBlocks(state, tryCount, tranName);
        }

        public override IItemAsyncMapper<SimCardBusiness, SimCardBusiness> Mapper
        {
            get
            {
                // Returns the SimcardMapper singleton, the same instance the TimingCache receives
                // in the constructor.
                return SimcardMapper.Instance;
            }
        }

        /// <summary>
        /// The call returns early if already disposed. Otherwise it nulls the inner repository and
        /// runs the base disposal, logging and rethrowing failures.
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
