/*
 * Shows a product's EnProductType beside its product group's EnProductType, with the Guid and name
 * of each, so a list can present both together. Both ForDisplay properties translate their type on
 * every read, through GetDisplay and then GetTranslate.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Product
{
    public class ProductGroupConflictModel
    {
        public Guid ProductGuid { get; set; }
        public long ProductCode { get; set; }
        public string ProductName { get; set; }
        public EnProductType ProductType { get; set; }
        public string ProductTypeForDisplay { get { return Utilities.GetTranslate(Utilities.GetDisplay(ProductType)); } }
        public Guid ProductGroupGuid { get; set; }
        public string ProductGroupName { get; set; }
        public EnProductType ProductGroupType { get; set; }
        public string ProductGroupTypeForDisplay { get { return Utilities.GetTranslate(Utilities.GetDisplay(ProductGroupType)); } }
    }
}
