/*
 * Holds one gift line: a product Guid and a decimal Count, so fractional counts are allowed.
 */
using PacketParser.Entities.Interfaces.Accounting.Gift;
using System;

namespace PacketParser.Entities
{
    public class WebGiftDetail : IGiftDetail
    {
        public Guid ProductGuid { get; set; }
        public decimal Count { get; set; }
    }
}
