/*
 * Caches ticket targets keyed by Guid in a TimingCache on the CacheRepository base and forwards a
 * report query and a name lookup to the wrapped repository. Dispose() routes into Dispose(true),
 * which calls Dispose on the wrapped repository itself, nulls it and then disposes the base. Any
 * exception is logged and not rethrown.
 */
using EntityCache.Business.Global.Tickets;
using EntityCache.Core.Repository.Global.Ticket;
using EntityCache.Mapping.Global.Ticket;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Global.Tickets
{
    public class TicketTargetCacheRepository : CacheRepository<TicketTargetBusiness>, ITicketTargetRepository
    {
        private ITicketTargetRepository _dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, TicketTargetBusiness> TimingCache { get; set; }

        public override IItemAsyncMapper<TicketTargetBusiness, TicketTargetBusiness> Mapper
        {
            get
            {
                return TicketTargetMapper.Instance;
            }
        }

        public TicketTargetCacheRepository(ITicketTargetRepository dbRepository, int CachingTime, bool cachingEnable = true)
            : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, TicketTargetBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// TicketTargetCacheRepository that calls Dispose
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// TicketTargetCacheRepository that calls Dispose
        /// </summary>
        public override void Dispose(bool disposing)
        {
            try
            {
                // There is no IsDisposed check; on a repeat call _dbRepository is already null, so
                // ?. skips disposing it again, but the base is still called again.
                _dbRepository?.Dispose();
                _dbRepository = null;
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so neither Dispose overload throws.
                Log.Error(ex, "");
            }
        }

        #region Extented Methods

        /// <summary>
        /// get all report items from database
        /// </summary>
        /// <param name="status"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Task<IEnumerable<TicketTargetReportBusiness>> GetAllReportAsync(bool? status, CancellationToken token, string tranName)
        {
            // Returns TicketTargetReportBusiness rows, not the cached type; a null status is
            // passed on unchanged.
            return _dbRepository.GetAllReportAsync(status, token, tranName);
        }

        /// <summary>
        /// get a item by name from database
        /// </summary>
        /// <param name="name"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Task<TicketTargetBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            // Reads from the wrapped repository; the result is not stored in TimingCache.
            return _dbRepository.GetAsync(name, token, tranName);
        }
        #endregion
    }
}
