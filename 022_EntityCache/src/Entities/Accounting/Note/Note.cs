/*
 * SQLite row keyed by Guid, seen through INote, IHasJustGuid and IDeliverableEntity. It points to
 * a group by GroupGuid and to another record by EntityGuid, with EntityType giving that record's
 * kind. It keeps its own NoteStatus enum alongside the boolean status that IHasStatus expects.
 */
using SQLite;
using System;
using PacketParser.Entities.Interfaces.Accounting.Note;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities;

namespace EntityCache.Entities.Accounting.Note
{
    public class Note : INote, IHasJustGuid, IDeliverableEntity
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime DateM { get; set; }
        public DateTime DateSarResidM { get; set; }
        public NotePirority Pirority { get; set; }
        /// <summary>
        /// Status is the stored NoteStatus enum. StatusName and PirorityName are separate strings,
        /// and the code does not derive them from the enums.
        /// </summary>
        public NoteStatus Status { get; set; }
        public Guid? CashierGuid { get; set; }
        public Guid GroupGuid { get; set; }
        public Guid EntityGuid { get; set; }
        public EntityPart EntityType { get; set; }
        public string PirorityName { get; set; }
        public string StatusName { get; set; }
        /// <summary>
        /// This IHasStatus.Status is computed rather than stored: it is true only when Status
        /// equals NoteStatus.Closed, so a note in any other state reads false through that
        /// interface.
        /// </summary>
        [Ignore]
        bool IHasStatus.Status => Status == NoteStatus.Closed;
        public NoteDisplayState DisplayState { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
    }
}
