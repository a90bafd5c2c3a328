/*
 * Puts a time-limited cache in front of a SandoghCheque repository, built the same way as the bank
 * cheque cache. The base gets the database repository and caching time, and a Guid-keyed
 * TimingCache is built from ContextGuid, SandooghChequeMapper.Instance and that caching time.
 * Dispose clears the local reference, delegates to the base and logs any exception.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Cheque.Receptioncheque;
using EntityCache.Cache;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque.Receptioncheque;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Entity = EntityCache.Business.Accounting.Cheque.Receptioncheque.SandoghChequeBusiness;
using EntityCache.Core.Repository.Accounting.Cheque.Receptioncheque;

namespace Cache.Repository.Accounting.Cheque.Receptioncheque
{
    public class SandoghChequeCacheRepository : CacheRepository<Entity>, ISandoghChequeRepository
    {
        private ISandoghChequeRepository dbRepository;

        public override bool HasStatus { get { return true; } }

        public override bool HasModified { get { return true; } }

        public SandoghChequeCacheRepository(ISandoghChequeRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime)
        {
            // Reading Mapper here is sound because it returns a static instance and does not
            // depend on constructor state.
            TimingCache = new TimingCache<System.Guid, Entity>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<System.Guid, Entity> TimingCache { get; set; }

        public override IItemAsyncMapper<Entity, Entity> Mapper => SandooghChequeMapper.Instance;

        public override void Dispose()
        {
            try
            {
                // Returns at once when IsDisposed already reads true; otherwise the local
                // reference is dropped before base disposal runs.
                if (IsDisposed)
                {
                    return;
                }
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
