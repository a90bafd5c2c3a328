/*
 * Caches ticket part details in a string-keyed TimingCache through CacheRepositoryNoGuiId and adds
 * no queries beyond those of the base class. The constructor passes its caching time both to the
 * base and to the TimingCache it builds.
 */
using EntityCache.Business.Global.Tickets;
using EntityCache.Core;
using EntityCache.Core.Repository.Global.Ticket;
using EntityCache.Mapping.Global.Ticket;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;

namespace EntityCache.Cache.Repository.Tickets
{
    public class TicketPartDetailCacheRepository : CacheRepositoryNoGuiId<TicketPartDetailBusiness, String>, ITicketPartDetailRepository
    {
        private ITicketPartDetailRepository _dbRepository;
        public override bool HasStatus => false;
        public override bool HasModified => false;

        protected override TimingCache<string, TicketPartDetailBusiness> TimingCache { get; set; }

        public override IItemAsyncMapper<TicketPartDetailBusiness, TicketPartDetailBusiness> Mapper => TicketPartDetailMapper.Instance;
        public TicketPartDetailCacheRepository(ITicketPartDetailRepository dbRepository, int CachingTimeSeconds) : base(dbRepository, CachingTimeSeconds)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            _dbRepository = dbRepository;
            TimingCache = new TimingCache<String, TicketPartDetailBusiness>(ContextGuid, Mapper, CachingTimeSeconds);
        }
        /// <summary>
        /// Clears the repository reference and calls base.Dispose without first checking
        /// IsDisposed. Any exception is logged through WebErrorLog instead of being thrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _dbRepository = default;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }

}
