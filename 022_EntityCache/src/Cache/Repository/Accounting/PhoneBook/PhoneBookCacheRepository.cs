/*
 * Phone book repository that keeps a Guid-keyed timing cache but sends list queries and
 * single-item reads to the database repository it wraps. This class is internal, and its Dispose
 * both disposes the wrapped repository and drops the reference to it.
 */
using EntityCache.Business.Accounting.PhoneBook;
using EntityCache.Core.Repository.Accounting.PhoneBook;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Filters.Global;

namespace EntityCache.Cache.Repository.Accounting.PhoneBook
{
    internal class PhoneBookCacheRepository : CacheRepository<PhoneBookBusiness>, IPhoneBookRepository
    {
        private IPhoneBookRepository _dbRepository;
        /// <summary>
        /// Private flag that makes Dispose run its steps only once.
        /// </summary>
        private bool _isDisposed;

        public override PacketParser.Mapping.IItemAsyncMapper<PhoneBookBusiness, PhoneBookBusiness> Mapper =>
            EntityCache.Mapping.BusinessMappers.Accounting.PhoneBook.PhoneBookMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, PhoneBookBusiness> TimingCache { get; set; }

        /// <summary>
        /// Failures while setting up the cache are logged and then rethrown, so a half-built
        /// repository is never returned to the caller.
        /// </summary>
        public PhoneBookCacheRepository(IPhoneBookRepository dbRepository, int CachingTime, bool cachingEnable = true)
                : base(dbRepository, CachingTime, cachingEnable)
        {
            try
            {
                _dbRepository = dbRepository;
                TimingCache = new TimingCache<Guid, PhoneBookBusiness>(ContextGuid, Mapper, CachingTime);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Sets the flag first, then disposes and nulls the database repository before base
        /// cleanup; the null-conditional call skips a null reference. Errors are logged, not
        /// rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                _dbRepository?.Dispose();
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public Task<IEnumerable<PhoneBookReportBusiness>> GetAllAsync(PhoneBookFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// Overrides the inherited Guid lookup and reads from the database repository directly
        /// instead of going through the base path.
        /// </summary>
        public override Task<PhoneBookBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(guid, token, tranName);
        }
    }
}
