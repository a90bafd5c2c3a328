/*
 * Caches ticket part items by Guid through a synchronizing base repository, with the status and
 * modified flags both true. GetSubItemsAsync is the one query built on the base's data: it loads
 * all parts through the base GetAllAsync and filters them by ParentGuid in memory. The name lookup
 * and the next-ordinal query go straight to the stored repository. Dispose disposes and clears the
 * stored repository before the base disposal, logging and swallowing errors.
 */
using EntityCache.Business.Tickets;
using EntityCache.Core.Repository.Tickets;
using PacketParser.Caching;
using PacketParser.Mapping;

using System;
using System.Collections.Generic;
using System.Linq;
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
    public class TicketPartCacheRepository : SyncCacheRepository<TicketPartBusiness>, ITicketPartRepository
    {
        #region Variables
        private ITicketPartRepository _dbRepository;

        #endregion

        #region Properties
        public override bool HasStatus => true;
        public override bool HasModified => true;
        protected override TimingCache<Guid, TicketPartBusiness> TimingCache { get; set; }
        #endregion

        #region Ctor

        /// <summary>
        /// Unlike the other ticket repository, this constructor does no disposed check before
        /// assigning.
        /// </summary>
        public TicketPartCacheRepository(ITicketPartRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, TicketPartBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion
        #region Mehtods
        public override void Dispose()
        {
            try
            {
                // The null-conditional call lets a second Dispose pass after the field has been
                // cleared.
                _dbRepository?.Dispose();
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        #endregion

        public override IItemAsyncMapper<TicketPartBusiness, TicketPartBusiness> Mapper => TicketPartMapper.Instance;

        #region async 
        /// <summary>
        /// Returns null, not an empty sequence, when masterGuid is Guid.Empty or when the base
        /// returns null. Otherwise the result is a deferred Where that is evaluated when
        /// enumerated.
        /// </summary>
        public async Task<IEnumerable<TicketPartBusiness>> GetSubItemsAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (masterGuid == Guid.Empty)
                    return null;
                var allParts = await GetAllAsync(true, token, tranName);
                // A part with a null ParentGuid is dropped, and one whose ParentGuid equals
                // masterGuid is kept. For example, with masterGuid A and parents A, null and B,
                // only the first part is returned.
                return allParts?.Where(w => w.ParentGuid != null && w.ParentGuid == masterGuid);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public Task<TicketPartBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(name, token, tranName);
        }
        public Task<short> GetNextOrdinalAsync(CancellationToken token, string tranName)
        {
            // Forwarded unawaited; the ordinal comes as a short from the repository and nothing is
            // cached.
            return _dbRepository.GetNextOrdinalAsync(token, tranName);
        }
        #endregion

    }
}
