/*
 * Declares the product-to-group relation repository, built on INoGuidRepository. It offers a
 * lookup by product and group and a removal by product.
 */
using EntityCache.Business.Accounting.Selection;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Accounting.Selection
{
    public interface IProductGroupRelationRepository : INoGuidRepository<ProductGroupRelationBusiness>
    {
        /// <summary>
        /// Both Guid parameters are nullable, so a caller may pass either, both or neither.
        /// </summary>
        Task<IEnumerable<ProductGroupRelationBusiness>> GetAllAsync(Guid? productGuid, Guid? groupGuid, CancellationToken token, string tranName);

        /// <summary>
        /// Unlike the lookup, this takes a non-nullable product Guid.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid productGuid, CancellationToken token, string tranName);
    }
}
