/*
 * Join row linking a customer to a group, with a short ordinal.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Customers 
{
    public interface ICustomerGroupRelation
    {
        Guid CustomerGuid { get; set; }
        Guid GroupGuid { get; set; }
        short Ordinal { get; set; }
    }
}
