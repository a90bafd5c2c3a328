/*
 * Links a customer to a group by their Guids and carries a short Ordinal value.
 */
using PacketParser.Entities.Interfaces.Accounting.Customers;
using System;
namespace PacketParser.Entities
{
    public class WebCustomerGroupRelation : ICustomerGroupRelation
    {
        public Guid CustomerGuid { get; set; }
        public Guid GroupGuid { get; set; }
        public short Ordinal { get; set; }
    }
}
