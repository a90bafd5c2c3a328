/*
 * Maps an Acc_PrdTechnical row, a coded and named entry with a numeric TechnicalType for one
 * Product. Modified is clamped to no earlier than twenty years before the current local time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities.Accounting;

[Table("Acc_PrdTechnical")]
public class PrdTechnical : IPrdTechnical
{
    #region Implementation of IHasCode

    /// <summary>
    /// [Required] marks Code and Name as non-null columns, while the null! initializer leaves both
    /// null on a new instance, so each must be set before the row is saved.
    /// </summary>
    [Required] public string Code { get; set; } = null!;

    #endregion

    #region Implementation of IHasName

    [Required] public string Name { get; set; } = null!;

    #endregion

    #region Implementation of IPrdTechnical

    public short TechnicalType { get; set; }

    public Guid ProductGuid { get; set; }

    #endregion

    #region Implementation of IHasGuid

    [Key] public Guid Guid { get; set; }

    #endregion

    #region Implementation of IHasModified

    [NotMapped] private DateTime _modified;

    public DateTime Modified
    {
        get => _modified;
        set =>
            // ReSharper disable once IntroduceOptionalParameters.Global
            _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }

    #endregion

    #region Navigation

    public Product Product { get; set; } = null!;

    #endregion

    #region Implementation of IHasStatus

    /// <summary>
    /// Unlike most neighbouring entities, Status has a setter and no [NotMapped], and a new
    /// instance starts with true.
    /// </summary>
    public bool Status { get; set; } = true;

    #endregion
}
