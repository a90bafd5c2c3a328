/*
 * One product row of a PrdSelected list. It names the product by PrdGuid and the parent by
 * MasterGuid and Master, and it holds a required Description.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Accounting;

    [Table("Acc_PrdSelectedDetails")]
    public class Prd_SelectedDetails : IHasMasterGuid , IPrdSelectedDetList
    {
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        /// <summary>
        /// Dates older than twenty years before now are raised to that floor. For example,
        /// default(DateTime) becomes DateTime.Now.AddYears(-20) at the time of the set.
        /// </summary>
        public DateTime Modified { get => _modified; set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }

        /// <summary>
        /// Get-only and NotMapped, so Status always reads false and is never stored.
        /// </summary>
        [NotMapped]
        public bool Status { get; }

        /// <summary>
        /// شناسه کالا
        /// </summary>
        public Guid PrdGuid { get; set; }

        public Guid MasterGuid { get; set; }

        [Required]
        public string Description { get; set; }

        public PrdSelected Master { get; set; }

        public string MetaData { get; set; }
    }
}
