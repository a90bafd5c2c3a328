/*
 * Maps the Acc_PrdSelected header, a coded and titled list whose Prd_SelectedDetails lines are
 * reached through Details, with an optional Cashier reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

#nullable enable
namespace JallaLio.Entities.Accounting;

[Table("Acc_PrdSelected")]
public class PrdSelected : IPrdSelected
{
    [Key] public Guid Guid { get; set; }

    [Required] public string Code { get; set; } = null!;

    [Required] public string Title { get; set; } = null!;

    public short? Type { get; set; }

    public Guid UserGuid { get; set; }

    [Required] public string Description { get; set; } = null!;

    /// <summary>
    /// Unlike its detail lines, this Modified is stored exactly as given, with no twenty-year
    /// floor.
    /// </summary>
    public DateTime Modified { get; set; }

    /// <summary>
    /// Get-only, unmapped and never assigned, so Status always reads false.
    /// </summary>
    [NotMapped] public bool Status { get; }

    #region Navigation

    public ICollection<Prd_SelectedDetails> Details { get; set; } = null!;
    public Cashier? CashierItem { get; set; } = null!;

    #endregion

    #region Implementation of IHasMetaData

    public string? MetaData { get; set; }

    #endregion
}
