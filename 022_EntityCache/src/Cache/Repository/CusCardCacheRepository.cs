/*
 * Wraps an ICusCardRepository in the shared CacheRepository base, which is given the same
 * repository, the caching time and true. The constructor builds a Guid-keyed TimingCache from
 * ContextGuid, the mapper and the caching time. None of the lookup methods here reads that cache.
 * Each one checks IsDisposed and then passes its arguments unchanged to the wrapped repository.
 * Dispose clears the wrapped reference before calling the base Dispose.
 */
using EntityCache.Business;
using EntityCache.Business.Customers;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using PacketParser.BusinessLayer.Models;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers.Customer;
using Serilog;

namespace EntityCache.Cache.Repository
{
    public class CusCardCacheRepository : CacheRepository<CusCardBusiness>
                                             , ICusCardRepository
    {
        #region Fields

        /// <summary>
        /// Same object the base constructor receives; Dispose sets it to null, which is why the
        /// public methods check IsDisposed before using it.
        /// </summary>
        private ICusCardRepository dbRepository;

        #endregion

        #region Properties

        public override bool HasStatus => true;

        public override bool HasModified => true;

        #endregion

        #region Constructors

        /// <summary>
        /// The base constructor runs before this body, so the field is still null while the base
        /// runs. CachingTime goes to both the base and the TimingCache built below.
        /// </summary>
        public CusCardCacheRepository(ICusCardRepository dbRepository, int CachingTime)
                                      : base(dbRepository, CachingTime, true) 
        {            
            this.dbRepository = dbRepository;
            // Mapper reads the static CusCardMapper.Instance, so it already has a value this early
            // in construction.
            TimingCache = new TimingCache<Guid, CusCardBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion

        #region Methods

        protected override TimingCache<Guid, CusCardBusiness> TimingCache { get; set; }

        /// <summary>
        /// Status, including null, and tranName are forwarded unchanged; the wrapped repository
        /// decides how they filter.
        /// </summary>
        public Task<IEnumerable<CusCardBusiness>> GetAllByCusGuidAsync(Guid custGuid, bool? status = null, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
            {
                // GetType().Name puts the runtime class name in the exception message.
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.GetAllByCusGuidAsync(custGuid, status, token, tranName);
        }

        public Task<IEnumerable<CusCardBusiness>> GetAllAsync(string search, CancellationToken token, bool? status = null, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.GetAllAsync(search, token, status, tranName);
        }

        public Task<CusCardBusiness> GetAsync(string cardNumber, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.GetAsync(cardNumber, token, tranName);
        }

        public override PacketParser.Mapping.IItemAsyncMapper<CusCardBusiness, CusCardBusiness> Mapper => CusCardMapper.Instance;

        /// <summary>
        /// A repeated call returns at once. Any failure is logged and rethrown, so callers still
        /// see it.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                
                dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<IEnumerable<CustomerCardModel>> GetAllModelAsync(CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            
            return dbRepository.GetAllModelAsync(token, tranName);
        }

        #endregion
    }
}
