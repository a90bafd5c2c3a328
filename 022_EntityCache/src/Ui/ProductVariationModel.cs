/*
 * Data holder for one product variation in the UI layer: product id, name, price, discount percent
 * and an attribute key-value string.
 */
using System;

namespace EntityCache.Ui
{
    public class ProductVariationModel
    {
        public Guid ProductGuid { get; set; }
        public string ProductName { get; set; }
        public decimal ProductPrice { get; set; }
        public float ProductDiscountPercent { get; set; }
        public string AttributeKeyValue { get; set; }

    
    }
}
