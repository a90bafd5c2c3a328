/*
 * Backs PardakhtChequeEntezamiBusiness items with a cache base whose keys are strings rather than
 * Guids. The constructor keeps the database repository and builds a string-keyed TimingCache from
 * the inherited ContextGuid, the mapper and the caching time. Dispose drops the repository
 * reference before disposing the base. GetAsync by Guid goes straight to the database repository.
 */
using EntityCache.Business.Accounting.Khazane.Pardakht;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Khazane.Pardakht;
using EntityCache.Mapping.BusinessMappers.Accounting.Khazane.Pardakht;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Khazane.Pardakht
{
    public class PardakhtChequeEntezamiCacheRepository : CacheRepositoryNoGuiId<PardakhtChequeEntezamiBusiness, string>, IPardakhtChequeEntezamiRepository
    {
        private IPardakhtChequeEntezamiRepository _dbRepository;
        public override IItemAsyncMapper<PardakhtChequeEntezamiBusiness, PardakhtChequeEntezamiBusiness> Mapper => PardakhtChequeEntezamiMapper.Instance;

        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<string, PardakhtChequeEntezamiBusiness> TimingCache { get; set; }
        public PardakhtChequeEntezamiCacheRepository(IPardakhtChequeEntezamiRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<string, PardakhtChequeEntezamiBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// A second call returns early only if the inherited IsDisposed flag is already set; this
        /// override reads the flag but never writes it.
        /// </summary>
        public override void Dispose()
        {

            try
            {
                if (IsDisposed)
                    return;
                // After this, any GetAsync call dereferences null and throws a
                // NullReferenceException.
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                // The error is logged with an empty message template, and the bare throw then
                // rethrows it with its original stack trace.
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Looks up by Guid even though the cache is keyed by string, so this read always goes to
        /// the database repository.
        /// </summary>
        public Task<PardakhtChequeEntezamiBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = null) =>
           _dbRepository.GetAsync(guid, token, tranName);
    }
}
