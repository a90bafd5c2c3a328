/*
 * Links a sanad detail row to an attached item identified by its Document type and Guid.
 */
using System;
using PacketParser.Entities;
namespace EntityCache.Models.Accounting
{
    public class SanadAttchmentModel
    {
        public Document AsType { get; set; }
        public Guid AsGuid { get; set; }
        public Guid SanadDetailGuid { get; set; }
    }
}
