/*
 * Link row for the Hotel_CustomerReceiptRelation table that joins one customer to one receipt
 * through their two Guid values and the matching navigation properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Hotel;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel
{
    [Table("Hotel_CustomerReceiptRelation")]
    public class CustomerReceiptRelation : ICustomerReceiptRelation
    {
        /// <summary>
        /// No property carries [Key], so this class does not itself mark either Guid as the primary
        /// key.
        /// </summary>
        public Guid CustomerGuid { get; set; }
        public Guid ReceiptGuid { get; set; }
        public JallaLio.Entities.Customer Customer { get; set; }
        public Receipt Receipt { get; set; }
    }
}
