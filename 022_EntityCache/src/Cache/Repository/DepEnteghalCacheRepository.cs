/*
 * Puts the DepEnteghal repository behind CacheRepository, passing the base the repository, the
 * caching time and true. The constructor stores the repository and builds a Guid-keyed TimingCache
 * from ContextGuid, the mapper and the caching time. Every query method, including GetFromDbAsync,
 * checks IsDisposed and then forwards to the wrapped repository without reading TimingCache.
 * Dispose nulls the repository and then calls the base Dispose, so the guards must run before any
 * forwarded call.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Serilog;

namespace EntityCache.Cache.Repository
{
    public class DepEnteghalCacheRepository : CacheRepository<DepEnteghalBusiness>
                                              , IDepEnteghalRepository
    {
        #region Fields

        /// <summary>
        /// Shared with the base through the constructor; Dispose sets it to null.
        /// </summary>
        private IDepEnteghalRepository dbRepository;

        #endregion

        #region Properties

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, DepEnteghalBusiness> TimingCache { get; set; }

        public override PacketParser.Mapping.IItemAsyncMapper<DepEnteghalBusiness, DepEnteghalBusiness> Mapper => DepEnteghalMapper.Instance;

        #endregion

        #region Constructors

        public DepEnteghalCacheRepository(IDepEnteghalRepository dbRepository, int CachingTime)
                                          : base(dbRepository, CachingTime, true) 
        {
            // Runs after the base constructor has finished, so it throws only if that constructor
            // left the instance disposed.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            
            this.dbRepository = dbRepository;
            // Mapper reads the static DepEnteghalMapper.Instance, so it can be used before this
            // constructor finishes.
            TimingCache = new TimingCache<Guid, DepEnteghalBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Looks up by the int no rather than by Guid, so it goes to the wrapped repository and not
        /// to the Guid-keyed TimingCache.
        /// </summary>
        public Task<DepEnteghalBusiness> GetAsync(int no, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.GetAsync(no, token, tranName);
        }

        /// <summary>
        /// Forwards directly; the returned int comes from the wrapped repository.
        /// </summary>
        public Task<int> SelectLastIdGAsync(CancellationToken token = default, string tranName = "")
        {            
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.SelectLastIdGAsync(token, tranName);
        }

        /// <summary>
        /// Counts for one master Guid through the wrapped repository; TimingCache is not consulted.
        /// </summary>
        public Task<int> CountQtByMasterGuidAsync(Guid masterGuid, CancellationToken token = default, string tranName = "")
        {            
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.CountQtByMasterGuidAsync(masterGuid, token, tranName);
        }

        /// <summary>
        /// Returns DepEnteghalReportBusiness items, not the cached business type, so the filter
        /// goes straight to the wrapped repository.
        /// </summary>
        public Task<IEnumerable<DepEnteghalReportBusiness>> GetAllAsync(DepEnteghalFilter filter, CancellationToken token = default, string tranName = "")
        {            
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// Reads by Guid from the wrapped repository even though TimingCache is keyed by Guid.
        /// </summary>
        public Task<DepEnteghalBusiness> GetFromDbAsync(Guid guid, CancellationToken token = default, string tranName = "")
        {            
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.GetFromDbAsync(guid, token, tranName);
        }

        /// <summary>
        /// A repeated call returns early. Exceptions are logged and rethrown.
        /// </summary>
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
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion
    }
}
