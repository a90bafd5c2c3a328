/*
 * Carries one account-tree row: Guid, MasterGuid, name, numeric code, a level enum also exposed as
 * a short and as its display text, and an amount.
 */
using System;
using PacketParser;
using PacketParser.Entities;
namespace EntityCache.Models.Accounting
{
    public class AccountTreeModel
    {
        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public string Name { get; set; }
        public long Code { get; set; }
        public ENHesabLevel Level { get; set; }
        public short LevelShort => (short)Level;
        public string LevelName => Level.GetDisplay();
        public decimal Account { get; set; }
    }
}
