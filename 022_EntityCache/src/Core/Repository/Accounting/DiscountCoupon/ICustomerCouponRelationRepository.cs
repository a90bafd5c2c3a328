/*
 * Declares the repository for customer-coupon links. Besides the generic no-Guid operations, it
 * lists and bulk-removes links by a master Guid filtered by EnDiscountCoupon type, and it must be
 * disposed.
 */
using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.DiscountCoupon
{
    public interface ICustomerCouponRelationRepository : INoGuidRepository<CustomerCouponRelationBusiness>, IDisposable
    {
        Task<IEnumerable<CustomerCouponRelationBusiness>> GetAllAsync(Guid masterGuid, EnDiscountCoupon type, CancellationToken token, string tranName = "");
        /// <summary>
        /// Takes the same Guid and type as GetAllAsync, so a removal matches the set that the
        /// listing returns.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid masterGuid, EnDiscountCoupon type, CancellationToken token, string tranName = "");
    }
}
