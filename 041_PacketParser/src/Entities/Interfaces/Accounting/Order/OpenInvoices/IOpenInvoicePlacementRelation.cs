using System;

namespace PacketParser.Entities.Interfaces.Accounting.Order.OpenInvoices 
{
    /// <summary>
    /// Join row linking an open invoice to a placement, with a short Ordinal.
    /// </summary>
    public interface IOpenInvoicePlacementRelation 
    {
        Guid InvoiceGuid { get; set; }
        Guid PlacementGuid { get; set; }
        short Ordinal { get; set; }
    }
}
