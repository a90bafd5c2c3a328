/*
 * Stores the middle level between one HesabTypes record, reached through HesabTypes with TypeGuid
 * beside it, and its Kol children in Kols. Modified is clamped on write to no earlier than twenty
 * years before now.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_HesabGroup")]
    public class HesabGroup:IHesabGroup
    {
        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified
        {
            get { return _modified; }
            set
            {
                DateTime dt;
                dt = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = dt;
            }
        }

        [Required]
        public string Name { get; set; }
        /// <summary>
        /// Code is a non-nullable int, so it always holds a value, and an unset Code is saved as 0.
        /// </summary>
        [Required]
        public int Code { get; set; }
        public Guid TypeGuid { get; set; }

        public bool Status { get; set; }
        public string MetaData { get; set; }
        public HesabTypes HesabTypes { get; set; }
        public ICollection<Kol> Kols { get; set; }
    }
}
