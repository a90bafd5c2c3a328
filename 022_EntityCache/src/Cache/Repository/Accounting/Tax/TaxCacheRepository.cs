/*
 * Tax repository over the sync cache base with a Guid-keyed timing cache. Reports, the name and
 * slug lookups, and even the Guid lookup are forwarded to the wrapped database repository.
 */
using EntityCache.Business.Accounting.Tax;
using EntityCache.Core.Repository.Accounting.Tax;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Tax
{
    public class TaxCacheRepository : SyncCacheRepository<TaxBusiness>, ITaxRepository
    {
        private ITaxRepository _dbRepository;
        public override IItemAsyncMapper<TaxBusiness, TaxBusiness> Mapper => EntityCache.Mapping.BusinessMappers.Accounting.Tax.TaxMapper.Instance;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        protected override TimingCache<Guid, TaxBusiness> TimingCache { get; set; }

        public TaxCacheRepository(ITaxRepository dbRepo, int CachingTime, bool cachingEnable = true)
            : base(dbRepo, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepo;
            TimingCache = new TimingCache<Guid, TaxBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// Returns early on the inherited IsDisposed, then drops the database reference and calls
        /// base.Dispose; exceptions are logged through WebErrorLog and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// status is nullable, and a null value is passed as-is to the database repository rather
        /// than turned into true or false.
        /// </summary>
        public Task<IEnumerable<TaxReportBusiness>> GetAllReportAsync(bool? status, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllReportAsync(status, token, tranName);
        }
        /// <summary>
        /// The lookup by name yields a report model, not a TaxBusiness.
        /// </summary>
        public Task<TaxReportBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(name, token, tranName);
        }

        /// <summary>
        /// Overrides the inherited Guid lookup to go straight to the database repository, so this
        /// path does not read the timing cache.
        /// </summary>
        public override Task<TaxBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// The slug lookup also returns the report model, and the database always serves it.
        /// </summary>
        public Task<TaxReportBusiness> GetBySlugAsync(string slug, CancellationToken token, string tranName)
        {
            return _dbRepository.GetBySlugAsync(slug, token, tranName);
        }
    }
}
