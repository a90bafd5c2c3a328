using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities
{
    /// <summary>
    /// A customer's other delivery address (besides the one on the customer row), the stored row of
    /// CustomerAddressBusiness; the fields are those CustomerAddressPersistenceRepository maps.
    /// The table name is the one the migrations give it (CustomerAddress).
    /// </summary>
    [Table("CustomerAddress")]
    public class CustomerAddress : ICustomerAddress
    {
        [Key]
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public short State { get; set; }
        public short City { get; set; }
        public string Address { get; set; }
        public string PostalCode { get; set; }
        public string FullName { get; set; }
        public string Phone { get; set; }
        public string CellPhone { get; set; }
        public string NationalCode { get; set; }
    }
}
