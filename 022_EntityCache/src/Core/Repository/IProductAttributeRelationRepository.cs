/*
 * Declares the repository contract for attribute-to-product links. Alongside its INoGuidRepository
 * base, it reads and removes links one product at a time and can be disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;

namespace EntityCache.Core.Repository
{
    /// <summary>
    /// اتصال بین مشخصات به محصوک
    /// </summary>
    public interface IProductAttributeRelationRepository : INoGuidRepository<ProductAttributeRelationBusiness>,
        IDisposable
    {
        /// <summary>
        /// Returns the ProductAttributeRelationBusiness entities for the given product guid.
        /// </summary>
        Task<IEnumerable<ProductAttributeRelationBusiness>> GetAllAsync(Guid productGuid,
            CancellationToken token = default, string tranName = "");

        /// <summary>
        /// Removes by product guid instead of by item, and reports the outcome through
        /// ReturnedSaveFuncInfo.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid productGuid,
            CancellationToken token = default, string tranName = "");
        
        /// <summary>
        /// Uses the same product key as GetAllAsync, but yields ProductAttributeRelationModel
        /// instances instead of business entities.
        /// </summary>
        Task<IEnumerable<ProductAttributeRelationModel>> GetAllModelAsync(Guid productGuid,
            CancellationToken token = default, string tranName = "");
    }
}
