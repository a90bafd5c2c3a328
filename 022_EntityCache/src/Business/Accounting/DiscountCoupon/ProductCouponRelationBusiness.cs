/*
 * Holds one link between a product and a discount coupon detail, identified by their two Guids,
 * with a quantity and an EnDiscountCoupon type that tags the link.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;
using PacketParser.Entities.Interfaces;
using System;


namespace EntityCache.Business.Accounting.DiscountCoupon
{
    public class ProductCouponRelationBusiness : Serializable<ProductCouponRelationBusiness>, IProductCouponRelation, IHasContext
    {
        public System.Guid ProductGuid { get ; set;  }
        public System.Guid DiscountCouponDetailGuid { get ; set;  }        
        public decimal Quantity { get ; set;  }        
        public EnDiscountCoupon Type { get ; set;  }

        public string ContextGuid { get; set; }
        /// <summary>
        /// This is the only constructor, so every instance starts with the given context string,
        /// empty Guids, zero Quantity and the default Type.
        /// </summary>
        public ProductCouponRelationBusiness(string contextGuid) =>
            ContextGuid = contextGuid;
    }
}
