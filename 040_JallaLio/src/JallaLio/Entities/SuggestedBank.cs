/*
 * Maps one row of the Acc_SuggestedBank table, holding three required text fields: ShobeCode,
 * AccountNo and BankName. It has a Guid key and a modified time, and Status starts as true on
 * every new instance.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

[Table("Acc_SuggestedBank")]
public class SuggestedBank : ISuggestedBank
{
    [Key] public Guid Guid { get; set; }
    public DateTime Modified { get; set; }
    [Required] public string ShobeCode { get; set; }
    [Required] public string AccountNo { get; set; }
    [Required] public string BankName { get; set; }
    public bool Status { get; set; } = true;
}
