/*
 * Maps Acc_TafsilSelected header rows, each with a Code of at most 50 characters, a Title, an
 * optional Type and a set of TafsilSelectedDetails lines that point back through their
 * TafsilSelected reference.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_TafsilSelected")]
    public class TafsilSelected : ITafsilSelected
    {
        [Key]
        public Guid Guid { get; set; }

        [Required]
        [StringLength(50)]
        public string Code { get; set; }

        [Required]
        public string Title { get; set; }

        public short? Type { get; set; }

        public Guid UGuid { get; set; }

        [Required]
        public string Description { get; set; }

        public DateTime Modified { get; set; }

        /// <summary>
        /// Status has no setter or initializer and the class sets it nowhere, so it always reads
        /// false and is not stored.
        /// </summary>
        [NotMapped]
        public bool Status { get; }

        public Cashier CashierItem { get; set; }

        public ICollection<TafsilSelectedDetails> TafsilSelectedDetails { get; set; }

        public string MetaData { get; set; }
    }
}
