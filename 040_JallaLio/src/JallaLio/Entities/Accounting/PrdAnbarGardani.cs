/*
 * Maps the Acc_PrdAnbarGardani header, whose PrdAnbarGardaniDet lines hang off Details. The header
 * has a Kasr side and an Ezafe side. Each side has a required debit Moein and credit Moein, an
 * optional debit Tafsil and credit Tafsil, and a total in KasrSum or EzafeSum. Modified is clamped
 * on every assignment, and Status lives only in memory.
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

[Table("Acc_PrdAnbarGardani")]
public class PrdAnbarGardani : IPrdAnbarGardani
{
    #region Implementation of IHasGuid

    [Key]
    public Guid Guid { get; set; }

    #endregion

    [NotMapped] private DateTime _modified;

    /// <summary>
    /// A value earlier than twenty years before the current local time is raised to that floor. An
    /// unset DateTime (DateTime.MinValue) is therefore stored as DateTime.Now minus twenty years,
    /// while later or future values pass through unchanged. DateTime.Now is read twice, so the
    /// stored floor can be a few ticks later than the limit it was compared with.
    /// </summary>
    public DateTime Modified
    {
        get => _modified;
        set =>
            // ReSharper disable once IntroduceOptionalParameters.Global
            _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }

    /// <summary>
    /// [NotMapped] keeps Status out of the table, so changes to it are not saved and an entity read
    /// back starts with false.
    /// </summary>
    [NotMapped] public bool Status { get; set; }

    public DateTime DateM { get; set; }

    public DateTime DateSabt { get; set; }

    public int Number { get; set; }

    public int SanadNo { get; set; }

    public SanadSt SanadSt { get; set; }

    #region Implementation of IPrdAnbarGardani

    /// <summary>
    /// The Tafsil Guids on both sides are nullable, while the four Moein Guids are not, so every
    /// header needs all four Moein values but may leave any Tafsil empty.
    /// </summary>
    public Guid? KasrDebitTafsilGuid { get; set; }

    public Guid? KasrCreditTafsilGuid { get; set; }

    public Guid EzafeDebitMoeinGuid { get; set; }
    public Guid EzafeCreditMoeinGuid { get; set; }

    public Guid KasrDebitMoeinGuid { get; set; }
    public Guid KasrCreditMoeinGuid { get; set; }


    public Guid? EzafeDebitTafsilGuid { get; set; }

    public Guid? EzafeCreditTafsilGuid { get; set; }

    public decimal KasrSum { get; set; }
    public decimal EzafeSum { get; set; }

    public Guid UserGuid { get; set; }

    [Required] public string Description { get; set; }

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

    public short StatusId { get; set; }

    public string MetaData { get; set; }

    #endregion

    #region Navigation

    public SanadType Type { get; set; }

    public Tafsil? KasrDebitTafsil { get; set; }

    public Moein KasrDebitMoein { get; set; }

    public Tafsil? KasrCreditTafsil { get; set; }

    public Moein KasrCreditMoein { get; set; }

    public Tafsil? EzafeDebitTafsil { get; set; }

    public Moein EzafeDebitMoein { get; set; }

    public Tafsil? EzafeCreditTafsil { get; set; }

    public Moein EzafeCreditMoein { get; set; }

    public Cashier CashierItem { get; set; }

    public bool IsTemp { get; set; }

    public virtual ICollection<PrdAnbarGardaniDet> Details { get; set; }

    #endregion
}
