/*
 * Maps table Acc_BillDetail. Each row links a bill master to a placement and an order through
 * three Guid columns, each alongside a navigation property. Modified and Status are marked
 * NotMapped, so they are never read from or written to the table.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using JallaLio.Entities;
using PacketParser.Entities.Interfaces.Accounting.Bill;


namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;

[Table("Acc_BillDetail")]
public class BillDetail : IBillDetail
{
    [Key] public Guid Guid { get; set; }
    public Guid PlacementGuid { get; set; }
    public Guid OrderGuid { get; set; }
    public Guid MasterGuid { get; set; }

    [NotMapped]
    public DateTime Modified { get; set; }

    [NotMapped]
    public bool Status { get; set; }

    public BillMaster BillMaster { get; set; }

    public Placement Placement { get; set; }

    public Order Order { get; set; }
}
