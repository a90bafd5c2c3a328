/*
 * SQLite-net row keyed by Guid that holds a name, an int code, TypeGuid and stored Count and Sum
 * values. Status starts false.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class HesabGroup : IHesabGroup
    {
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string Name { get; set; }
        public int Code { get; set; }
        public Guid TypeGuid { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// Count and Sum are persisted as they are set; nothing here derives them from other rows.
        /// </summary>
        public int Count { get; set; }
        public decimal Sum { get; set; }
    }
}
