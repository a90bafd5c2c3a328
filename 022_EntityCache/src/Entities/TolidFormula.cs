/*
 * An internal SQLite row keyed by Guid that stores DateM, a title, a description and Modified. It
 * has no Status member.
 */
using PacketParser.Entities.Interfaces.Accounting.Tolid;
using SQLite;
using System;

namespace EntityCache.Entities
{
    internal class TolidFormula : ITolidFormula, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime Modified { get; set; }
    }
}
