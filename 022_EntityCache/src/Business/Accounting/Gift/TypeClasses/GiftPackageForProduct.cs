/*
 * Holds the gift products used when a gift's Type is GiftPackageForProduct.
 */
using System.Collections.Generic;

namespace EntityCache.Business.Accounting.Gift.TypeClasses
{
    public class GiftPackageForProduct
    {
        public List<GiftForProduct> ListGift { get; set; }

    }
}
