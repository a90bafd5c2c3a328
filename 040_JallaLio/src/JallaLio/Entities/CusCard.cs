/*
 * Maps one card row in Acc_CusCard, tied to a customer through CusGuid, with card name, number,
 * pass, start and expiry dates and a Customers navigation property. Status starts as true.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using global::Entities.Interfaces;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities
{
    [Table("Acc_CusCard")]
    public class CusCard : ICusCard
    {
        /// <summary>
        /// Unlike ContactUs, the key has no initializer, so it stays Guid.Empty until the caller
        /// assigns it.
        /// </summary>
        [Key]
        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        public Guid CusGuid { get; set; }

        [Required]
        public string CardName { get; set; }

        [Required]
        public string CardNo { get; set; }

        [Required]
        public string Pass { get; set; }

        public DateTime DateStart { get; set; }

        public DateTime DateExpire { get; set; }

        [Required]
        public string Description { get; set; }

        public bool Status { get; set; } = true;

        public Customer Customers { get; set; }
    }
}
