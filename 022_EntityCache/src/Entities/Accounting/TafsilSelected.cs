/*
 * Stores a Guid-keyed Code and Title with an optional Type for UGuid. PrimaryKeyAttribute is the
 * full name of the PrimaryKey attribute, and Status starts true.
 */
using PacketParser.Entities.Interfaces.Accounting;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting
{
    public class TafsilSelected : ITafsilSelected
    {
        [PrimaryKeyAttribute]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string Code { get; set; }
        public string Title { get; set; }
        public short? Type { get; set; }
        public Guid UGuid { get; set; }
        public string Description { get; set; }
        public bool Status { get; set; } = true;
    }
}
