/*
 * Puts a time-limited cache in front of a bank cheque repository. The constructor hands the
 * database repository and caching time to the CacheRepository base. It then builds a TimingCache
 * keyed by Guid from ContextGuid, the BankChequeMapper instance and the same caching time. Dispose
 * runs its body at most once, guarded by IsDisposed, and logs any exception instead of rethrowing
 * it.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Cheque.Receptioncheque;
using EntityCache.Cache;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque.Receptioncheque;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Entity = EntityCache.Business.Accounting.Cheque.Receptioncheque.BankChequeBusiness;
using EntityCache.Core.Repository.Accounting.Cheque.Receptioncheque;

namespace Cache.Repository.Accounting.Cheque.Receptioncheque
{
    public class BankChequeCacheRepository : CacheRepository<Entity>, IBankChequeRepository
    {
        private IBankChequeRepository dbRepository;

        public override bool HasStatus { get { return true; } }

        public override bool HasModified { get { return true; } }

        public BankChequeCacheRepository(IBankChequeRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime)
        {
            // Mapper returns the static BankChequeMapper.Instance, so reading it inside the
            // constructor needs no field from this class to be set first.
            TimingCache = new TimingCache<System.Guid, Entity>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<System.Guid, Entity> TimingCache { get; set; }

        public override IItemAsyncMapper<Entity, Entity> Mapper => BankChequeMapper.Instance;

        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // The flag is set before the rest of the teardown, so a second call stops at the
                // guard even if base.Dispose threw and the exception was only logged.
                IsDisposed = true;

                dbRepository = null;

                base.Dispose();
            }
            catch (System.Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
