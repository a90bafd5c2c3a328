/*
 * Carries one product line for a depot receipt: product, depot, quantity, price and description,
 * plus V2Guid and V2Qt, which may be null.
 */
using System;

namespace PacketParser.BusinessLayer.Models.DepotReceipts
{
    public class DepotReceiptSanadModel
    {
        public Guid Guid { get; set; }
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public string Description { get; set; }
        public Guid? V2Guid { get; set; }
        public decimal? V2Qt { get; set; }
    }
}
