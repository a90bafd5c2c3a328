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
    /// A named group of Divar and Sheypoor categories (Adv_CategoryGroup); each list is kept as
    /// JSON text.
    /// </summary>
    [Table("Adv_CategoryGroup")]
    public class CategoryGroup : IAdvCategoryGroup
    {
        [Key]
        [Required]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string Name { get; set; }
        public string DivarCategoryList { get; set; }
        public string SheypoorCategoryList { get; set; }
        [NotMapped]
        public bool Status { get; set; } = true;
    }
}
