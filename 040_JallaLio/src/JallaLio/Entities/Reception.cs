using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Aghsat;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;

namespace JallaLio.Entities;

/// <summary>
///     Represents the entity for a reception in the accounting system.
/// </summary>
[Table("Acc_Reception")]
public class Reception : IReception
{
    /// <summary>
    /// Backing fields let the Date, DateSabt and Modified setters replace out-of-range values
    /// before storing. Their names follow EF Core's field-discovery convention, so by default EF
    /// Core fills them directly when loading and the setter rule does not apply to rows read back.
    /// </summary>
    private DateTime _date;
    private DateTime _dateSabt;
    private DateTime _modified;

    #region Not Mapped Fields

    /// <summary>
    ///     Gets or sets a list of checks associated with the reception entity.
    /// </summary>
    [NotMapped]
    public List<ReceptionCheck> ListCheck { get; set; } = [];

    /// <summary>
    ///     Gets or sets a list of cash items associated with the reception entity.
    /// </summary>
    [NotMapped]
    public List<ReceptionNaghd> ListNaghd { get; set; } = [];

    /// <summary>
    ///     Gets or sets a list of banks associated with the reception entity.
    /// </summary>
    [NotMapped]
    public List<ReceptionHavale> ListBank { get; set; } = [];

    /// <summary>
    ///     Gets or sets a list of Sanad_Det entities representing the transfers associated with the Reception entity.
    /// </summary>
    [NotMapped]
    public List<Sanad_Det> ListEnteghal { get; set; } = [];

    #endregion

    #region ***** IHasGuid Interface *****

    /// <summary>
    ///     Gets or sets the identifier (Guid) for an object that implements the IHasGuid interface.
    /// </summary>
    [Key]
    public Guid Guid { get; set; }

    #endregion

    #region ***** IReception Interface *****

    /// <summary>
    /// Nullable: null is a third state distinct from false and must be handled separately in
    /// queries and checks.
    /// </summary>
    public bool? DeliveryStatus { get; set; }
    public bool IsChecked { get; set; }
    public ENSource Source { get; set; }

    /// <summary>
    ///     Gets or sets the modified date of the entity.
    /// </summary>
    /// <value>
    ///     The modified date.
    /// </value>
    /// <remarks>
    ///     This property represents the date and time when the entity was last modified.
    ///     If the modified date provided is more than 20 years before the current date, the modified date is set to the current
    ///     date and time.
    /// </remarks>
    public DateTime Modified
    {
        get => _modified;
        set
        {
            // A value more than 20 years before now is replaced by the current local time, not
            // clamped to the limit. A value 25 years old, or DateTime.MinValue from an unset
            // field, becomes DateTime.Now; one 19 years old is kept. The comparison ignores
            // DateTime.Kind, and the threshold moves with the clock.
            var date = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
            _modified = date;
        }
    }

    public bool IsTemp { get; set; }
    /// <summary>
    /// Nullable reference types are on (string? is used), so EF Core maps non-nullable strings such
    /// as CpuSerial, LkSerial and HostRefrenced as required columns even without [Required].
    /// </summary>
    public string? AndroidIme { get; set; }
    public string CpuSerial { get; set; }

    /// <summary>
    ///     Gets or sets the date of the reception.
    /// </summary>
    public DateTime Date
    {
        get => _date;
        set
        {
            // Same replacement as Modified: anything older than 20 years becomes DateTime.Now.
            var date = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
            _date = date;
        }
    }

    /// <summary>
    /// Follows the same 20-year replacement rule as Date and Modified.
    /// </summary>
    public DateTime DateSabt
    {
        get => _dateSabt;
        set
        {
            var date = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
            _dateSabt = date;
        }
    }

    /// <summary>
    ///     Gets or sets the description of the Reception entity.
    /// </summary>
    [Required] public string Description { get; set; }

    /// <summary>
    ///     Gets or sets the serial number of the hard disk drive (HDD) where the Reception entity is stored.
    /// </summary>
    public string HddSerial { get; set; }

    /// <summary>
    ///     Gets or sets the second identifier of the entity.
    /// </summary>
    public int Id2 { get; set; }

    /// <summary>
    ///     Gets or sets the full name of the Reception entity.
    /// </summary>
    [Required] public string FullName { get; set; }

    //Foreign Keys With Guid************************
    #region **** Foreign Keys ****

    public Guid TafsilGuid { get; set; }
    public Guid UserGuid { get; set; }
    public Guid MoeinGuid { get; set; }
    public string? Ip { get; set; }
    public string LkSerial { get; set; }

    #endregion

    /// <summary>
    ///     Gets or sets the SanadNo (document number) of the Reception entity.
    /// </summary>
    public int SanadNo { get; set; }

    /// <summary>
    ///     Gets or sets the document status of the reception.
    /// </summary>
    public short SanadSt { get; set; }

    /// <summary>
    ///     Gets or sets the total amount of money received.
    /// </summary>
    public decimal Sum { get; set; }

    /// <summary>
    ///     Gets or sets the amount of money received in cash.
    /// </summary>
    public decimal SumNaghd { get; set; }

    /// <summary>
    ///     Gets or sets the sum of amounts received through bank transfers for a reception.
    /// </summary>
    public decimal SumBank { get; set; }

    /// <summary>
    ///     Gets or sets the sum of amounts received in check for a reception.
    /// </summary>
    public decimal SumCheck { get; set; }

    /// <summary>
    ///     Gets or sets the SumEnteghal property of the Reception entity.
    ///     This property represents the total amount transferred in the reception.
    /// </summary>
    public decimal SumEnteghal { get; set; }

    /// <summary>
    ///     Gets or sets the remaining amount in the account after the Reception.
    /// </summary>
    public decimal AfterAccount { get; set; }

    /// <summary>
    ///     Gets or sets the remaining amount in the account before the Reception.
    /// </summary>
    public decimal BeforeAccount { get; set; }

    public bool Status { get; set; }
    public DependencyType DependencyType { get; set; }
    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string? DeliveryMessage { get; set; }
    public string? DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }
    public PaymentMethod PaymentMethod { get; set; }
    public DateTime? TransferDate { get; set; }
    public short StatusId { get; set; }

    #endregion


    #region **** Parent Navigations ****

    public ICollection<AghsatM> AghsatAshkhas { get; set; }
    public Order OrderItem { get; set; }

    #endregion

    #region ***** Childs *****

    /// <summary>
    /// These mapped navigation collections have no initializer, so they stay null unless loaded or
    /// assigned. The [NotMapped] lists above start empty, and EF Core never saves or loads them.
    /// </summary>
    public ICollection<ReceptionHavale> ReceptionHavaleItem { get; set; }
    public ICollection<ReceptionNaghd> ReceptionNaghdItem { get; set; }
    public ICollection<ReceptionCheck> ReceptionCheckMItem { get; set; }
    public ICollection<Resid> Resid { get; set; }
    public ICollection<BillMaster> BillMaster { get; set; }

    #endregion

    #region ***** Relationships *****

    //Relationships *****************************
    #region **** Relationships ****

    public Tafsil TafsilItem { get; set; }
    public Moein MoeinItem { get; set; }
    public Cashier CashierItem { get; set; }

    #endregion

    #endregion
}
