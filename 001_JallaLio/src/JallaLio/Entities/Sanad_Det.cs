/*
 * Describes one line of a Sanads entry, mapped to Acc_SanadDet, with a Debit and a Credit amount,
 * a MoeinGuid and up to four optional Tafsil links, each paired with a navigation property. Sanads
 * totals these Debit and Credit values over its ListSanadDet, and Reception holds such lines in
 * ListEnteghal.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;

namespace JallaLio.Entities;

[Table("Acc_SanadDet")]
public class Sanad_Det : ISanad_Det
{
  [System.ComponentModel.DataAnnotations.Key]
  public Guid Guid { get; set; }
  public DateTime Modified { get; set; }
  /// <summary>
  /// Status has no setter or initializer, so it always reads false, and NotMapped keeps it out of
  /// the table.
  /// </summary>
  [NotMapped]
  public bool Status { get; }
  public Guid MoeinGuid { get; set; }
  public Guid? TafsilGuid { get; set; }
  public Guid? TafsilGuid2 { get; set; }
  public Guid? TafsilGuid3 { get; set; }
  public Guid? TafsilGuid4 { get; set; }
  public decimal Debit { get; set; }
  public decimal Credit { get; set; }
  public Guid? DecimalGuid { get; set; }
  [System.ComponentModel.DataAnnotations.Required]
  public string Description { get; set; }
  [NotMapped]
  public string DescriptionForUi => "";
  /// <summary>
  /// RowDesc is an in-memory alias: reading or writing it reads or writes Description, which is the
  /// stored column.
  /// </summary>
  [NotMapped]
  public string RowDesc { get => Description; set => Description = value; }
  public decimal Qt { get; set; }
  public string Serial { get; set; }
  public Document AsType { get; set; }
  public Guid AsGuid { get; set; }
  public DateTime? DateSarresid { get; set; }
  public int Ordinal { get; set; }
  public string MetaData { get; set; }

  public Moein Moein { get; set; }
  public Tafsil Tafsil { get; set; }
  public Tafsil Tafsil2 { get; set; }
  public Tafsil Tafsil3 { get; set; }
  public Tafsil Tafsil4 { get; set; }
  public DecimalEntity Decimal { get; set; }
}
