/*
 * Maps an Acc_PrdSerial row that gives one Product a serial and a guarantee code of at most 200
 * characters each. It also holds an optional start date and end date, and a list of
 * PrdSerialDetails through DetailItem. Modified is clamped to no earlier than twenty years before
 * the current local time, and Status lives only in memory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

#nullable enable
namespace JallaLio.Entities.Accounting;

[Table("Acc_PrdSerial")]
public class PrdSerial : IPrdSerial
{
    [NotMapped] private DateTime _modified;

    #region Implementation of IHasGuid

    [Key] public Guid Guid { get; set; }

    #endregion

    #region Implementation of IPrdSerial

    [MaxLength(200)] public string? Serial { get; set; }

    [MaxLength(200)] public string? GarrantyCode { get; set; }

    /// <summary>
    /// StartDate and EndDate are independent nullable values; nothing in this class checks that one
    /// comes before the other.
    /// </summary>
    public DateTime? StartDate { get; set; }

    public DateTime? EndDate { get; set; }

    public Guid ProductGuid { get; set; }

    #endregion

    #region Implementation of IHasModified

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
    /// Status is excluded from the table and starts true, so every new or loaded instance reports
    /// true, and any change to it is not saved.
    /// </summary>
    [NotMapped] public bool Status { get; set; } = true;

    #endregion

    #region Implementation of IDeliverableEntity

    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }

    public int DeliveryId { get; set; }

    public string? DeliveryMessage { get; set; }

    public string? DeliveryShortMessage { get; set; }

    public string? HostRefrenced { get; set; }

    #endregion

    #region Implementation of IHasMetaData

    public string? MetaData { get; set; }

    #endregion

    #region Navigation

    public Product ProductItem { get; set; } = null!;

    public ICollection<PrdSerialDetails> DetailItem { get; set; } = null!;

    #endregion
}
