/*
 * Describes one product and depot pair, identified by both Guids, with their names, the product
 * Code and a free-text Description.
 */
using System;

namespace PacketParser.BusinessLayer.Models.Product
{
    public class ProductInvalidParentKardexModel
    {
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        public string ProductName { get; set; }
        public string DepotName { get; set; }
        public long Code { get; set; }
        public string Description { get; set; }
    }
}
