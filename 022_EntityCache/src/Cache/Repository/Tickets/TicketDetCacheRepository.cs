/*
 * Caches ticket detail items by Guid through a synchronizing base cache repository, with the
 * status and modified flags both false. Two GetAllAsync overloads, one by master Guid and one by
 * filter, return the stored repository's tasks directly, without disposed checks and without using
 * the cache. Dispose clears the stored reference and calls the base disposal, logging errors but
 * not rethrowing them.
 */
using EntityCache.Business.Tickets;
using EntityCache.Core.Repository.Tickets;
using PacketParser.Caching;
using PacketParser.Mapping;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers.Crm.Ticket;
using EntityCache.Core.Repository;
using PacketParser.Entities.Interfaces;
using EntityCache.Core;
using Serilog;
using PacketParser.Entities;

namespace EntityCache.Cache.Repository.Tickets
{
    public class TicketDetCacheRepository : SyncCacheRepository<TicketDetBusiness>, ITicketDetRepository
    {
        #region Variables
        private ITicketDetRepository _dbRepository;

        #endregion

        #region Properties
        public override bool HasStatus => false;
        public override bool HasModified => false;
        protected override TimingCache<Guid, TicketDetBusiness> TimingCache { get; set; }
        #endregion

        #region Ctor

        /// <summary>
        /// The constructor reads Mapper, which is declared further down; it is an expression-bodied
        /// property, so it already returns TicketDetMapper.Instance here.
        /// </summary>
        public TicketDetCacheRepository(ITicketDetRepository dbRepository, int CachingTimeSeconds) : base(dbRepository, CachingTimeSeconds, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, TicketDetBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion
        #region Mehtods
        public override void Dispose()
        {
            try
            {
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so Dispose does not throw to its caller.
                Log.Error(ex, "");
            }
        }
        #endregion

        public override IItemAsyncMapper<TicketDetBusiness, TicketDetBusiness> Mapper => TicketDetMapper.Instance;

        #region async 
        public Task<IEnumerable<TicketDetBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            // Returns the repository's task unawaited; results for the master Guid never pass
            // through the timing cache.
            return _dbRepository.GetAllAsync(masterGuid, token, tranName);
        }
        /// <summary>
        /// The filter overload returns report items rather than detail items, read from the same
        /// repository.
        /// </summary>
        public Task<System.Collections.Generic.IEnumerable<EntityCache.Business.Global.Tickets.TicketReportBusiness>> GetAllAsync(PacketParser.Filters.TicketDetFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }
        #endregion
    }
}
