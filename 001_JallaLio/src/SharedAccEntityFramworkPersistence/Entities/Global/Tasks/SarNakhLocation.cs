/*
 * Entity for Global_SarNakhLocation rows. Each row is one contact location (email, website,
 * address, state, city) of a parent SarNakh, linked through SarNakhGuid and told apart by Ordinal.
 */
using PacketParser.Entities.Interfaces.Global.Tasks;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Global.Tasks
{
    [Table("Global_SarNakhLocation")]
    public class SarNakhLocation : ISarNakhLocation
    {

        #region Prop

        public Guid SarNakhGuid { get; set; }

        /// <summary>
        /// The location repository passes this value together with SarNakhGuid as the pair that
        /// identifies a row when it adds or updates it.
        /// </summary>
        public int Ordinal { get; set; }

        [MaxLength(500)]
        public string Email { get; set; }
        [MaxLength(500)]
        public string WebSite { get; set; }
        [MaxLength(500)]
        public string Address { get; set; }
        [MaxLength(500)]
        public string State { get; set; }
        [MaxLength(500)]
        public string City { get; set; }
        #endregion
        #region Virtual
        public SarNakh SarNakh { get; set; }
        #endregion
    }
}
