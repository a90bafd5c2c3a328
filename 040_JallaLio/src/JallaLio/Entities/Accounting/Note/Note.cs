/*
 * Maps a row of Acc_Note, keyed by Guid. The row holds a required Title and Text, dates, a
 * NotePirority and a NoteStatus. It belongs to a NoteGroup through the non-nullable GroupGuid and
 * may point to a Cashier and to an entity through EntityGuid and EntityType.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Note;

namespace JallaLio.Entities.Accounting.Note
{
    [Table("Acc_Note")]
    public class Note : INote
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// An explicit implementation is needed because the public Status below has enum type and
        /// cannot also serve as the interface's bool. Through IHasStatus a note reports true for
        /// every NoteStatus except Done.
        /// </summary>
        bool IHasStatus.Status => Status != NoteStatus.Done;
        [Required]
        public string Title { get; set; }
        [Required]
        public string Text { get; set; }
        public DateTime DateM { get; set; }
        public DateTime DateSarResidM { get; set; }
        public NotePirority Pirority { get; set; }
        public NoteStatus Status { get; set; }
        public Guid? CashierGuid { get; set; }
        public Guid GroupGuid { get; set; }
        /// <summary>
        /// EntityGuid and EntityType are both nullable and are set independently, and nothing in
        /// this class keeps them null together.
        /// </summary>
        public Guid? EntityGuid { get; set; }
        public HesabType? EntityType { get; set; }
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
        public Cashier Cashier { get; set; }
        public JallaLio.Entities.Accounting.Note.NoteGroup Group { get; set; }
    }
}
