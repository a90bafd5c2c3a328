/*
 * Maps table Acc_Accounts. Each row keeps a decimal Account value for one Moein and Tafsil pair,
 * plus free-form MetaData, a ServerStatus and delivery tracking fields. Modified goes through a
 * setter that raises values older than 20 years.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Coding;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;

[Table("Acc_Accounts")]
public class AccountClass : IAccount
{
    [NotMapped]
    private DateTime _modified;

    public Guid Guid { get; set; }
    public Guid MoeinGuid { get; set; }
    public Guid TafsilGuid { get; set; }
    public decimal Account { get; set; }
    public string MetaData { get; set; }

    /// <summary>
    /// Any value earlier than 20 years before the current local time becomes exactly now minus 20
    /// years. For example, default(DateTime) is replaced, while yesterday is kept.
    /// </summary>
    public DateTime Modified
    {
        get => _modified;
        set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }

    public bool Status { get; set; }
    public ServerStatusForClient ServerStatus { get; set; }

    /// <summary>
    /// Nullable, so a row can exist with no delivery date while DeliveryId still defaults to 0.
    /// </summary>
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string DeliveryMessage { get; set; }
    public string DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }

    public Moein Moein { get; set; }

    public Tafsil Tafsil { get; set; }
}
