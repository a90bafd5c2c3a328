using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

/// <summary>
///     Represents a sanad entity in the accounting system.
/// </summary>
[Table("Acc_Sanad")]
public class Sanads : ISanad
{
    /// <summary>
    ///     Gets or sets the globally unique identifier (GUID) for an object that implements the IHasGuid interface.
    /// </summary>
    [Key]
    public Guid Guid { get; set; } = Guid.NewGuid();

    /// <summary>
    /// Not the key. Guid is the key and defaults to a new value on construction, so an entity has
    /// its identity before it is saved. EF Core does not generate Id.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    ///     Gets or sets the date of the Sanads entity.
    /// </summary>
    public DateTime DateM { get; set; }

    /// <summary>
    ///     Gets or sets the description of the Sanads entity.
    /// </summary>
    [Required] public string Description { get; set; }

    /// <summary>
    ///     Gets or sets the sanad number.
    /// </summary>
    public int SanadNo { get; set; }

    /// <summary>
    /// Enum here, whereas Reception stores SanadSt as a short. EF Core maps enums to their
    /// underlying integer type by default, so both hold plain numbers in the database.
    /// </summary>
    public SanadSt SanadSt { get; set; }
    public SanadType SanadType { get; set; }

    public Guid UserGuid { get; set; }

    /// <summary>
    ///     Gets or sets the date and time when the entity was last modified.
    /// </summary>
    public DateTime Modified { get; set; }

    /// <summary>
    ///     Indicates whether the object is active or not.
    /// </summary>
    public bool Status { get; set; } = true;

    public ENSource Source { get; set; }
    public ServerStatusForClient ServerStatus { get; set; }
    /// <summary>
    /// Nullable: null means no delivery date is recorded. DeliveryId is a non-null int and starts
    /// at 0.
    /// </summary>
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string? DeliveryMessage { get; set; }
    public string? DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }
    public short StatusId { get; set; }
    public bool IsTemp { get; set; }
    public string? MetaData { get; set; }


    /// <summary>
    ///     Gets the debit amount for the Sanads entity.
    ///     The debit amount is calculated by summing the Debit property of the ListSanadDet collection.
    ///     If ListSanadDet is null, the debit amount returns as decimal.Zero.
    /// </summary>
    /// <returns>A decimal value representing the debit amount of the Sanads entity.</returns>
    [NotMapped]
    public decimal Debit => ListSanadDet?.Sum(q => q.Debit) ?? decimal.Zero;

    /// <summary>
    ///     Gets the credit amount of the Sanads entity.
    /// </summary>
    /// <value>
    ///     The Credit property calculates the sum of all Credit values in the ListSanadDet property.
    ///     If the ListSanadDet property is null, the Credit property returns decimal.Zero.
    /// </value>
    [NotMapped]
    public decimal Credit => ListSanadDet?.Sum(q => q.Credit) ?? decimal.Zero;

    /// <summary>
    ///     Represents a list of SanadDet objects.
    /// </summary>
    [NotMapped]
    public List<Sanad_Det>? ListSanadDet { get; set; }

    //Relationships *****************************
    public Accounting.Cashier CashierItem { get; set; }
}
