/*
 * Keeps price rows in Acc_LastPrice keyed by a product and tafsil pair. Each row holds a price, a
 * date, a document reference in AsGuid and AsType, an Invalidated flag, delivery-tracking fields
 * and navigation properties to Product and Tafsil.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities;
using PacketParser;

namespace JallaLio.Entities
{
    [Table("Acc_LastPrice")]
    public class LastPrice : ILastPrice
    {

        /// <summary>
        /// PrdGuid and TafsilGuid form a composite key, ordered by Column(Order) 0 then 1. A given
        /// product and tafsil pair can therefore have at most one row, and saving a second one for
        /// the same pair conflicts with the first.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public Guid PrdGuid { get; set; }
        [Key]
        [Column(Order = 1)]
        public Guid TafsilGuid { get; set; }

        /// <summary>
        /// Guid is an ordinary column here and not part of the key, so its values do not enforce
        /// uniqueness.
        /// </summary>
        public Guid Guid { get; set; }

        public Guid AsGuid { get; set; }

        public Document AsType { get; set; }

        public DateTime Date { get; set; }

        public DateTime Modified { get; set; }

        public decimal Price { get; set; }

        public bool Invalidated { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        public string MetaData { get; set; }
        public bool Status { get; set; }

        public Product Product { get; set; }
        public Tafsil Tafsil { get; set; }
    }
}
