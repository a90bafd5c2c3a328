/*
 * Gives VamBusiness items the generic CacheRepository behaviour and forwards its two
 * IVamRepository queries to the database repository without touching the TimingCache. Each query
 * checks IsDisposed first and throws ObjectDisposedException. A call after Dispose therefore fails
 * before it reaches dbRepository, which Dispose sets to null.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting.Aghsat;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Aghsat
{
    public class VamCacheRepository :
        CacheRepository<VamBusiness>,
        IVamRepository,
         IDisposable
    {
        #region Properties
        public override IItemAsyncMapper<VamBusiness, VamBusiness> Mapper => VamMapper.Instance;

        /// <summary>
        /// Dispose clears this field, and the IsDisposed checks in the query methods stand in front
        /// of each later use.
        /// </summary>
        private IVamRepository dbRepository;
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }
        protected override TimingCache<Guid, VamBusiness> TimingCache { get; set; }

        #endregion

        #region Ctor
        public VamCacheRepository(
            IVamRepository dbRepository,
            int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, VamBusiness>(ContextGuid, Mapper, CachingTime);
        }
        #endregion

        #region IVamRepository
        public Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return dbRepository.NextId2Async(token, tranName);
        }

        /// <summary>
        /// search, status and traName pass through unchanged, and a null status is left for the
        /// database repository to interpret.
        /// </summary>
        public Task<List<VamBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string traName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return dbRepository.GetAllAsync(search, token, status, traName);
        } 
        #endregion

        #region IDisposable Support
        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                // IsDisposed is set before the base is disposed, so a second call returns early.
                if (IsDisposed) return;
                IsDisposed = true;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                // The exception is logged and not rethrown. A failure inside base.Dispose still
                // leaves IsDisposed true, so later calls return early.
                Log.Error(exp, "");
            }
        }
        #endregion
    }
}
