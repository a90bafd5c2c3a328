/*
 * One serial number of a product, linked by ProductGuid and ProductItem, in Acc_PrdSerial. It
 * holds an optional warranty code with start and end dates, three technical info strings, and the
 * same delivery tracking fields as PrdAnbarGardani. DetailItem holds the PrdSerialDetails rows.
 * Each of those points back through MasterGuid and records a Document type, an IsVorod flag, an
 * ordinal, a date and a depot.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Accounting;

    [Table("Acc_PrdSerial")]
    public class PrdSerial : IPrdSerial, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        public Guid ProductGuid { get; set; }

        /// <summary>
        /// Serial and GarrantyCode are capped at 200 characters and, lacking Required, may be null.
        /// </summary>
        [MaxLength(200)]
        public string Serial { get; set; }

        [MaxLength(200)]
        public string GarrantyCode { get; set; }

        /// <summary>
        /// Both warranty dates are nullable, and nothing here checks that StartDate comes before
        /// EndDate.
        /// </summary>
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Twenty-year floor: any date older than now minus twenty years, default(DateTime)
        /// included, is stored as that floor.
        /// </summary>
        public DateTime Modified { get => _modified; set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }

        /// <summary>
        /// Unlike several sibling entities, Status here is an ordinary mapped flag that is stored
        /// and settable.
        /// </summary>
        public bool Status { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        /// <summary>
        /// تاریخ رسید بستر
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public bool IsTransfer { get; set; }
        public string MetaData { get; set; }

        /// <summary>
        /// This Field for WarrantyJoin
        /// </summary>
        [MaxLength(500)]
        public string TechnicalInfo1 { get; set; }
        /// <summary>
        /// This Field for WarrantyJoin
        /// </summary>
        [MaxLength(500)]
        public string TechnicalInfo2 { get; set; }
        /// <summary>
        /// This Field for WarrantyJoin
        /// </summary>
        [MaxLength(500)]
        public string TechnicalInfo3 { get; set; }

        /// <summary>
        /// InsertDate has no floor, unlike Modified, so a default value is stored as given.
        /// </summary>
        public DateTime InsertDate { get; set; }
        public Product ProductItem { get; set; }
        public ICollection<PrdSerialDetails> DetailItem { get; set; }
    }
}
