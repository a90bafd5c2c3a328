/*
 * Relation row whose primary key is built from the pair of Guids it links.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class MoeinTafsilGroupRelations : IMoeinTafsilGroupRelations
    {
        [SQLite.PrimaryKey]
        public string Pk
        {
            // Rebuilt on every read: each Guid turns into 36 characters, so the key is 72
            // characters long and the same for the same pair.
            get => $"{MoeinGuid}{TafsilGroupGuid}";
            set => _pk = value;
        }
        public Guid MoeinGuid { get; set; }
        public Guid TafsilGroupGuid { get; set; }
        private string _pk = "";
    }
}
