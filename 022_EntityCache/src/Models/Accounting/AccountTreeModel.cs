/*
 * Plain data holder for one account-tree entry; its level is stored once as an enum and read back
 * both as a short number and as display text.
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
