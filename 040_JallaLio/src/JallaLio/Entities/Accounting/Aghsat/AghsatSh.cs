/*
 * Entity for the Acc_AghsatShakhsi table that implements IAghsatShakhsi. Its scalar properties
 * hold the amount, dates, user, delivery details and sync details. Each Guid foreign key sits
 * beside a navigation property for the linked Tafsil, Moein, Pardakht or Cashier row.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Accounting.Aghsat
{
    [Table("Acc_AghsatShakhsi")]
    public class AghsatSh : IAghsatShakhsi
    {
        /// <summary>
        /// Guid is the primary key, so every row needs a distinct value.
        /// </summary>
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public int ID2 { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        /// <summary>
        /// The Required attribute makes Entity Framework treat the column as non-nullable, and
        /// validation rejects a null Description.
        /// </summary>
        [Required]
        public string Description { get; set; }
        public DateTime DateSarResid { get; set; }
        public DateTime DateM { get; set; }
        public Guid UserGuid { get; set; }
        /// <summary>
        /// Nullable, so a row may have no linked Pardakht, and Pardakhts can then be null.
        /// </summary>
        public Guid? PardakhtGuid { get; set; }
        public decimal Price { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }
        public ENSource Source { get; set; }
        public string MetaData { get; set; }
        /// <summary>
        /// NotMapped keeps Status out of the table, and its getter returns true for every instance.
        /// </summary>
        [NotMapped]
        public bool Status => true;
        public Tafsil Tafsils { get; set; }
        public Moein Moeins { get; set; }
        public Pardakht Pardakhts { get; set; }
        public Cashier CashierItem { get; set; }
    }
}
