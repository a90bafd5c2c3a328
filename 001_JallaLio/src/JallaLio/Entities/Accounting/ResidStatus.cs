/*
 * A named status entry in Acc_ResidStatus, with a required Name of up to 150 characters, an
 * optional Description and a Status flag.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces.Accounting;

    [Table("Acc_ResidStatus")]
    public class ResidStatus : IResidStatus
    {
        [Key]
        public Guid Guid { get; set; }

        /// <summary>
        /// Modified is stored as given, without the twenty-year floor that other entities apply.
        /// </summary>
        public DateTime Modified { get; set; }

        [MaxLength(150)]
        [Required]
        public string Name { get; set; }

        public bool Status { get; set; }
        public string Description { get; set; }
    }
}
