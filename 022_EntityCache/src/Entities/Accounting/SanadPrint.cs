/*
 * SQLite-net row keyed by Guid holding the contact details (name, tel, mobile, address) printed
 * for a document. The document is given by AsGuid and AsType.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class SanadPrint : ISanadPrint
    {
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid AsGuid { get; set; }
        /// <summary>
        /// AsType is a Document enum and is stored as its integer value.
        /// </summary>
        public Document AsType { get; set; }
        public string Name { get; set; }
        public string Tel { get; set; }
        public string Address { get; set; }
        public string Mob { get; set; }
        public DateTime DateM { get; set; }
        public bool Status { get; set; } = true;
    }
}
