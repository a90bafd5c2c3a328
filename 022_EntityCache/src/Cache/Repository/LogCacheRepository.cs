/*
 * Serves ILogRepository through the shared CacheRepository base with a Guid-keyed TimingCache, and
 * forwards the date-based removal and two list queries to the wrapped repository. Each forwarding
 * method awaits the inner call inside a JaegerMonitor scope and a try block. RemoveAllByDateAsync
 * turns any exception into a ReturnedSaveFuncInfo result, while the two queries log the exception
 * and rethrow it. Dispose clears the inner reference before disposing the base.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class LogCacheRepository : CacheRepository<LogBusiness>, ILogRepository
    {
        /// <summary>
        /// Typed handle on the wrapped repository; it is nulled in Dispose, which is why the
        /// methods check IsDisposed before using it.
        /// </summary>
        private ILogRepository dbRepository;

        public override bool HasStatus { get => true; }
        public override bool HasModified { get => true; }
        public LogCacheRepository(ILogRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            this.dbRepository = dbRepository;
            // Mapper returns the static LogMapper instance, so it can be read here before
            // construction finishes.
            TimingCache = new TimingCache<Guid, LogBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, LogBusiness> TimingCache { get; set; }


        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> RemoveAllByDateAsync(DateTime Date, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // Declared with using so the monitor lives across the await and is disposed when the
            // method ends, whether it returns or throws.
            using var monitor = new JaegerMonitor();
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(this.GetType().Name);

                return await dbRepository.RemoveAllByDateAsync(Date, tryCount, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Failure comes back as a value: the exception is wrapped in a
                // ReturnedSaveFuncInfo with an empty message, so callers must inspect the result
                // rather than catch.
                return new PacketParser.BusinessLayer.ReturnedSaveFuncInfo(ex, "");
            }
        }

        public async Task<IEnumerable<LogBusiness>> GetAllWithOutCacheAsync(bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            using var monitor = new JaegerMonitor();
            try
            {
                // Reads from the wrapped repository with the given status filter, and a null
                // status is passed through unchanged.
                return await dbRepository.GetAllWithOutCacheAsync(status, token, tranName);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public async Task<IEnumerable<LogBusiness>> GetAllAsync(LogPartEnum part, bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            using var monitor = new JaegerMonitor();
            try
            {
                // Filters by both LogPartEnum part and status in the inner repository; this layer
                // adds only monitoring and logging.
                return await dbRepository.GetAllAsync(part, status, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // throw; without an argument keeps the original stack trace after logging.
                throw;
            }
        }
        public override IItemAsyncMapper<LogBusiness, LogBusiness> Mapper => LogMapper.Instance;

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // Nulled before base.Dispose runs, so it is already cleared even if the base
                // throws.
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
