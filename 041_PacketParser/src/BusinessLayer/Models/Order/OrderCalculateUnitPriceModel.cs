/*
 * Holds one product's unit price, quantity, discount and total. TotalPrice is stored as given and
 * is not computed from the other fields here.
 */
using System;

namespace PacketParser.BusinessLayer.Models.Order
{
    public class OrderCalculateUnitPriceModel
    {
        public Guid ProductGuid { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Quantity { get; set; }
        public decimal Discount { get; set; }
        public decimal TotalPrice { get; set; }
    }
}
