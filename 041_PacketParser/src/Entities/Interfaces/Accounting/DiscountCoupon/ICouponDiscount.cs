/*
 * Defines a discount coupon: its title, optional DateFrom and DateTo bounds, a SingleUse flag, and
 * counts of total uses and of uses per user.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.DiscountCoupon
{
  public interface ICouponDiscount : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
  {
    string Title { get; set; }
    DateTime? DateFrom { get; set; }
    DateTime? DateTo { get; set; }
    bool SingleUse { get; set; }
    int CountCouponUse { get; set; }
    int CountCouponUseForUser { get; set; }
    Guid CashierGuid { get; set; }
  }
}
