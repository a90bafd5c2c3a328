/*
 * Maps table Acc_AccountLog. Each row records one change of an account's amount from OldAccount to
 * NewAccount, for a Moein and an optional Tafsil. It also names the source document by AsGuid and
 * AsType and the ENAction taken. Status is NotMapped, so it is not stored.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Coding;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;

[Table("Acc_AccountLog")]
public class AccountLog : IAccountLog
{
    [NotMapped] private DateTime _modified;

    [Key]
    public Guid Guid { get; set; }

    /// <summary>
    /// Raises any value older than 20 years before the current local time to exactly now minus 20
    /// years. A default(DateTime) therefore comes back as that floor after being set.
    /// </summary>
    public DateTime Modified
    {
        get => _modified;
        set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }

    public Guid MoeinGuid { get; set; }
    public Guid? TafsilGuid { get; set; }
    public Guid AsGuid { get; set; }
    public Document AsType { get; set; }
    public DateTime Date { get; set; }
    public decimal NewAccount { get; set; }
    public decimal OldAccount { get; set; }
    /// <summary>
    /// MaxLength(1000) limits this column to 1000 characters for the schema and for data-annotation
    /// validation.
    /// </summary>
    [MaxLength(1000)]
    public string DebuggerInfo { get; set; }
    public ENAction Action { get; set; }

    [NotMapped] public bool Status { get; set; }
    public Moein Moein { get; set; }
    public Tafsil Tafsil { get; set; }
}
