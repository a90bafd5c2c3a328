using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Attendance;

namespace JallaLio.Entities;

/// <summary>
///     Represents a taghvim entity.
/// </summary>
[Table("Global_Taghvim")]
public class Taghvim : ITaghvim
{
    #region ***** Properties *****

    /// <summary>
    ///     Gets or sets the globally unique identifier (GUID) for the Taghvim entity.
    /// </summary>
    /// <value>
    ///     The globally unique identifier (GUID) for the Taghvim entity.
    /// </value>
    [Key]
    public Guid Guid { get; set; }

    /// <summary>
    ///     Gets or sets the date of the Taghvim entity.
    /// </summary>
    /// <value>
    ///     The date of the Taghvim entity.
    /// </value>
    public DateTime DateM { get; set; }

    /// <summary>
    ///     Gets or sets the event or occasion associated with the Taghvim entity.
    /// </summary>
    /// <value>
    ///     The event or occasion associated with the Taghvim entity.
    /// </value>
    [Required]
    public string Monasebat { get; set; }

    /// <summary>
    ///     Represents the description of the Taghvim entity.
    /// </summary>
    /// <value>
    ///     The description of the Taghvim entity.
    /// </value>
    [Required]
    public string Description { get; set; }

    /// <summary>
    ///     Gets or sets a value indicating whether the entity is official.
    /// </summary>
    /// <value>
    ///     <c>true</c> if the entity is official; otherwise, <c>false</c>.
    /// </value>
    public bool STRasmi { get; set; }

    /// <summary>
    /// Not replaced like Reception.Modified; any DateTime, including MinValue, is kept as given.
    /// </summary>
    public DateTime Modified { get; set; }

    /// <summary>
    /// [DefaultValue] only annotates the property for tools; the initializer is what makes new
    /// instances true. EF Core does not turn [DefaultValue] into a column default.
    /// </summary>
    [DefaultValue(true)] public bool Status { get; set; } = true;

    /// <summary>
    ///     Contains metadata about the Taghvim entity.
    /// </summary>
    /// <value>
    ///     The metadata about the Taghvim entity.
    /// </value>
    public string? MetaData { get; set; }

    #endregion
}
