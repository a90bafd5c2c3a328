/*
 * Stores a required Message with a 16-bit Count and a Status flag in Acc_Naghz. Each row is keyed
 * by Guid and stamped with a plain Modified date, which has no floor.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces.Accounting;

    [Table("Acc_Naghz")]
    public class Naghz : INaghz
    {
        [Key]
        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        [Required]
        public string Message { get; set; }

        public Int16 Count { get; set; }

        public bool Status { get; set; }
    }
}
