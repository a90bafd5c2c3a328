/*
 * Adds a timed, Guid-keyed cache of TicketBusiness on top of a sync repository that must also
 * implement ITicketRepository. It reports both the status and modified flags as false to the base
 * class. Filtered report queries and status changes go directly to the store through a typed
 * field, so this class neither reads nor updates TimingCache for them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Tickets;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Crm.Ticket;
using PacketParser.Caching;
using PacketParser.Mapping;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using Serilog;
using EntityCache.Business.Global.Tickets;
using PacketParser.Filters;

namespace EntityCache.Cache.Repository
{
    //دسترسی داده
    public class TicketCacheRepository : SyncCacheRepository<TicketBusiness>, ITicketRepository
    {
        private ITicketRepository _dbRepository;
        public override bool HasStatus => false;
        public override bool HasModified => false;
        /// <summary>
        /// Any error, such as InvalidCastException when the repository is not an ITicketRepository,
        /// is logged and rethrown.
        /// </summary>
        public TicketCacheRepository(ISyncRepository<TicketBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            try
            {
                if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

                _dbRepository = (ITicketRepository)dbRepository;
                TimingCache = new TimingCache<Guid, TicketBusiness>(ContextGuid, Mapper, CachingTime);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        protected override TimingCache<Guid, TicketBusiness> TimingCache { get; set; }

        public override IItemAsyncMapper<TicketBusiness, TicketBusiness> Mapper => TicketMapper.Instance;

        /// <summary>
        /// Has no IsDisposed guard and does not rethrow: the field is cleared, base.Dispose runs,
        /// and any exception is only logged.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns TicketReportBusiness rows rather than the cached TicketBusiness type.
        /// </summary>
        public Task<IEnumerable<TicketReportBusiness>> GetAllAsync(TicketFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }
        /// <summary>
        /// The status change is not applied to any TicketBusiness held in TimingCache by this
        /// method.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ChangeStatusAsync(Guid guid, short statusId, CancellationToken token, string tranName)
        {
            return _dbRepository.ChangeStatusAsync(guid, statusId, token, tranName);
        }
    }
}
