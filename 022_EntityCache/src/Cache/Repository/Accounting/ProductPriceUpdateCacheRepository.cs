/*
 * Caches product price updates by Guid in a TimingCache, and a constructor flag passed to the base
 * switches caching on or off. Batch inserts and per-product model queries are handed straight to
 * the database repository, and their results are not cached here.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
    public class ProductPriceUpdateCacheRepository : CacheRepository<ProductPriceUpdateBusiness>,
       IProductPriceUpdateRepository
    {
        #region ---------------------------------------------------------------------- variable,Property & Constructor

        public override IItemAsyncMapper<ProductPriceUpdateBusiness, ProductPriceUpdateBusiness> Mapper =>
            ProductPriceUpdateMapper.Instance;

        public override bool HasStatus => false;

        public override bool HasModified => true;

        private IProductPriceUpdateRepository _dbRepository;

        protected override TimingCache<Guid, ProductPriceUpdateBusiness> TimingCache { get; set; }

        /// <summary>
        /// cachingEnable defaults to true, so callers that omit it get caching; it is forwarded
        /// unchanged to the base constructor.
        /// </summary>
        public ProductPriceUpdateCacheRepository(IProductPriceUpdateRepository dbRepository, int CachingTime
            , bool cachingEnable = true
           ) : base(dbRepository, CachingTime, cachingEnable
               )
        {
            _dbRepository = dbRepository;
            TimingCache =
                new TimingCache<Guid, ProductPriceUpdateBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion

        #region ---------------------------------------------------------------------- Method


        /// <summary>
        /// Takes no items, only a token and a transaction name, so what gets inserted is decided
        /// entirely by the database repository.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> InsertBatchAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.InsertBatchAsync(token, tranName);
        }

        /// <summary>
        /// Returns ProductPriceUpdateModel rather than the business type, so nothing from this
        /// query enters the Guid-keyed TimingCache.
        /// </summary>
        public Task<IEnumerable<ProductPriceUpdateModel>> GetAllModelAsync(Guid productGuid, CancellationToken token,
            string tranName)
        {
            return _dbRepository.GetAllModelAsync(productGuid, token, tranName);
        }

        #endregion
    }
}
