/*
 * Maps table Acc_Placement. A placement belongs to a Hall through MasterGuid and to a product
 * group through GroupGuid, and carries its number, price, extra price and item count. It is
 * referenced by receipt details, facility links, temp bills and bill details.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using PacketParser.Entities.Interfaces.Accounting.Bill;
using PacketParser.Entities.Interfaces.Accounting.Hotel;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;

[Table("Acc_Placement")]
public class Placement : IPlacement
{
    /// <summary>
    /// Backing field for Modified; NotMapped keeps it from being stored as a separate column.
    /// </summary>
    [NotMapped]
    private DateTime _modified;

    [Key]
    public Guid Guid { get; set; }

    public Guid MasterGuid { get; set; }
    public Guid GroupGuid { get; set; } //ProductGroup

    /// <summary>
    /// The setter never stores anything earlier than 20 years before the current local time.
    /// Setting default(DateTime) (year 1) stores now minus 20 years, while any later value is kept
    /// as given. The clamp runs only on set, so an unset instance still reads default(DateTime).
    /// </summary>
    public DateTime Modified {
        get => _modified;
        set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }
    public bool Status { get; set; }
    public int Number { get; set; }
    public decimal Price { get; set; }
    public decimal ExtraPrice { get; set; }
    public int ItemCount { get; set; }

    public Hall Master { get; set; }
    public ProductGroup ProductGroup { get; set; }
    public ICollection<ReceiptDetail> ReciptDetails { get; set; }
    public ICollection<PlacementFacilitiesRelation> PlacementFacilities { get; set; }
    public ICollection<TempBill> TempBills { get; set; }
    public ICollection<BillDetail> BillDetails { get; set; }
}
