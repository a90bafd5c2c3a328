/*
 * Maps one Acc_PrdSerialDetail row, tying a PrdSerial (MasterGuid, MasterItem) to another record
 * through DetailGuid. The Document kind is kept in AsType, alongside an IsVorod flag and an
 * Ordinal position. Modified is clamped as in the master row.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

#nullable enable
namespace JallaLio.Entities.Accounting;

[Table("Acc_PrdSerialDetail")]
public class PrdSerialDetails : IPrdSerialDetail
{
    [NotMapped] private DateTime _modified;

    #region Implementation of IHasGuid

    [Key] public Guid Guid { get; set; }

    #endregion

    #region Implementation of IHasMasterGuid

    public Guid MasterGuid { get; set; }

    #endregion

    #region Implementation of IPrdSerialDetail

    public Guid DetailGuid { get; set; }

    public Document AsType { get; set; }

    public bool IsVorod { get; set; }

    public short Ordinal { get; set; }

    #endregion

    #region Implementation of IHasModified

    /// <summary>
    /// A date earlier than twenty years before the current local time, including an unset one, is
    /// stored as that floor; later dates are kept.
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
    /// Status is an expression-bodied getter with no backing field, so it is always true and cannot
    /// be changed.
    /// </summary>
    public bool Status => true;

    #endregion

    #region Navigation

    public PrdSerial MasterItem { get; set; } = null!;

    #endregion

    #region Implementation of IHasMetaData

    public string? MetaData { get; set; }

    #endregion
}
