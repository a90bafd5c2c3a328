/*
 * Wraps a bio-data repository in a cache. The base CacheRepository receives the same database
 * repository, caching time and enable flag. This class supplies the BioDataMapper and a Guid-keyed
 * TimingCache whose entries live for CachingTime. The person and enrol-type queries skip the cache
 * and call the database repository directly. Dispose runs its body once, clears that repository
 * and then disposes the base, so the queries only work before Dispose.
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
    public class BioDataCacheRepository : CacheRepository<BioDataBusiness>, IBioDataRepository
    {
        #region Fields
        /// <summary>
        /// Used only by the pass-through queries below; Dispose sets it to null.
        /// </summary>
        private IBioDataRepository _dbRepository;
        #endregion
        #region Properties
        public override IItemAsyncMapper<BioDataBusiness, BioDataBusiness> Mapper
        {
            get { return BioDataMapper.Instance; }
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

        protected override TimingCache<Guid, BioDataBusiness> TimingCache { get; set; }
        #endregion
        #region Constructors
        public BioDataCacheRepository(IBioDataRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;

            // Built after the base constructor has run, so ContextGuid is available here; it
            // shares the BioDataMapper singleton returned by Mapper.
            TimingCache = new TimingCache<Guid, BioDataBusiness>(ContextGuid, Mapper, CachingTime);
        }
        #endregion
        public override void Dispose()
        {
            try
            {
                // A repeated call returns here, so base.Dispose is reached at most once.
                if (IsDisposed == true)
                {
                    return;
                }

                // Because the flag is set before base.Dispose, an exception there is only logged
                // and a later call will not retry it.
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
        /// Bypasses TimingCache entirely; after Dispose the repository field is null, so this
        /// throws a NullReferenceException.
        /// </summary>
        public Task<BioDataBusiness> GetByPersonAsync(Guid personGuid, CancellationToken token, string tranName)
        {
            return _dbRepository.GetByPersonAsync(personGuid, token, tranName);
        }
        public Task<IEnumerable<BioDataBusiness>> GetByEnrolTypeAsync(EnrolType enrolType, CancellationToken token, string tranName)
        {
            return _dbRepository.GetByEnrolTypeAsync(enrolType, token, tranName);
        }
        public Task<IEnumerable<BioDataBusiness>> GetByPersonAndEnrolTypeAsync(Guid personGuid, EnrolType enrolType, CancellationToken token, string tranName)
        {
            return _dbRepository.GetByPersonAndEnrolTypeAsync(personGuid, enrolType, token, tranName);
        }
        #endregion
    }
}
