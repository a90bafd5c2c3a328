/*
 * Maps table Acc_TempBill as a pairing of one placement with one order, holding only the two Guids
 * and their navigation properties.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using JallaLio.Entities;
using PacketParser.Entities.Interfaces.Accounting.Bill;


namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;

[Table("Acc_TempBill")]
public class TempBill : ITempBill
{
    public Guid PlacementGuid  { get; set; }
    public Guid OrderGuid { get; set; }

    public Order Order { get; set; }

    public Placement Placement { get; set; }
}
