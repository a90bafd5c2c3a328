using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

/// <summary>
///     Represents a ras giri detail entity in the Acc_RasGiriDet table.
/// </summary>
[Table("Acc_RasGiriDet")]
public class RasGiriDet : IRasGiriDet
{
    /// <summary>
    ///     Gets or sets the unique identifier of the ras giri detail entity.
    /// </summary>
    [Key]
    public Guid Guid { get; set; }

    /// <summary>
    ///     Gets or sets the date of the ras giri detail entity.
    /// </summary>
    public DateTime DateM { get; set; }

    /// <summary>
    ///     Gets or sets the price of the ras giri detail entity.
    /// </summary>
    public decimal Price { get; set; }

    /// <summary>
    /// Kept separate from Price; this class computes nothing from either value.
    /// </summary>
    public decimal Enheraf { get; set; }

    /// <summary>
    ///     Gets or sets the description of the ras giri detail entity.
    /// </summary>
    [Required]
    public string Description { get; set; }

    /// <summary>
    ///     Gets or sets the modified date and time of the ras giri detail entity.
    /// </summary>
    public DateTime Modified { get; set; }

    /// <summary>
    ///     Indicates whether the ras giri detail entity is active or not.
    /// </summary>
    [NotMapped]
    public bool Status { get; }


    /// <summary>
    /// EF Core's naming convention (navigation name Master plus key name Guid) makes this the
    /// foreign key of Master, so renaming either side breaks that link.
    /// </summary>
    public Guid MasterGuid { get; set; }

    public RasGiri Master { get; set; }
}
