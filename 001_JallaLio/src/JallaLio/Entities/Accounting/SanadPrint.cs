/*
 * Attaches contact details to one document, which is identified by AsGuid and AsType. Name, Tel,
 * Address and Mob are required strings, and MobileLong keeps a numeric mobile value alongside
 * them. It carries the same delivery tracking fields as PrdSerial.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces.Accounting;

    [Table("Acc_SanadPrint")]
    public class SanadPrint : ISanadPrint
    {
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        /// <summary>
        /// Twenty-year floor: default(DateTime) becomes now minus twenty years at the time of the
        /// set.
        /// </summary>
        public DateTime Modified { get => _modified; set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }

        public bool Status { get; set; }

        public Guid AsGuid { get; set; }

        public Document AsType { get; set; }

        [Required]
        public string Name { get; set; }

        [Required]
        public string Tel { get; set; }

        [Required]
        public string Address { get; set; }

        [Required]
        public string Mob { get; set; }

        /// <summary>
        /// DateM has no floor, unlike Modified, so a default value is stored as given.
        /// </summary>
        public DateTime DateM { get; set; }

        /// <summary>
        /// MobileLong is a separate long value, and nothing here keeps it in step with the Mob
        /// string.
        /// </summary>
        public long MobileLong { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        /// <summary>
        /// تاریخ رسید بستر
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
    }
}
