using System;

namespace PacketParser.Entities.Interfaces.Accounting.Order.OpenInvoices 
{
    /// <summary>
    /// Join row placing an order on an open invoice, ordered by a short Ordinal.
    /// </summary>
    public interface IOpenInvoiceOrderRelation 
    {
        Guid InvoiceGuid { get; set; }
        Guid OrderGuid { get; set; }
        short Ordinal { get; set; }
    }
}
