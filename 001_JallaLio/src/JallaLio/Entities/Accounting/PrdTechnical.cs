/*
 * A coded and named technical entry for one product, with a 16-bit TechnicalType, stored in
 * Acc_PrdTechnical. Code and Name are required.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces;

    [Table("Acc_PrdTechnical")]
    public class PrdTechnical : IPrdTechnical
    {
        [NotMapped]
        private DateTime _modified;

        [Required]
        public string Code { get; set; }

        [Required]
        public string Name { get; set; }

        public Int16 TechnicalType { get; set; }

        public Guid ProductGuid { get; set; }

        public Guid Guid { get; set; }

        /// <summary>
        /// Twenty-year floor: assigning default(DateTime) stores now minus twenty years.
        /// </summary>
        public DateTime Modified { get => _modified; set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }

        /// <summary>
        /// New instances start with Status true; loaded rows take the stored value.
        /// </summary>
        public bool Status { get; set; } = true;

        public Product Product { get; set; }
    }
}
