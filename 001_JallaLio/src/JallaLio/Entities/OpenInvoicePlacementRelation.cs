using System;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.Order.OpenInvoices;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;

namespace JallaLio.Entities
{
    /// <summary>
    /// A placement gathered in an open invoice; the key is (InvoiceGuid, PlacementGuid) (Acc_ModelContext).
    /// </summary>
    [Table("Acc_OpenInvoicePlacementRelation")]
    public class OpenInvoicePlacementRelation : IOpenInvoicePlacementRelation
    {
        public Guid InvoiceGuid { get; set; }
        public Guid PlacementGuid { get; set; }
        public short Ordinal { get; set; }

        public OpenInvoice MasterItem { get; set; }
        public Placement PlacementItem { get; set; }
    }
}
