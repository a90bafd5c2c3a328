/*
 * Gives access to VisitorAdvBusiness items through a cached repository. The constructor passes the
 * database repository to CacheRepository and builds a Guid-keyed TimingCache. The two
 * visitor-specific methods forward straight to the database repository. Removal by visitor Guid
 * returns the database repository's ReturnedSaveFuncInfo as is, and nothing here evicts matching
 * entries from TimingCache.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Mapping.BusinessMappers.Advertise;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace EntityCache.Cache.Repository.Advertise
{
    public class VisitorAdvCacheRepository : CacheRepository<VisitorAdvBusiness>, IVisitorAdvRepository
    {
        /// <summary>
        /// Same object the base receives, kept under IVisitorAdvRepository for the visitor-specific
        /// calls; Dispose sets it to null.
        /// </summary>
        private IVisitorAdvRepository _dbRepository;
        public override bool HasStatus => true;

        public override bool HasModified => true;
        public VisitorAdvCacheRepository(IVisitorAdvRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime: CachingTime)
        {

            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this._dbRepository = dbRepository;

            TimingCache = new TimingCache<Guid, VisitorAdvBusiness>(ContextGuid,
                 Mapper, CachingTime);
        }

        protected override TimingCache<Guid, VisitorAdvBusiness> TimingCache { get; set; }

  
        public Task<ReturnedSaveFuncInfo> RemoveByVisitorGuidAsync(Guid visitorGuid, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Not async, so a disposed repository throws here at call time and the database task
            // is returned unawaited; tryCount is forwarded unchecked.
            return _dbRepository.RemoveByVisitorGuidAsync(visitorGuid, tryCount, tranName);
        }

        public Task<IEnumerable<VisitorAdvBusiness>> GetAllAsync(Guid visitorGuid, string traName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Every call that passes the guard goes to the database repository; TimingCache is
            // neither read nor filled here.
            return _dbRepository.GetAllAsync(visitorGuid, traName);
        }

        public override IItemAsyncMapper<VisitorAdvBusiness, VisitorAdvBusiness> Mapper =>
         VisitorAdvMapper.Instance;

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                //dispose unmanaged resources
                _dbRepository = null;

                //make sure any derived resources are disposed of first             
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Logged with an empty template, then rethrown with its stack trace intact.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
