/*
 * Repository for ProductPriceUpdateBusiness that adds a batch insert and a per-product list of
 * ProductPriceUpdateModel.
 */
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
	public interface IProductPriceUpdateRepository : IRepository<ProductPriceUpdateBusiness>, INoGuidRepository<ProductPriceUpdateBusiness>
	{
        /// <summary>
        /// Takes no records as arguments, only a token and a transaction name.
        /// </summary>
        Task<ReturnedSaveFuncInfo> InsertBatchAsync(CancellationToken token, string tranName);
        Task<IEnumerable<ProductPriceUpdateModel>> GetAllModelAsync(Guid productGuid, CancellationToken token, string tranName);
    }
}
