/*
 * SQLite row keyed by Guid for INoteGroup and IHasJustGuid. ParentGuid is a non-nullable Guid, and
 * Status has no default, so it starts false.
 */
using PacketParser.Entities.Interfaces.Accounting.Note;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting.Note
{
    public class NoteGroup : INoteGroup, IHasJustGuid
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid ParentGuid { get; set; }
        public string Name { get; set; }
        public bool Status { get; set; }
    }
}
