/*
 * Wraps an EnCouponGardesh given to the constructor. PriodStr is its display text run through
 * Utilities.GetTranslate, recomputed on every read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.CouponDiscount
{
    public class CouponDiscountDetailAffectiveGardesh
    {
        public EnCouponGardesh Priod { get; set; }

        public string PriodStr => Utilities.GetTranslate(Utilities.GetDisplay(Priod));

        public CouponDiscountDetailAffectiveGardesh(EnCouponGardesh model)
        {
            Priod = model;
        }
    }
}
