/*
 * Plain data holder pairing an optional Moein and Tafsil identifier with a price.
 */
using PacketParser.Entities;
using System;

namespace EntityCache.Models.Accounting.Order
{
    public class TafsilMoeinModel
    {
        public Guid? MoeinGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public decimal Price { get; set; }
    }
}
