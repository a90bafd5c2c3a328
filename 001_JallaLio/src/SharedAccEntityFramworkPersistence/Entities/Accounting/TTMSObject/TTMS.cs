using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.TTMS;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject
{
    /// <summary>
    /// One TTMS file of a season (Priod) of a year, mapped to Acc_TTMS; its lines are the
    /// TTMSDetail rows whose MasterGuid is this Guid.
    /// </summary>
    [Table("Acc_TTMS")]
    public class TTMS : ITTMS
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string FilePath { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime DateM { get; set; }
        public EnSeason Priod { get; set; }
        public Int16 Year { get; set; }
        public short State { get; set; }

        public virtual ICollection<TTMSDetail> DetailList { get; set; }
    }
}
