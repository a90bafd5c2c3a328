/*
 * Handles visitor entities through the generic CacheRepository base, with a Guid-keyed TimingCache
 * created from the VisitorMapper singleton. The visitor-specific queries and updates bypass the
 * cache. Each one forwards to the inner repository once the IsDisposed guard passes. Dispose
 * clears the inner reference and then lets the base dispose.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Mapping.BusinessMappers.Advertise;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Advertise
{
    public class VisitorCacheRepository : CacheRepository<VisitorBusiness>, IVisitorRepository, IDisposable
    {
        /// <summary>
        /// The inner visitor repository. It is set by the constructor and nulled by Dispose.
        /// </summary>
        private IVisitorRepository _dbRepository;
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// Declared before the constructor and returning a static singleton, so the constructor can
        /// safely read it when building the TimingCache.
        /// </summary>
        public override IItemAsyncMapper<VisitorBusiness, VisitorBusiness> Mapper
        {
            get
            {
                return VisitorMapper.Instance;
            }
        }


        public VisitorCacheRepository(IVisitorRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            _dbRepository = dbRepository;
            // Built after the base constructor returns, using the inherited ContextGuid and the
            // mapper above.
            TimingCache = new TimingCache<Guid, VisitorBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, VisitorBusiness> TimingCache { get; set; }

        /// <summary>
        /// Returns the inner repository's model for the given SIM card number without changes.
        /// </summary>
        public Task<MasterSlaveAdvReplacementsModel> GetMasterSlaveAdvReplacementsAsync(long simcardNumber, string traName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetMasterSlaveAdvReplacementsAsync(simcardNumber, traName);
        }

        public Task<List<VisitorBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string traName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetAllAsync(search, token, status, traName);
        }

        /// <summary>
        /// The status is a string here, and it is forwarded together with the guid and tryCount.
        /// This class performs no retry.
        /// </summary>
        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> ChangeEnableStatusAsync(Guid guid, string status, short tryCount, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.ChangeEnableStatusAsync(guid, status, tryCount, tranName);
        }

        /// <summary>
        /// Unlike the other repositories' DeleteCountAsync, this one also takes tryCount, which is
        /// only forwarded.
        /// </summary>
        public Task<int> DeleteCountAsync(short tryCount, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.DeleteCountAsync( tryCount, tranName);
        }

        /// <summary>
        /// This overload selects by a single Guid, with no search text or token, and returns the
        /// inner repository's list.
        /// </summary>
        public Task<List<VisitorBusiness>> GetAllAsync(Guid depGuid, string traName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetAllAsync(depGuid, traName);
        }

        /// <summary>
        /// Returns at once if already disposed. Any exception from the cleanup is logged and
        /// rethrown.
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
