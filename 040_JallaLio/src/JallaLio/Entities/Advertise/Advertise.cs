/*
 * Maps an advertisement to the Adv_Advertise table, keyed by Guid, with a name of at most 200
 * characters, a price and a GroupGuid link. The images, titles, contents and two category lists
 * are each kept in one string column, and this class imposes no format on them.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Advertise
{
    [Table("Adv_Advertise")]
    public class Advertise : IAdvAdvertise
    {
        #region IHasGuid
        [Key]
        public Guid Guid { get; set; }
        #endregion

        #region IntSync
        public DateTime Modified { get; set; }
        /// <summary>
        /// Defaults to true, so a new advertisement is active unless this is cleared.
        /// </summary>
        public bool Status { get; set; } = true;
        #endregion

        [MaxLength(200)]
        public string Name { get; set; }
        public Guid GroupGuid { get; set; }
        public decimal Price { get; set; }
        public bool IsPishNevis { get; set; }
        public string ImageList { get; set; }
        public string TitleList { get; set; }
        public string ContentList { get; set; }
        public string DivatCategoryList { get; set; }
        public string SheypoorCategoryList { get; set; }
    }
}
