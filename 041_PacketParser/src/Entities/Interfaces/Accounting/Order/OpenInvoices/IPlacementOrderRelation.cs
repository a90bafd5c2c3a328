using System;

namespace PacketParser.Entities.Interfaces.Accounting.Order.OpenInvoices 
{
    /// <summary>
    /// Join row linking a placement to an order, with no ordering field.
    /// </summary>
    public interface IPlacementOrderRelation 
    {
        Guid PlacementGuid { get; set; }
        Guid OrderGuid { get; set; }
    }
}
