/*
 * Holds one Reception record mapped to the Acc_Reception table, with totals (Sum split into
 * SumNaghd, SumBank, SumCheck and SumEnteghal), delivery-tracking fields and Guid links to Tafsil,
 * Moein and Order rows. Three date setters replace values older than twenty years with the current
 * time, so a default date never reaches the table. Navigation collections link rows stored
 * elsewhere. The four NotMapped lists hold line items in memory only and are not saved with the
 * row.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Aghsat;
using JallaLio.Entities.Details;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using SharedAccEntityFramworkPersistence.Entities.Accounting.ReservationClass;

namespace JallaLio.Entities;

[Table("Acc_Reception")]
public class Reception : IReception
{
  /// <summary>
  /// Backing fields for Modified, Date and DateSabt; each setter compares its value with a cutoff
  /// twenty years before the current local time.
  /// </summary>
  private DateTime _modified;
  private DateTime _date;
  private DateTime _dateSabt;
  [Key]
  public Guid Guid { get; set; }
  public bool? DeliveryStatus { get; set; }
  public bool IsChecked { get; set; }
  public ENSource Source { get; set; }

  public DateTime Modified
  {
    get => _modified;
    // A value older than the cutoff is replaced by DateTime.Now instead of being stored, for
    // example default(DateTime) on a newly built object. Any later value is kept unchanged.
    set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
  }

  public bool IsTemp { get; set; }
  public string AndroidIme { get; set; }
  public string CpuSerial { get; set; }

  public DateTime Date
  {
    get => _date;
    // Same rule as Modified: a Date older than twenty years becomes the current time when
    // assigned.
    set => _date = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
  }

  public DateTime DateSabt
  {
    get => _dateSabt;
    set => _dateSabt = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
  }
  [Required]
  public string Description { get; set; }
  public string HddSerial { get; set; }
  public int Id2 { get; set; }
  [Required]
  public string FullName { get; set; }
  public Guid TafsilGuid { get; set; }
  public Guid UserGuid { get; set; }
  public Guid MoeinGuid { get; set; }
  public string Ip { get; set; }
  public string LkSerial { get; set; }
  public int SanadNo { get; set; }
  public short SanadSt { get; set; }
  public decimal Sum { get; set; }
  public decimal SumNaghd { get; set; }
  public decimal SumBank { get; set; }
  public decimal SumCheck { get; set; }
  public decimal SumEnteghal { get; set; }
  public decimal AfterAccount { get; set; }
  public decimal BeforeAccount { get; set; }
  public bool Status { get; set; }
  public DependencyType DependencyType { get; set; }
  public ServerStatusForClient ServerStatus { get; set; }
  public DateTime? DeliveryDate { get; set; }
  public int DeliveryId { get; set; }
  public string DeliveryMessage { get; set; }
  public string DeliveryShortMessage { get; set; }
  public string HostRefrenced { get; set; }
  public PaymentMethod PaymentMethod { get; set; }
  public DateTime? TransferDate { get; set; }
  public short StatusId { get; set; }
  public DateTime? DateMoaser { get; set; }
  public string MetaData { get; set; }
  /// <summary>
  /// Required on a nullable DateTime makes Entity Framework map DateUtc as a non-nullable column,
  /// so a null here cannot be stored.
  /// </summary>
  [Required] public DateTime? DateUtc { get; set; }
  public Guid? OrderGuid { get; set; }
  public Document? OrderType { get; set; }
  public Guid? TafsilGuid2 { get; set; }
  public Guid? TafsilGuid3 { get; set; }

  /// <summary>
  /// These collections have no initializer, so they are null on a new object until something
  /// assigns or loads them.
  /// </summary>
  public ICollection<AghsatM> AghsatAshkhas { get; set; }
  public ICollection<ReceptionHavale> ReceptionHavaleItem { get; set; }
  public ICollection<ReceptionNaghd> ReceptionNaghdItem { get; set; }
  public ICollection<ReceptionCheck> ReceptionCheckMItem { get; set; }
  public ICollection<Resid> Resid { get; set; }
  public ICollection<BillMaster> BillMaster { get; set; }
  public ICollection<OpenInvoice> OpenInvoices { get; set; }
  public ICollection<Reservation> Reservation { get; set; }
  public Order OrderItem { get; set; }
  public Tafsil TafsilItem { get; set; }
  public Tafsil TafsilItem2 { get; set; }
  public Tafsil TafsilItem3 { get; set; }
  public Moein MoeinItem { get; set; }
  public Cashier CashierItem { get; set; }
  /// <summary>
  /// NotMapped keeps these lists out of the table. They start empty, so callers can add to them
  /// without a null check.
  /// </summary>
  [NotMapped] public List<ReceptionCheck> ListCheck { get; set; } = new();
  [NotMapped] public List<ReceptionNaghd> ListNaghd { get; set; } = new();
  [NotMapped] public List<ReceptionHavale> ListBank { get; set; } = new();
  [NotMapped] public List<Sanad_Det> ListEnteghal { get; set; } = new();

}
