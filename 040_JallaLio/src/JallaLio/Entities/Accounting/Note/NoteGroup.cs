/*
 * Maps a row of Acc_NoteGroup, keyed by Guid, with a required Name, a non-nullable ParentGuid, and
 * the Notes whose Group refers to it.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.Note;

namespace JallaLio.Entities.Accounting.Note
{
    [Table("Acc_NoteGroup")]
    public class NoteGroup : INoteGroup
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid ParentGuid { get; set; }
        [Required]
        public string Name { get; set; }
        public bool Status { get; set; }
        public ICollection<Note> Notes { get; set; }
        public string MetaData { get; set; }
    }
}
