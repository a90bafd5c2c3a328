/*
 * Maps table Hotel_ReceiptDetail, one line of a receipt for a placement over StartDate to EndDate.
 * It stores the nightly price, total, tax, avarez and discount amounts next to their percentages,
 * plus extra count and price and a penalty. No amount is computed from another here, and EndDate
 * is not checked against StartDate. It links to its Receipt through MasterGuid and to service
 * relations.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Details;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using PacketParser.Entities.Interfaces.Accounting.Hotel;


namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;

[Table("Hotel_ReceiptDetail")]
public class ReceiptDetail : IReceiptDetail
{
    [NotMapped]
    private DateTime _modified;

    [Key]
    public Guid Guid { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public decimal TotalPrice { get; set; }
    public decimal Tax { get; set; }
    public decimal TaxPercent { get; set; }
    public decimal Avarez { get; set; }
    public decimal AvarezPercent { get; set; }
    
    /// <summary>
    /// Both Guids are plain non-nullable values, so each line names exactly one placement and one
    /// receipt; an unset value is Guid.Empty.
    /// </summary>
    public Guid PlacementGuid { get; set; }
    public Guid MasterGuid { get; set; }
    /// <summary>
    /// Setting a value earlier than 20 years before the current local time stores now minus 20
    /// years. For example, default(DateTime) becomes that floor, while any later value is stored
    /// unchanged.
    /// </summary>
    public DateTime Modified {
        get => _modified;
        set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }
    public bool Status { get; set; }
    public int ExtraCount { get; set; }
    public decimal ExtraPrice { get; set; }
    public decimal Discount { get; set; }
    public decimal DiscountPercent { get; set; }
    public string MetaData { get; set; }
    public decimal PricePerNight { get; set; }
    public decimal Penalty { get; set; }
    public Placement placement { get; set; }
    public Receipt Master { get; set; }
    public ICollection<ServiceReceiptDetailRelation> ServiceReceiptDetail { get; set; }

}
