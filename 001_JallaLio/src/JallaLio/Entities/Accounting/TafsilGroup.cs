/*
 * Maps the Acc_TafsilGroup table, the group that Tafsil rows hang from through TafsilRealtion,
 * with a code range, a set of Moein Guids, delivery tracking and a floor on Modified held in a
 * private field.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_TafsilGroup")]
    public class TafsilGroup : ITafsilGroup, IDeliverableEntity
    {
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        public DateTime Modified
        {

            get
            {
                return _modified;
            }

            set
            {

                // The floor is recomputed from DateTime.Now on each set: assigning
                // DateTime.MinValue stores the moment twenty years before now, a later date passes
                // through unchanged, and a value read back and assigned again years later can be
                // raised.
                var mod = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;

                _modified = mod;
            }

        }

        [Required]
        public string Name { get; set; }

        public string Tbl { get; set; }

        [Required]
        public string Description { get; set; }

        public long CodeMin { get; set; }

        public long CodeMax { get; set; }
        public bool Status { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid MoeinSellGuid { get; set; }
        public Guid MoeinBuyGuid { get; set; }
        public Guid MoeinBackSellGuid { get; set; }
        public Guid MoeinBackBuyGuid { get; set; }
        public Guid MoeinReceptionGuid { get; set; }
        public Guid MoeinPardakhtGuid { get; set; }
        public Guid MoeinAmaniMaNazdDigaranGuid { get; set; }
        public Guid MoeinAmaniDigaranNazdMaGuid { get; set; }
        public EnTafsilGroupType Type { get; set; }

        /// <summary>
        /// BazaryabDefaultGuid is not mapped, so only the BazaryabDefaultGuidData string reaches
        /// the table; nothing in this class converts between the two.
        /// </summary>
        [NotMapped]
        public PacketParser.Entities.SerializeData.DefualtBazaryabGuidInTafsilGroup BazaryabDefaultGuid { get; set; }

        public string BazaryabDefaultGuidData { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public string MetaData { get; set; }
        public ICollection<MoeinTafsilGroupRelations> MoeinTafsilLevelRelations { get; set; }
        public ICollection<Tafsil> TafsilRealtion { get; set; }
        public ICollection<CustomerGroup> CustomerGroupRealtion { get; set; }
    }
}
