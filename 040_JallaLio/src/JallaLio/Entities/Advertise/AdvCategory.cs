/*
 * Maps a category record to the Adv_Category table, keyed by Guid, with a required Name of at most
 * 50 characters, a non-nullable ParentGuid and an AdvertiseType.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Advertise
{
    [Table("Adv_Category")]
    public class AdvCategory : IAdvCategory
    {
        #region IHasGuid
        [Key]
        public Guid Guid { get; set; }
        #endregion

        #region IntSync
        public DateTime Modified { get; set; }
        /// <summary>
        /// Defaults to true, so a new category is active unless this is cleared.
        /// </summary>
        public bool Status { get; set; } = true;
        #endregion

        [MaxLength(50),Required]
        public string Name { get; set; }
        public Guid ParentGuid { get; set; }
        public AdvertiseType Type { get; set; }
    }
}
