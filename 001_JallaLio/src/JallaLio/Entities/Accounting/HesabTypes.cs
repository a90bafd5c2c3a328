/*
 * Stores the top level of the account hierarchy in Acc_HesabType; each type owns its HesabGroup
 * rows through HesabGroups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_HesabType")]
    public class HesabTypes : IHesabType
    {
        [Key]
        public Guid Guid { get; set; }
        [Required]
        public string Name { get; set; }
        public short Code { get; set; }
        
        /// <summary>
        /// Not stored, so every instance, loaded ones included, reads true until it is changed in
        /// memory.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; } = true;

        public ICollection<HesabGroup> HesabGroups { get; set; }
    }
}
