/*
 * Wraps a database-backed advertise-log repository behind the generic timed cache. The constructor
 * passes the same repository and caching time to the CacheRepository base, keeps the repository in
 * its own field, and builds a Guid-keyed TimingCache that uses the AdvertiseLogMapper singleton.
 * None of the advertise-log queries declared here read from or write to that cache. Each one
 * forwards its arguments unchanged to the inner repository and returns that repository's task.
 * Most of them first throw ObjectDisposedException when IsDisposed is true. Dispose drops the
 * inner reference before the base class finishes its own disposal.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers.Advertise;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces.Advertise;
using PacketParser.Models.NoBisunessModels.Advertise;

namespace EntityCache.Cache.Repository.Advertise
{
    /// <summary>
    /// Cached repository for AdvertiseLogBusiness. Besides what it inherits from CacheRepository,
    /// it also satisfies IAdvertiseLogRepository by delegating each interface query to the
    /// repository it was built with.
    /// </summary>
    public class AdvertiseLogCacheRepository : CacheRepository<AdvertiseLogBusiness>, IAdvertiseLogRepository, IDisposable
    {
        /// <summary>
        /// The inner repository that every query below delegates to. It is set once in the
        /// constructor and cleared to null by Dispose.
        /// </summary>
        private IAdvertiseLogRepository dbRepository;

        /// <summary>
        /// Both flags are fixed to true for advertise logs. How they are used is decided by the
        /// base class.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// The same repository instance goes to the base constructor and into dbRepository, so the
        /// inherited operations and these forwarding queries work against one store.
        /// </summary>
        public AdvertiseLogCacheRepository(IAdvertiseLogRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            this.dbRepository = dbRepository;
            // This runs only after the base constructor has returned. Mapper yields a static
            // singleton, so reading the overridden property here does not depend on any field of
            // this instance.
            TimingCache = new TimingCache<Guid, AdvertiseLogBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// The slot the inherited cache logic works through. It is assigned once, in the
        /// constructor.
        /// </summary>
        protected override TimingCache<Guid, AdvertiseLogBusiness> TimingCache { get; set; }

        /// <summary>
        /// Returns the same AdvertiseLogMapper instance on every read. That instance is also the
        /// one handed to the TimingCache.
        /// </summary>
        public override IItemAsyncMapper<AdvertiseLogBusiness, AdvertiseLogBusiness> Mapper
        {
            get
            {
                return AdvertiseLogMapper.Instance;
            }
        }


        /// <summary>
        /// The TimingCache is not consulted. The inner repository's task is returned as is, so its
        /// result and any exception come straight from the database layer.
        /// </summary>
        public Task<AdvertiseLogBusiness> GetLastAdvAsync(string advName, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetLastAdvAsync(advName, tranName);
        }

        /// <summary>
        /// The where expression and the orderby delegate pass through untouched. They are applied
        /// by the inner repository to IAdvertiseLog data, not to cached AdvertiseLogBusiness items.
        /// </summary>
        public Task<List<AdvertiseLogBusiness>> GetAllSpecialAsync(Expression<Func<IAdvertiseLog, bool>> where, Func<IQueryable<IAdvertiseLog>, IOrderedQueryable<IAdvertiseLog>> orderby, string includes, int takeCount, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetAllSpecialAsync(where, orderby, includes, takeCount, tranName);
        }

        /// <summary>
        /// Returns the inner repository's count for this IP and advertise type. Nothing is cached
        /// or combined here.
        /// </summary>
        public Task<int> GetAllAdvInDayFromIP(string ip, AdvertiseType type, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetAllAdvInDayFromIP(ip, type, tranName);
        }

        /// <summary>
        /// This overload filters by search text, state and type. The CancellationToken is handed
        /// on, so cancellation is handled by the inner repository.
        /// </summary>
        public Task<IEnumerable<AdvertiseLogBusiness>> GetAllAsync(string search, short state, AdvertiseType type, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetAllAsync(search, state, type, token, tranName);
        }

        /// <summary>
        /// The date pair and type go through unchanged, and the list of counts is whatever the
        /// inner repository builds.
        /// </summary>
        public Task<List<int>> GetAdvCountInSpecialMounthAsync(DateTime firstDate, DateTime secondDate, AdvertiseType type, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetAdvCountInSpecialMounthAsync(firstDate, secondDate, type, tranName);
        }

        public Task<List<int>> GetPublishedAdvCountInSpecialMounthAsync(DateTime firstDate, DateTime secondDate, AdvertiseType type, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetPublishedAdvCountInSpecialMounthAsync(firstDate, secondDate, type, tranName);
        }

        /// <summary>
        /// Forwards the URL lookup straight to the inner repository.
        /// </summary>
        public Task<AdvertiseLogBusiness> GetAsync(string url, string tranName)
        {
            return this.dbRepository.GetAsync(url, tranName);
        }

        /// <summary>
        /// tryCount is only forwarded. This class performs no retry of its own.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveRangeByDateAsync(short tryCount, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.RemoveRangeByDateAsync(tryCount, tranName);
        }

        /// <summary>
        /// This overload returns view models rather than business objects. It takes a number, a
        /// date range, a status code and a type.
        /// </summary>
        public Task<IEnumerable<AdvertiseLogViewModel>> GetAllAsync(long number, DateTime d1, DateTime d2, AdvStatusCode statusCode, AdvertiseType type, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetAllAsync(number, d1, d2, statusCode, type, tranName);
        }

        public Task<IEnumerable<AdvertiseLogBusiness>> GetAllNotFullAsync(DateTime date1, DateTime date2, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetAllNotFullAsync(date1, date2, tranName);
        }

        public Task<IEnumerable<AdvertiseLogBusiness>> GetAllEditNeedAsync(DateTime date1, DateTime date2, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetAllEditNeedAsync(date1, date2, tranName);
        }

        public Task<IEnumerable<AdvertiseLogBusiness>> GetAdvCountInMountAsync(DateTime date1, DateTime date2, long number, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetAdvCountInMountAsync(date1, date2, number, tranName);
        }

        public Task<IEnumerable<AdvertiseLogBusiness>> GetPublishAdvCountInMountAsync(DateTime date1, DateTime date2, long number, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetPublishAdvCountInMountAsync(date1, date2, number, tranName);
        }

        public Task<IEnumerable<AdvCountReport>> GetAllAdvCountReportAsync(string monthStart, string monthEnd, string dateSh, string ip, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetAllAdvCountReportAsync(monthStart, monthEnd, dateSh, ip, tranName);
        }

        public Task<AdvertiseLogBusiness> GetLastSendAsync(long number, AdvertiseType type, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetLastSendAsync(number, type, tranName);
        }

        public Task<IEnumerable<AdvertiseLogBusiness>> GetAllByNextUseAsync(DateTime date1, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return this.dbRepository.GetAllByNextUseAsync(date1, tranName);
        }

        /// <summary>
        /// Calls after the first return immediately once IsDisposed reports true.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // The reference is cleared before base.Dispose, so it is released even if the base
                // disposal throws.
                this.dbRepository = null;
                base.Dispose();
            }
            catch (Exception exc)
            {
                // The failure is written to the Serilog log, and the bare throw rethrows it with
                // its original stack trace.
                Log.Error(exc, "");
                Log.Error(exc, "");
                throw;
            }
        }
    }
}
