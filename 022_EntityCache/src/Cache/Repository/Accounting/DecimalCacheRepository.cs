/*
 * Caches DecimalBusiness items and adds a lookup by name and country that checks loaded items
 * before the database. GetAsync by name and country scans the result of the base's GetAllAsync,
 * and on a miss asks the base's DbRepository and stores the returned row in TimingCache under its
 * Guid. The slug lookup goes straight to the stored repository. Dispose drops the repository and
 * disposes the base, logging failures without rethrowing them.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Exceptions;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
    public class DecimalCacheRepository : CacheRepository<DecimalBusiness>, IDecimalRepository
    {
        private IDecimalRepository _dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, DecimalBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<DecimalBusiness, DecimalBusiness> Mapper => DecimalMapper.Instance;
        public DecimalCacheRepository(IDecimalRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime: CachingTime, true)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, DecimalBusiness>(ContextGuid, Mapper, CachingTime);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Logged only; Dispose returns normally even if base.Dispose throws.
                Log.Error(ex, "");
            }
        }

        public async Task<DecimalBusiness> GetAsync(string name, string country, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor("GetAsync"))
            {
                try
                {
                    // Uses string ==, an ordinal case-sensitive match: name "Abc" does not find an
                    // item named "abc", and a null name matches only items whose Name is null.
                    DecimalBusiness dec = (await GetAllAsync(token, tranName)).FirstOrDefault(x => (x.Name == name) && (x.Country == country));
                    if (dec != null)
                    {
                        return dec;
                    }
                    var res = await ((IDecimalRepository)DbRepository).GetAsync(name, country, token, tranName);
                    if (res != null)
                    {
                        // Adds the database row to TimingCache under its Guid; a null result is
                        // skipped and returned as null.
                        await TimingCache.UpdateTimeAsync(res.Guid, res, "");
                    }

                    return res;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Has no IsDisposed guard and calls _dbRepository, which Dispose sets to null; nothing is
        /// cached.
        /// </summary>
        public Task<DecimalBusiness> GetAsync(string slug, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(slug, token, tranName);
        }
    }
}
