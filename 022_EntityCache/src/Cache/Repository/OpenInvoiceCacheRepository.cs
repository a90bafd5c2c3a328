/*
 * Caches open invoices by Guid in a TimingCache on top of CacheRepository. Invoice-specific
 * lookups such as the next number, the Id2 conversion and the lookup by order go directly to the
 * database repository. SetDeliveryAsync is the only member here that touches the cache itself: it
 * writes through to the database and then evicts the affected entry. Dispose drops the database
 * reference before handing off to the base dispose.
 */
using EntityCache.Business.OrderDepot.OpenInvoices;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Order.OpenInvoices;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class OpenInvoiceCacheRepository : CacheRepository<OpenInvoiceBusiness>, IOpenInvoiceRepository
    {
        private IOpenInvoiceRepository _dbRepository;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public override IItemAsyncMapper<OpenInvoiceBusiness, OpenInvoiceBusiness> Mapper => EntityCache.Mapping.BusinessMappers.OrderDepot.OpenInvoiceMapper.Instance;
        protected override PacketParser.Caching.TimingCache<Guid, OpenInvoiceBusiness> TimingCache { get; set; }
        
        public OpenInvoiceCacheRepository(IOpenInvoiceRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;
            TimingCache = new PacketParser.Caching.TimingCache<Guid, OpenInvoiceBusiness>(ContextGuid, Mapper, CachingTime);
        }
        #region Dispose
        /// <summary>
        /// Exceptions raised during disposal, including from base.Dispose, are logged through
        /// WebErrorLog and not rethrown to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
        /// <summary>
        /// These three lookups read from the database on each call, and their results are not
        /// placed in TimingCache.
        /// </summary>
        public Task<int> GetNextNumberAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetNextNumberAsync(token, tranName);
        }
        public Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName)
        {
            return _dbRepository.Id2ToGuidAsync(id2, token, tranName);
        }

        public Task<OpenInvoiceBusiness> GetByOrderGuidAsync(Guid orderGuid, CancellationToken token, string tranName)
        {
            return _dbRepository.GetByOrderGuidAsync(orderGuid, token, tranName);
        }

        /// <summary>
        /// Records the server's delivery answer in the database, then drops the cached copy so the
        /// next read takes the updated row.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName)
        {
            var ret = await _dbRepository.SetDeliveryAsync(del, token, tryCount, tranName);
            // Eviction happens only after the database call returns, so a save that throws leaves
            // the cached copy in place. A null delivery is still passed to the database repository
            // but skips eviction, since there is no Guid to remove.
            if (del != null)
                TimingCache?.TryRemove(del.Guid, out _);
            return ret;
        }
    }

}
