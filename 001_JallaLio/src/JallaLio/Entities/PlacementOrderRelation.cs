using System;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.Order.OpenInvoices;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;

namespace JallaLio.Entities
{
    /// <summary>
    /// An order placed for a placement (a hotel room or a table); the key is (PlacementGuid,
    /// OrderGuid) (Acc_ModelContext.OnModelCreatingOpenInvoice).
    /// </summary>
    [Table("Acc_PlacementOrderRelation")]
    public class PlacementOrderRelation : IPlacementOrderRelation
    {
        public Guid PlacementGuid { get; set; }
        public Guid OrderGuid { get; set; }

        public Placement PlacementItem { get; set; }
        public Order OrderItem { get; set; }
    }
}
