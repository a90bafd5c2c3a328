/*
 * Maps one contact-form submission in Acc_ContactUs, with personal, address and message fields,
 * the sender's Ip, a TypeContact and the delivery-tracking fields of IDeliverableEntity. A new
 * instance gets its own key from Guid.NewGuid(), starts with Status true and stamps DateM with the
 * local time at construction. Only the remaining fields need filling before the row is saved.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static System.Net.Mime.MediaTypeNames;

namespace JallaLio.Entities
{
    [Table("Acc_ContactUs")]
    public class ContactUs : Serializable<ContactUs>, IContactUs, IDeliverableEntity
    {
        /// <summary>
        /// Id is not the key: the [Key] on Guid takes precedence over the convention that would
        /// otherwise pick a property named Id.
        /// </summary>
        public int Id { get; set; }

        public DateTime Modified { get; set; }

        /// <summary>
        /// Every [Required] string here must be non-null for validation to pass and maps to a
        /// non-nullable column. A form that leaves such a field out still has to supply a non-null
        /// value.
        /// </summary>
        [Required]
        public string Address { get; set; }

        [Required]
        public string CodeMeli { get; set; }

        public DateTime? DateBirth { get; set; }

        [Required]
        public string Description { get; set; }

        [Required]
        public string Email { get; set; }

        [Required]
        public string Family { get; set; }

        [Required]
        public string Fax { get; set; }

        public bool Jensiat { get; set; }

        [Required]
        public string Message { get; set; }

        [Required]
        public string Mob { get; set; }

        [Required]
        public string Mob2 { get; set; }

        [Required]
        public string NahveAshnaee { get; set; }

        [Required]
        public string Name { get; set; }

        [Required]
        public string Ostan { get; set; }

        [Required]
        public string SabegheKari { get; set; }

        [Required]
        public string Senf { get; set; }

        [Required]
        public string Shahrestan { get; set; }

        [Required]
        public string Shoghl { get; set; }

        [Required]
        public string Subject { get; set; }

        [Required]
        public string Tahsilat { get; set; }

        [Required]
        public string Tel { get; set; }

        [Required]
        public string Tel2 { get; set; }


        public TypeContact Type { get; set; }

        [Required]
        public string WebSite { get; set; }

        [Required]
        public string Zip { get; set; }

        [Required]
        public string Ip { get; set; }

        public int ReferencedId { get; set; }

        public string SerializedData { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// The initializer gives each new instance a distinct key without the caller setting one.
        /// An explicitly assigned Guid replaces it.
        /// </summary>
        [Key]
        public Guid Guid { get; set; } = Guid.NewGuid();


        public bool Status { get; set; } = true;

        /// <summary>
        /// DateTime.Now is local time, and it is taken when the object is constructed, not when it
        /// is saved.
        /// </summary>
        public DateTime DateM { get; set; } = DateTime.Now;

    }
}
