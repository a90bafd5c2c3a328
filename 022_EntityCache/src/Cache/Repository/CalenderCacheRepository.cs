/*
 * Wraps a calendar database repository in the shared timed cache, so CalendarBusiness items go
 * through CacheRepository while the date-based queries of ICalendarRepository skip the cache and
 * go straight to the database. The constructor builds the TimingCache from ContextGuid, Mapper and
 * the caching time. It also keeps the same repository, cast to ICalendarRepository, for those
 * pass-through calls.
 */
using EntityCache.Attendance.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class CalenderCacheRepository : CacheRepository<CalendarBusiness>, ICalendarRepository
    {
        private ICalendarRepository _dbRepository;
        protected override PacketParser.Caching.TimingCache<Guid, CalendarBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<CalendarBusiness, CalendarBusiness> Mapper => EntityCache.Mapping.Attandance.CalendarMapper.Instance;

        public override bool HasStatus => false;
        public override bool HasModified => false;

        /// <summary>
        /// The cast throws InvalidCastException at construction when dbRepository does not also
        /// implement ICalendarRepository, so a wrong repository fails here and not on the first
        /// date query.
        /// </summary>
        public CalenderCacheRepository(IRepository<CalendarBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            TimingCache = new PacketParser.Caching.TimingCache<Guid, CalendarBusiness>(ContextGuid, Mapper, CachingTime);
            _dbRepository = (ICalendarRepository)dbRepository;
        }
        /// <summary>
        /// Date-based queries are not cached: each result comes straight from the database
        /// repository, and nothing is added to TimingCache.
        /// </summary>
        public Task<IEnumerable<CalendarBusiness>> GetAllAsync(DateTime? d1, DateTime? d2, bool? status, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(d1, d2, status, token, tranName);
        }
        public Task<EntityCache.Attendance.Business.CalendarBusiness> GetAsync(Guid guid, DateTime dateM, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(guid, dateM, token, tranName);
        }
        public Task<EntityCache.Attendance.Business.CalendarBusiness> GetAsync(DateTime dateM, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(dateM, token, tranName);
        }
    }
}
