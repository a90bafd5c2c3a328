/*
 * Maps table Acc_BillMaster, the head of a bill. It holds the cashier, sanad state and number,
 * date and total Sum, and owns a collection of BillDetail lines. Modified and Status are marked
 * NotMapped, so they are not stored.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Bill;
using JallaLio.Entities.Accounting;
using JallaLio.Entities;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;

[Table("Acc_BillMaster")]
public class BillMaster : IBillMaster
{
    [Key]
    public Guid Guid { get; set; }
    public Guid CashierGuid { get; set; }
    /// <summary>
    /// Nullable, so a bill can be saved with no Pardakht or Reception Guid set.
    /// </summary>
    public Guid? PardakhtGuid { get; set; }
    public Guid? ReceptionGuid { get; set; }
    public SanadSt SanadSt { get; set; }
    public int SanadNumber { get; set; }
    public DateTime Date { get; set; }
    public decimal Sum { get; set; }

    [NotMapped]
    public DateTime Modified { get; set; }
    [NotMapped]
    public bool Status { get; set; }
    public Cashier Cashier { get; set; }
    public Pardakht Pardakht { get; set; }
    public Reception Reception { get; set; }
    public ICollection<BillDetail> BillDetail { get; set; }
}
