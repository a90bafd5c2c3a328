/*
 * A coded and titled selection of products in Acc_PrdSelected, whose Prd_SelectedDetails rows are
 * reached through Details. Code, Title and Description are required, Type is an optional 16-bit
 * value, and the user and CashierItem are kept with it.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces.Accounting;

    [Table("Acc_PrdSelected")]
    public class PrdSelected : IPrdSelected
    {
        [Key]
        public Guid Guid { get; set; }

        [Required]
        public string Code { get; set; }

        [Required]
        public string Title { get; set; }

        public Int16? Type { get; set; }

        public Guid UserGuid { get; set; }

        [Required]
        public string Description { get; set; }

        public DateTime Modified { get; set; }

        /// <summary>
        /// Get-only and NotMapped, so Status is never stored and always reads false.
        /// </summary>
        [NotMapped]
        public bool Status { get; }

        public ICollection<Prd_SelectedDetails> Details { get; set; }

        public Cashier CashierItem { get; set; }
        public string MetaData { get; set; }
    }
}
