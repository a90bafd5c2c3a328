using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

/// <summary>
///     Represents the details of a sanad entity in the accounting system.
/// </summary>
[Table("Acc_SanadDet")]
public class Sanad_Det : ISanad_Det
{
    /// <summary>
    ///     Gets or sets the globally unique identifier (GUID) for the object.
    /// </summary>
    [Key]
    public Guid Guid { get; set; }

    /// <summary>
    ///     Gets or sets the date and time when the entity was last modified.
    /// </summary>
    public DateTime Modified { get; set; }

    /// <summary>
    /// Get-only with no initializer or body, so it always returns false and is not stored.
    /// </summary>
    [NotMapped]
    public bool Status { get; }

    public Guid MoeinGuid { get; set; }
    /// <summary>
    /// Only MoeinGuid is non-nullable. Any of the four Tafsil GUIDs may be null on a line.
    /// </summary>
    public Guid? TafsilGuid { get; set; }
    public Guid? TafsilGuid2 { get; set; }
    public Guid? TafsilGuid3 { get; set; }
    public Guid? TafsilGuid4 { get; set; }

    /// <summary>
    /// Sanads.Debit and Sanads.Credit sum these over ListSanadDet. This class does not require that
    /// only one side is non-zero on a line.
    /// </summary>
    public decimal Debit { get; set; }
    public decimal Credit { get; set; }

    /// <summary>
    ///     Gets or sets the unique identifier of the decimal that is associated with the Sanad_Det entity.
    /// </summary>
    public Guid? DecimalGuid { get; set; }

    /// <summary>
    ///     Gets or sets the description of the Sanad_Det entity.
    /// </summary>
    [Required] public string Description { get; set; }

    public decimal Qt { get; set; }
    public string Serial { get; set; }
    public Document AsType { get; set; }
    public Guid AsGuid { get; set; }
    public DateTime? DateSarresid { get; set; }
    public int Ordinal { get; set; }
    public string? MetaData { get; set; }

    /// <summary>
    ///     Gets or sets the description of the row.
    /// </summary>
    [NotMapped]
    public string RowDesc
    {
        // Alias of Description: writing RowDesc changes the persisted Description. It is
        // [NotMapped], so no second column exists.
        get => Description;
        set => Description = value;
    }

    //Relationships *****************************
    public Moein Moein { get; set; }
    public Tafsil Tafsil { get; set; }
    public Tafsil? Tafsil2 { get; set; }
    public Tafsil? Tafsil3 { get; set; }
    public Tafsil? Tafsil4 { get; set; }
    public DecimalEntity? Decimal { get; set; }
}
