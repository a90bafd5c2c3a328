/*
 * Maps one Acc_PrdSelectedDetails line of a PrdSelected list. Each line names a product by PrdGuid
 * with a required Description and is tied to its header through MasterGuid and Master.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

#nullable enable
namespace JallaLio.Entities.Accounting;

[Table("Acc_PrdSelectedDetails")]
public class Prd_SelectedDetails : IPrdSelectedDetList
{
    [NotMapped] private DateTime _modified;

    #region Implementation of IHasGuid

    [Key] public Guid Guid { get; set; }

    #endregion

    #region Implementation of IHasModified


    /// <summary>
    /// Values earlier than twenty years before the current local time are raised to that point, so
    /// an unset DateTime is stored as now minus twenty years. The PrdSelected header applies no
    /// such floor.
    /// </summary>
    public DateTime Modified
    {
        get => _modified;
        set =>
            // ReSharper disable once IntroduceOptionalParameters.Global
            _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }

    #endregion

    #region Implementation of IHasStatus

    /// <summary>
    /// Get-only, never assigned and unmapped, so Status always reads false.
    /// </summary>
    [NotMapped] public bool Status { get; }

    #endregion

    #region Implementation of IPrdSelectedDetList

    public Guid PrdGuid { get; set; }

    public Guid MasterGuid { get; set; }

    [Required] public string Description { get; set; } = null!;

    #endregion

    #region Navigation

    public PrdSelected Master { get; set; } = null!;

    #endregion

    #region Implementation of IHasMetaData

    public string? MetaData { get; set; }

    #endregion
}
