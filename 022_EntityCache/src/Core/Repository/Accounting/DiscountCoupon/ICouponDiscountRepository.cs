/*
 * Declares the data-access contract for CouponDiscountBusiness on top of the sync and
 * IEditableDelivery contracts. It adds a CouponFilter report list and a lookup by title. It also
 * returns a list of Guids for a given tafsil Guid, order date, decimal order sum and int refId.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters.CouponDiscount;

namespace EntityCache.Core.Repository.Accounting.DiscountCoupon
{
    
    public interface ICouponDiscountRepository:ISyncRepository<CouponDiscountBusiness>,IEditableDelivery
    {
      Task<IEnumerable<CouponDiscountReportBusiness>> GetAllAsync(CouponFilter filters, CancellationToken token,
         string tranName);
      Task<IEnumerable<Guid>> GetAllOrderRelationAsync(Guid tafsilGuid,DateTime orderDate,decimal orderSum,int refId,CancellationToken token, string tranName);
        Task<CouponDiscountReportBusiness> GetAsync(string title, CancellationToken token,string tranName);
    }
}
