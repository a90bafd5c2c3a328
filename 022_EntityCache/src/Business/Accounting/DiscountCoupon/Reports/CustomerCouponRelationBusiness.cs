/*
 * Holds one link between a customer and a discount coupon detail, identified by their Guids and
 * tagged with an EnDiscountCoupon type; unlike the product link it carries no quantity.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;
using PacketParser.Entities.Interfaces;
using System;


namespace EntityCache.Business.Accounting.DiscountCoupon.Reports
{
    public class CustomerCouponRelationBusiness : Serializable<CustomerCouponRelationBusiness>, ICustomerCouponRelation, IHasContext
    {
        public System.Guid CustomerGuid { get ; set;  }
        public System.Guid DiscountCouponDetailGuid { get ; set;  }
        public EnDiscountCoupon Type { get ; set;  }

        public string ContextGuid { get; set; }
        /// <summary>
        /// This is the only constructor, so every instance starts with the given context string,
        /// empty Guids and the default Type.
        /// </summary>
        public CustomerCouponRelationBusiness(string contextGuid) =>
            ContextGuid = contextGuid;
    }
}
