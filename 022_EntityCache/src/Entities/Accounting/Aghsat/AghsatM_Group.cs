/*
 * SQLite row keyed by Guid holding a Sum and Count pair behind IAghsatM_Group, with Status
 * defaulting to true for each new instance.
 */
using PacketParser.Entities.Interfaces.Accounting.Aghsat;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting.Aghsat
{
    public class AghsatM_Group : IAghsatM_Group
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public decimal Sum { get; set; }
        public int Count { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
