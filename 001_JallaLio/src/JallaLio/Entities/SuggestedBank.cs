/*
 * Stores one bank entry mapped to Acc_SuggestedBank, keyed by Guid, with required ShobeCode,
 * AccountNo and BankName strings. Status starts true on new instances.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities;

[Table("Acc_SuggestedBank")]
public class SuggestedBank : ISuggestedBank
{
  [System.ComponentModel.DataAnnotations.Key]
  public Guid Guid { get; set; }
  public DateTime Modified { get; set; }
  [Required]
  public string ShobeCode { get; set; }
  [Required]
  public string AccountNo { get; set; }
  [Required]
  public string BankName { get; set; }
  public bool Status { get; set; } = true;
}
