/*
 * Reservation repository on the sync cache base with a Guid-keyed timing cache. Report lists, the
 * next-number lookup, lookup by number and placement details within a date span are all handed to
 * the wrapped database repository. Dispose nulls that reference after setting IsDisposed, so these
 * calls only work before disposal.
 */
using EntityCache.Business.Accounting.Reservation;
using EntityCache.Core.Repository.Accounting.Reservation;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Placement;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Reservation
{
    public class ReservationCacheRepository : SyncCacheRepository<ReservationBusiness>, IReservationRepository
    {
        private IReservationRepository _dbRepository;
        public override IItemAsyncMapper<ReservationBusiness, ReservationBusiness> Mapper => EntityCache.Mapping.BusinessMappers.Accounting.Reservation.ReservationMapper.Instance;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }
        protected override TimingCache<Guid, ReservationBusiness> TimingCache { get; set; }

        public ReservationCacheRepository(IReservationRepository dbRepository, int CachingTime, bool cachingEnable = true)
                : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, ReservationBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// IsDisposed is set before the reference is cleared, so repeated calls return at once;
        /// errors from base.Dispose are logged to WebErrorLog and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Returns report rows that the database repository builds for the filter.
        /// </summary>
        public Task<IEnumerable<ReservationReportBusiness>> GetAllModelAsync(ReservationFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllModelAsync(filter, token, tranName);
        }
        /// <summary>
        /// The next reservation number comes from the database, not from cached entries.
        /// </summary>
        public Task<int> GetNextNumberAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetNextNumberAsync(token, tranName);
        }

        /// <summary>
        /// Finds a reservation by its number rather than by the Guid key, so the cache is not
        /// consulted.
        /// </summary>
        public Task<ReservationBusiness> GetAsync(int number, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(number, token, tranName);
        }

        /// <summary>
        /// placementGuid, startDate and endDate reach the database repository as given; this class
        /// does not check that startDate precedes endDate.
        /// </summary>
        public Task<IEnumerable<ReservationDetailViewModel>> GetAllDetailsInDateAsync(Guid placementGuid, DateTime startDate, DateTime endDate, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllDetailsInDateAsync(placementGuid, startDate, endDate, token, tranName);
        }
    }
}
