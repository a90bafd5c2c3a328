/*
 * Wraps an IEn2FaRepositpry in the generic CacheRepository with a Guid-keyed TimingCache built
 * from ContextGuid, the En2FaMapper instance and the caching time. ConvertFa passes its input
 * straight to the database repository, and Dispose drops that repository before disposing the
 * base.
 */
using EntityCache.Business.Accounting;
using EntityCache.Caching;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Exceptions;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
    public class En2FaCacheRepository : CacheRepository<En2FaBusiness>,
        IEn2FaRepositpry
    {
        private IEn2FaRepositpry dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public En2FaCacheRepository(IEn2FaRepositpry dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            this.dbRepository = dbRepository;
            // Needs ContextGuid, which is set once the base constructor has run.
            TimingCache = new TimingCache<Guid, En2FaBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, En2FaBusiness> TimingCache { get; set; }

        public override IItemAsyncMapper<En2FaBusiness, En2FaBusiness> Mapper => En2FaMapper.Instance;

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
                // Rethrows after logging so callers still see the failure.
                throw;
            }
        }

        /// <summary>
        /// Has no IsDisposed guard: call it before Dispose, which sets dbRepository to null. The
        /// converted text is not cached.
        /// </summary>
        public Task<string> ConvertFa(string en, CancellationToken token, string tranName)
        {
            return dbRepository.ConvertFa(en, token, tranName);
        }
    }
}
