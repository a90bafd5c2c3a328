/*
 * Declares the repository for coupon calculation rows of order details. It adds one query to
 * IRepository that returns a save result carrying an Int32 value.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;
using EntityCache.Business.OrderDepot;

namespace EntityCache.Core.Repository.Accounting.Order
{
    public interface IOrderDetailCouponCalculationRepository : IRepository<OrderDetailCouponCalculationBusiness>
    {
        /// <summary>
        /// The Int32 travels inside ReturnedSaveFuncInfoWithValue, so callers read it from the
        /// result wrapper rather than as a bare int.
        /// </summary>
        Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<Int32>> GetNextRefrencedAsync(CancellationToken token, string tranName);
    }
}
