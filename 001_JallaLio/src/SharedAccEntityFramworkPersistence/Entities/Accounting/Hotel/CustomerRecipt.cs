/*
 * Join entity for Hotel_CustomerRecipt that pairs a customer with a receipt through two Guid keys
 * and their navigation properties.
 */
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel
{
    [Table("Hotel_CustomerRecipt")]
    public class CustomerRecipt : ICustomerRecipt
    {
        public Guid CustomerGuid { get; set; }
        public Guid ReciptGuid { get; set; }

        public JallaLio.Entities.Customer Customer { get; set; }

        public Recipt Recipt { get; set; }
    }
}
