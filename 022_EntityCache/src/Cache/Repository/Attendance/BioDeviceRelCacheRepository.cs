/*
 * Caches bio-device relation records on CacheRepositoryNoGuiId with string keys. The base is given
 * the database repository and caching time, and this class supplies the BioDeviceRelMapper and a
 * string-keyed TimingCache. Lookups by bio Guid, device Guid, hardware code and active state go
 * straight to the database repository and do not read the cache. Removal by a bio and device Guid
 * pair plus a level does not use the cache either. Dispose runs its body once, clears the
 * repository and disposes the base, and every query needs the repository, so calls after Dispose
 * fail.
 */
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using EntityCache.Mapping.BusinessMappers.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Attendance
{
    public class BioDeviceRelCacheRepository : CacheRepositoryNoGuiId<BioDeviceRelBusiness, string>, IBioDeviceRelRepository
    {
        #region Fields
        /// <summary>
        /// Reached by every query below; it is null once Dispose has run.
        /// </summary>
        private IBioDeviceRelRepository _dbRepository;
        #endregion
        #region Properties
        public override IItemAsyncMapper<BioDeviceRelBusiness, BioDeviceRelBusiness> Mapper
        {
            get { return BioDeviceRelMapper.Instance; }
        }
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }
        public override bool HasModified
        {
            get
            {
                return true;
            }
        }
        public bool IsDisposed { get; private set; }

        protected override TimingCache<string, BioDeviceRelBusiness> TimingCache { get; set; }
        #endregion
        #region Constructors
        public BioDeviceRelCacheRepository(IBioDeviceRelRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;

            // Created after the base constructor using its ContextGuid, with string keys matching
            // the base's key type and entries that expire after CachingTime.
            TimingCache = new TimingCache<string, BioDeviceRelBusiness>(ContextGuid, Mapper, CachingTime);
        }
        #endregion
        public override void Dispose()
        {
            try
            {
                // Guards against repeated calls so base.Dispose runs at most once.
                if (IsDisposed == true)
                {
                    return;
                }

                // Set before the repository is cleared and the base disposed, so if base.Dispose
                // throws, the error is logged and the object still counts as disposed.
                IsDisposed = true;
                _dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Logging
                WebErrorLog.Instance.StartLog(ex, "", "Dispose");
            }
        }

        #region Methods
        /// <summary>
        /// Passes straight through to the database repository; TimingCache is neither read nor
        /// filled here.
        /// </summary>
        public Task<IEnumerable<BioDeviceRelBusiness>> GetByBioGuidAsync(Guid bioGuid, CancellationToken token, string tranName)
        {
            return _dbRepository.GetByBioGuidAsync(bioGuid, token, tranName);
        }
        public Task<IEnumerable<BioDeviceRelBusiness>> GetByDeviceGuidAsync(Guid deviceGuid, CancellationToken token, string tranName)
        {
            return _dbRepository.GetByDeviceGuidAsync(deviceGuid, token, tranName);
        }
        public Task<IEnumerable<BioDeviceRelBusiness>> GetByHardwareCodeAsync(int hardwareCode, CancellationToken token, string tranName)
        {
            return _dbRepository.GetByHardwareCodeAsync(hardwareCode, token, tranName);
        }
        public Task<IEnumerable<BioDeviceRelBusiness>> GetActiveAsync(CancellationToken token, string tranName)
        {
            // Which records count as active is decided entirely by the database repository.
            return _dbRepository.GetActiveAsync(token, tranName);
        }
        /// <summary>
        /// Removes through the database repository only; this method does not itself evict anything
        /// from TimingCache.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid bioGuid, Guid deviceGuid, int level, CancellationToken token, string tranName)
        {
            return _dbRepository.RemoveAsync(bioGuid, deviceGuid, level, token, tranName);
        } 
        #endregion
    }
}
