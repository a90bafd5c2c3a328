/*
 * Persistence entity for a named note group in Acc_NoteGroup. Groups form a hierarchy through
 * ParentGuid and expose their notes through the Notes collection.
 */
using PacketParser.Entities.Interfaces.Accounting.Note;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Note
{
    [Table("Acc_NoteGroup")]
    public class NoteGroup : INoteGroup, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// A non-nullable Guid, so every group stores some parent value, even one at the top of the
        /// hierarchy.
        /// </summary>
        public Guid ParentGuid { get; set; }
        [Required]
        public string Name { get; set; }
        public bool Status { get; set; }


        public string MetaData { get; set; }

        #region Navigation

        public ICollection<Note> Notes { get; set; }

        #endregion
    }
}
