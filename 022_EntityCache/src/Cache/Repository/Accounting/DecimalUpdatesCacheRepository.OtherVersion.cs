/*
 * Caches DecimalUpdatesBusiness items in a TimingCache and forwards the lookup by decimal guid
 * straight to the store repository, without caching it. The constructor keeps the store typed as
 * IDecimalUpdatesRepository and builds the TimingCache from the context guid, mapper singleton and
 * caching time. Dispose returns early on repeat calls, clears the store reference, then runs the
 * base teardown.
 */
using System;
using System.Collections.Generic;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Entities;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
    internal class DecimalUpdatesCacheRepository : CacheRepository<DecimalUpdatesBusiness>, IDecimalUpdatesRepository, IRepository<DecimalUpdatesBusiness>, INoGuidRepository<DecimalUpdatesBusiness>, IDisposable
    {
        /// <summary>
        /// Because it is declared here, the name DbRepository inside this class binds to this field
        /// rather than to any inherited member of that name.
        /// </summary>
        private IDecimalUpdatesRepository DbRepository;
        protected override PacketParser.Caching.TimingCache<Guid, DecimalUpdatesBusiness> TimingCache { get; set; }

        public override bool HasStatus => true;
        public override bool HasModified => true;

        internal DecimalUpdatesCacheRepository(IRepository<DecimalUpdatesBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Throws InvalidCastException if the store passed in does not implement
            // IDecimalUpdatesRepository.
            DbRepository = (IDecimalUpdatesRepository)dbRepository;
            TimingCache = new PacketParser.Caching.TimingCache<Guid, DecimalUpdatesBusiness>(ContextGuid, Mapper, CachingTime);
        }

        public override PacketParser.Mapping.IItemAsyncMapper<DecimalUpdatesBusiness, DecimalUpdatesBusiness> Mapper => DecimalUpdatedMapper.Instance;

        /// <summary>
        /// The nullable status is passed through unchanged. The store's result is returned as is
        /// and is not placed in the TimingCache.
        /// </summary>
        public System.Threading.Tasks.Task<IEnumerable<DecimalUpdatesBusiness>> GetAllByDecimalGuidAsync(Guid decimalGuid, bool? status, System.Threading.CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return DbRepository.GetAllByDecimalGuidAsync(decimalGuid, status, token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                DbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
