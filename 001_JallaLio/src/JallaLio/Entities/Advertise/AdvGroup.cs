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
    /// A group of ads in a tree (Adv_Group); ParentGuid is Guid.Empty at the root.
    /// </summary>
    [Table("Adv_Group")]
    public class AdvGroup : IAdvGroup
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string GroupName { get; set; }
        public bool Status { get; set; }
        public Guid ParentGuid { get; set; }
    }
}
