/*
 * Persistence entity for one note in Acc_Note, holding a required title and text, dates, a
 * priority and a status, and an optional cashier, tafsil and linked entity. Each note belongs to a
 * NoteGroup through GroupGuid. It carries the shared delivery-tracking fields for
 * IDeliverableEntity.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Note;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Note
{
    [Table("Acc_Note")]
    public class Note : INote, IDeliverableEntity, IHasJustGuid
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        [Required]
        public string Title { get; set; }
        [Required]
        public string Text { get; set; }
        public DateTime DateM { get; set; }
        public DateTime? DateSarResidM { get; set; }
        public NotePirority Pirority { get; set; }
        /// <summary>
        /// The public Status is a NoteStatus value. The IHasStatus view of Status is separate and
        /// declared at the end of the class.
        /// </summary>
        public NoteStatus Status { get; set; }
        public Guid? CashierGuid { get; set; }
        public Guid GroupGuid { get; set; }
        public Guid? EntityGuid { get; set; }
        /// <summary>
        /// A nullable pair that can tie the note to another record by kind and identifier. Both
        /// stay null for a free-standing note.
        /// </summary>
        public Document? EntityType { get; set; }
        /// <summary>
        /// Stored as separate strings. Nothing here keeps them in step with Pirority and Status.
        /// </summary>
        public string PirorityName { get; set; }
        public string StatusName { get; set; }
        public NoteDisplayState DisplayState { get; set; }
        public string MetaData { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// Nullable type, but [Required] makes validation reject null.
        /// </summary>
        [Required]
        public DateTime? DateUtc { get; set; }
        public Guid? TafsilGuid { get; set; }


        public Cashier Cashier { get; set; }
        public NoteGroup Group { get; set; }
        public Tafsil Tafsil { get; set; }
        /// <summary>
        /// Getter-only with no initialiser, so callers that go through IHasStatus always read
        /// false.
        /// </summary>
        bool IHasStatus.Status { get; }
    }
}
