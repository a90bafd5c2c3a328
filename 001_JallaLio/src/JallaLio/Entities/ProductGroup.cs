/*
 * Maps the Acc_ProductGroup table, holding names, codes, HTML text, a level and an optional parent
 * Guid, plus delivery-tracking fields and links to group relations, selected details and
 * placements. It extends Serializable<IPrdGroup>, so it carries that base's behaviour alongside
 * its entity role. Modified clamps very old dates to a fixed floor instead of storing them as-is.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting.Selection;

namespace JallaLio.Entities
{

    [Table("Acc_ProductGroup")]
    public class ProductGroup : Serializable<IPrdGroup>, IPrdGroup, IDeliverableEntity
    {

        [Key]
        public Guid Guid { get; set; }
        public int Level { get; set; }
        [Required]
        public string Slug { get; set; }
        public long Code { get; set; }
        [Required]
        public string Description { get; set; }
        public long FullCode { get; set; }
        public string HtmlFull { get; set; }
        public string HtmlQuick { get; set; }
        [Required]
        public string Name { get; set; }
        /// <summary>
        /// ShortName is the only string here with a length cap, 200 characters; the other required
        /// strings are uncapped.
        /// </summary>
        [Required]
        [MaxLength(200)]
        public string ShortName { get; set; }
        [Required]
        public string Pic { get; set; }
        public bool Special { get; set; }
        public bool Status { get; set; }
        public string TechInfoData { get; set; }

        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Same floor as OrderAbad: a value older than twenty years becomes
                // DateTime.Now.AddYears(-20), so DateTime.MinValue is stored as now minus twenty
                // years, unlike Pardakht, which uses the current time.
                _modified =  value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
            }
        }

        public EnProductType Type { get; set; }

        /// <summary>
        /// Nullable, so a group can be saved without a parent.
        /// </summary>
        public Guid? ParentGuid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #region Navigator
        /// <summary>
        /// Navigations are not virtual, so they are filled only through Include or explicit
        /// loading.
        /// </summary>
        public ICollection<ProductGroupRelation> ProductGroupRelations { get; set; }
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.Selection.ProductGroup.ProductGroupSelectedDetails> ProductGroupSelectedDetails { get; set; }
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.Bill.Placement> Placements { get; set; }

        #endregion

    }
}
