/*
 * Wraps an ICallingLineRepository in the shared CacheRepository base so calling-line records keyed
 * by Guid sit behind a TimingCache. The two extra lookups, by computer, device and line and by
 * number, are forwarded straight to the wrapped repository. The constructor hands the repository
 * and CachingTime to the base first, then builds the TimingCache from ContextGuid, the mapper and
 * the same time. Dispose drops the repository reference before the base disposes, so these lookups
 * cannot be used afterward.
 */
using EntityCache.Business.Crm;
using EntityCache.Core.Repository.Accounting.Crm;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Crm
{
    /// <summary>
    /// CallingLine Cache Repository
    /// </summary>
    public class CallingLineCacheRepository : CacheRepository<CallingLineBusiness>, ICallingLineRepository
    {
        #region Mapping
        public override IItemAsyncMapper<CallingLineBusiness, CallingLineBusiness> Mapper
        {
            get
            {
                // A single shared mapper instance, so the constructor can read it before any other
                // instance state is set up.
                return Mapping.BusinessMappers.Crm.Calling.CallingLineMapper.Instance;
            }
        }
        #endregion
        #region CacheImplementations
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #endregion
        #region TimingCache
        protected override TimingCache<Guid, CallingLineBusiness> TimingCache { get; set; }
        #endregion
        private ICallingLineRepository dbRepository;
        public CallingLineCacheRepository(ICallingLineRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime)
        {
            this.dbRepository = dbRepository;
            #region TimingCache
            // Assigned only after the base constructor has returned, so the property is still null
            // while the base constructor runs.
            TimingCache = new TimingCache<Guid, CallingLineBusiness>(ContextGuid, Mapper, CachingTime);
            #endregion
        }

        public Task<CallingLineBusiness> GetAsync(string ComputerName, short DeviceNumber, short LineNumber, CancellationToken token, string tranName)
        {
            // Nothing is read from or written to TimingCache here; every call reaches the wrapped
            // repository.
            return dbRepository.GetAsync(ComputerName, DeviceNumber, LineNumber, token, tranName);            
        }

        public Task<CallingLineBusiness> GetAsync(string number, CancellationToken token, string tranName)
        {
            return dbRepository.GetAsync(number, token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // After this the forwarding methods throw NullReferenceException; an exception
                // from the base is logged and then rethrown.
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
