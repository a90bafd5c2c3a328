/*
 * Internal cache repository for DecimalUpdatesBusiness that builds its TimingCache from
 * ContextGuid, the DecimalUpdatedMapper instance and the caching time. Its one specific query,
 * GetAllByDecimalGuidAsync, checks IsDisposed and returns the database repository's task without
 * touching the cache. Dispose drops the repository and disposes the base, logging and rethrowing
 * failures.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Exceptions;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
    internal class DecimalUpdatesCacheRepository : CacheRepository<DecimalUpdatesBusiness>,
        Core.Repository.Accounting.IDecimalUpdatesRepository
    {
        /// <summary>
        /// Stored with its specific interface so GetAllByDecimalGuidAsync can be called on it.
        /// </summary>
        IDecimalUpdatesRepository DbRepository;
        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override PacketParser.Caching.TimingCache<Guid, DecimalUpdatesBusiness> TimingCache { get; set; }

        public override PacketParser.Mapping.IItemAsyncMapper<DecimalUpdatesBusiness, DecimalUpdatesBusiness>
            Mapper => DecimalUpdatedMapper.Instance;

        internal DecimalUpdatesCacheRepository(IRepository<DecimalUpdatesBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // The explicit cast throws InvalidCastException when dbRepository does not implement
            // IDecimalUpdatesRepository; a null dbRepository passes the cast as null.
            this.DbRepository = (IDecimalUpdatesRepository)dbRepository;
            TimingCache = new PacketParser.Caching.TimingCache<Guid, DecimalUpdatesBusiness>(ContextGuid, Mapper, CachingTime);
        
        }

        public Task<IEnumerable<DecimalUpdatesBusiness>> GetAllByDecimalGuidAsync(Guid decimalGuid, bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // The task is returned without await, so faults surface when the caller awaits it;
            // status is passed on unchanged, null included.
            return DbRepository.GetAllByDecimalGuidAsync(decimalGuid, status, token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                DbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }
        }
    }
}
