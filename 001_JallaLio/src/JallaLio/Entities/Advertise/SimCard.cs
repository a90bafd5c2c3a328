using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;

namespace JallaLio.Entities.Advertise
{
    /// <summary>
    /// A sim card of an Owner (Adv_SimCard) that posts ads on Divar and Sheypoor; NextUse* tell
    /// when it may post again. Columns from SimCardPersistanceRepository's mapper.
    /// </summary>
    [Table("Adv_SimCard")]
    public class SimCard : ISimCard
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public DateTime DivarModified { get; set; }
        public DateTime SheypoorModified { get; set; }
        public DateTime NextUseDivar { get; set; }
        public DateTime NextUseSheypoor { get; set; }
        public bool isSheypoorBlocked { get; set; }
        public bool isSendDivarAdv { get; set; }
        public bool isSendSheypoorAdv { get; set; }
        public long Number { get; set; }
        public Guid OwnerGuid { get; set; }
        public int UseCount { get; set; }
        public bool Status { get; set; }
        public string Operator { get; set; }
        public string UserName { get; set; }
    }
}
