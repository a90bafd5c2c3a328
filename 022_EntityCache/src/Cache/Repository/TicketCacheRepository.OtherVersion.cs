/*
 * Wraps a ticket database repository in the synchronized cache base, passing it the repository,
 * the caching time and true. It keeps the same object cast to ITicketRepository so that report
 * queries and status changes go straight to the database. HasStatus and HasModified report false.
 */
using EntityCache.Business.Tickets;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Crm.Ticket;
using PacketParser.Caching;
using PacketParser.Entities;
using Serilog;
using System;

namespace EntityCache.Cache.Repository
{
    public class TicketCacheRepository
        : SyncCacheRepository<TicketBusiness>, ITicketRepository
    {
        private ITicketRepository _dbRepository;
        public override bool HasStatus
        {
            get { return false; }
        }
        public override bool HasModified
        {
            get { return false; }
        }
        protected override TimingCache<Guid, TicketBusiness> TimingCache { get; set; }
        public override PacketParser.Mapping.IItemAsyncMapper<TicketBusiness, TicketBusiness> Mapper => TicketMapper.Instance;
        public TicketCacheRepository(ISyncRepository<TicketBusiness> dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // The cast throws InvalidCastException if the injected repository does not implement
            // ITicketRepository.
            _dbRepository = (ITicketRepository)dbRepository;
            TimingCache = new TimingCache<Guid, TicketBusiness>(ContextGuid, Mapper, CachingTime);
        }
        /// <summary>
        /// Unlike the barcode repository, Dispose has no already-disposed guard and logs exceptions
        /// without rethrowing them.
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
        /// Calls after Dispose reach a null _dbRepository and throw NullReferenceException.
        /// </summary>
        public System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<EntityCache.Business.Global.Tickets.TicketReportBusiness>> GetAllAsync(PacketParser.Filters.TicketFilter filter, System.Threading.CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }

        public System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> ChangeStatusAsync(Guid guid, short statusId, System.Threading.CancellationToken token, string tranName)
        {
            return _dbRepository.ChangeStatusAsync(guid, statusId, token, tranName);
        }
    }
}
