/*
 * Holds the gift products used when a gift's Type is SelectGiftByCustomer.
 */
using System.Collections.Generic;

namespace EntityCache.Business.Accounting.Gift.TypeClasses
{
    public class SelectGiftByCustomer
    {
        public List<GiftForProduct> ListGift { get; set; }

    }
}
