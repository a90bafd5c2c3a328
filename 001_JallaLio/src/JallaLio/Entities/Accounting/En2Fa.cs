/*
 * Stores pairs of required strings, LName and FName, each at most 150 characters, in Acc_L2F.
 * Unlike most entities here, Modified is kept exactly as assigned.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_L2F")]
    public class En2Fa: IEn2Fa
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        [Required]
        [MaxLength(150)]
        public string LName { get; set; }

        [MaxLength(150)]
        [Required]
        public string FName { get; set; }
        public bool Status { get; set; }
    }
}
