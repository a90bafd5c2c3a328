/*
 * Declares the repository for product-coupon links. Besides the generic no-Guid operations, it
 * lists and bulk-removes links by a master Guid filtered by EnDiscountCoupon type, and it must be
 * disposed.
 */
using EntityCache.Business.Accounting.DiscountCoupon;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.DiscountCoupon
{
    public interface IProductCouponRelationRepository : INoGuidRepository<ProductCouponRelationBusiness>, IDisposable
    {
        Task<IEnumerable<ProductCouponRelationBusiness>> GetAllAsync(Guid masterGuid, EnDiscountCoupon type, CancellationToken token, string tranName = "");
        /// <summary>
        /// Takes the same Guid and type as GetAllAsync, so a removal matches the listed set.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid masterGuid, EnDiscountCoupon type, CancellationToken token, string tranName = "");
    }
}
