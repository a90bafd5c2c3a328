/*
 * Backs ReceptionChequeEntezamiBusiness items with a cache base that keys entries by string. The
 * constructor stores the database repository and then builds the string-keyed TimingCache from
 * ContextGuid, the mapper and CachingTime. Dispose clears the stored repository before the base
 * disposes. The Guid lookup skips the cache and asks the database repository directly.
 */
using EntityCache.Business.Accounting.Khazane.Reception;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Khazane.Reception;
using EntityCache.Mapping.BusinessMappers.Accounting.Khazane.Reception;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Khazane.Reception
{
    public class ReceptionChequeEntezamiCacheRepository : CacheRepositoryNoGuiId<ReceptionChequeEntezamiBusiness, string>, IReceptionChequeEntezamiRepository
    {
        private IReceptionChequeEntezamiRepository _dbRepository;
        public override IItemAsyncMapper<ReceptionChequeEntezamiBusiness, ReceptionChequeEntezamiBusiness> Mapper => ReceptionChequeEntezamiMapper.Instance;

        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<string, ReceptionChequeEntezamiBusiness> TimingCache { get; set; }
        public ReceptionChequeEntezamiCacheRepository(IReceptionChequeEntezamiRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<string, ReceptionChequeEntezamiBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// If the inherited IsDisposed flag is already set, the method returns before anything is
        /// cleared; nothing in this override sets that flag.
        /// </summary>
        public override void Dispose()
        {

            try
            {
                if (IsDisposed)
                    return;
                // Once cleared, a later GetAsync call throws a NullReferenceException because the
                // forwarder dereferences this field.
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                // The exception is logged with an empty template and then rethrown unchanged, so
                // the caller still sees the failure.
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Uses a Guid key while the TimingCache uses string keys, so the result always comes from
        /// the database repository.
        /// </summary>
        public Task<ReceptionChequeEntezamiBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = null) =>
           _dbRepository.GetAsync(guid, token, tranName);
    }
}
