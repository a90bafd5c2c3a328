/*
 * Serves customer cards through the generic CacheRepository base, which gets the wrapped database
 * repository and a caching time, and whose TimingCache is built here from ContextGuid, the card
 * mapper and that time. The card-specific queries are not cached: each checks IsDisposed and then
 * returns the wrapped repository's task unchanged. Dispose drops the wrapped reference before
 * calling the base Dispose, and logs and rethrows any failure.
 */
using EntityCache.Business.Customers;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using PacketParser.BusinessLayer.Reports.Customers;

namespace EntityCache.Cache.Repository
{

    public class CusCardCacheRepository : CacheRepository<CusCardBusiness>, ICusCardRepository
    {
        #region Properties

        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Kept with its ICusCardRepository type so the card-specific queries below can reach
        /// methods the base class is not given.
        /// </summary>
        ICusCardRepository dbRepository;

        public CusCardCacheRepository(ICusCardRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {

            this.dbRepository = dbRepository;
            // Runs after the base constructor. It can read Mapper here because that override
            // returns the CusCardMapper.Instance singleton and does not depend on this
            // constructor's state.
            TimingCache = new TimingCache<Guid, CusCardBusiness>(ContextGuid, Mapper, CachingTime);
        }
        protected override TimingCache<Guid, CusCardBusiness> TimingCache { get; set; }
        #endregion

        #region Call Data Base    

        public Task<IEnumerable<CusCardBusiness>> GetAllByCusGuidAsync(Guid custGuid, bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return dbRepository.GetAllByCusGuidAsync(custGuid, status, token, tranName);
        }



        public Task<IEnumerable<CusCardBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return dbRepository.GetAllAsync(search, token, status, tranName);
        }



        public Task<CusCardBusiness> GetAsync(string cardNumber, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return dbRepository.GetAsync(cardNumber, token, tranName);
        }


        #endregion

        #region Properties
        public override IItemAsyncMapper<CusCardBusiness, CusCardBusiness> Mapper => CusCardMapper.Instance;
        #endregion

        public override void Dispose()
        {

            try
            {
                if (IsDisposed)
                    return;



                // Cleared before base.Dispose, so the wrapped repository is no longer reachable
                // even if the base call throws.
                dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // The failure is logged with an empty message and then rethrown with its original
                // stack.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns CustomerCardModel rather than CusCardBusiness, so these results never match the
        /// TimingCache's item type and are passed straight through.
        /// </summary>
        public Task<IEnumerable<CustomerCardModel>> GetAllModelAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return dbRepository.GetAllModelAsync(token, tranName);
        }
    }
}
