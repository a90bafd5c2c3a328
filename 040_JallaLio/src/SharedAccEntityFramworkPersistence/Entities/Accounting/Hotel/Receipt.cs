/*
 * Maps table Hotel_Receipt, a receipt for a customer tied to an order. It has an optional
 * presenter Guid, a number, discount, people count, penalty, date, description and metadata. It
 * owns ReceiptDetail lines that point back through MasterGuid and links to customers through
 * CustomerReceiptRelation rows. Modified is clamped on set.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Hotel;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;

[Table("Hotel_Receipt")]
public class Receipt : IReceipt
{
    [NotMapped]
    private DateTime _modified;

    [Key]
    public Guid Guid { get; set; }

    public Guid CustomerGuid { get; set; }

    public Guid OrderGuid { get; set; }

    /// <summary>
    /// Nullable, so a receipt may have no presenter; PresenterTafsil is then empty.
    /// </summary>
    public Guid? PresenterGuid { get; set; }

    /// <summary>
    /// Raises any value older than 20 years before the current local time to exactly now minus 20
    /// years. A default(DateTime) stored through the setter becomes that floor.
    /// </summary>
    public DateTime Modified
    {
        get => _modified;
        set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }

    public bool Status { get; set; }
    public int Number { get; set; }
    public decimal Discount { get; set; }
    public int PepolCount { get; set; }
    public decimal Penalty { get; set; }
    public DateTime DateM { get; set; }
    public string Description { get; set; }
    public string MetaData { get; set; }
    public Tafsil Tafsil { get; set; }
    public Tafsil PresenterTafsil { get; set; }
    public Order Order { get; set; }
    public ICollection<ReceiptDetail> ReceiptDetails { get; set; }
    
    public ICollection<CustomerReceiptRelation> CustomerReceipt { get; set; }
}
