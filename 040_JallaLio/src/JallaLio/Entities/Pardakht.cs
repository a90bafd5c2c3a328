/*
 * Maps one record of the Acc_Pardakht table together with its related rows. Date, DateSabt and
 * Modified each run the same setter check, which replaces any value older than twenty years before
 * now with the current time. The Bank, CheckM, CheckSh, Naghd and Enteghal lists are not persisted
 * and start empty. The ICollection and reference navigations below them start null and must be
 * loaded or assigned before use. The same six delivery columns also appear on Product,
 * ProductGroup and ProductVahed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Aghsat;
using JallaLio.Entities.Details;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using PacketParser.Entities;
using PacketParser.Entities.Enums;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

[Table("Acc_Pardakht")]
public class Pardakht : IPardakht
{
    private DateTime _modified;
    private DateTime _date;
    private DateTime _dateSabt;

    #region database properties

    [Key]      public Guid            Guid { get; set; }
    public ENSource Source { get; set; }

    public DateTime Modified
    {
        get => _modified;
        // Unlike OrderAbad and ProductGroup, which clamp to the floor, a too-old value here
        // becomes DateTime.Now: setting DateTime.MinValue stores the moment of the call.
        set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
    }

    public decimal AfterAccount  { get; set; }
    public decimal BeforeAccount { get; set; }
    public bool    IsTemp        { get; set; }
    /// <summary>
    /// Defaults to true, so a new record starts with Status set unless it is changed.
    /// </summary>
    public bool    Status        { get; set; } = true;

    /// <summary>
    ///     IMEI for android devices
    /// </summary>
    public string AndroidIme { get; set; }

    [Required]
    public string FullName { get; set; }

    public string CpuSerial { get; set; }

    public DateTime Date
    {
        get => _date;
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
    public int    Id2       { get; set; }
    public Guid MoeinGuid { get; set; }

    public Guid TafsilGuid { get; set; }
    public Guid UserGuid   { get; set; }
    public string Ip        { get; set; }
    public bool   IsRead    { get; set; }
    public string LkSerial  { get; set; }
    public int SanadNo { get; set; }

    public SanadSt SanadSt { get; set; }

    /// <summary>
    /// Sum and the SumCheckM, SumCheckSh, SumEnteghal, SumBank and SumNaghd parts are independent
    /// columns; nothing in this class keeps Sum equal to them.
    /// </summary>
    public decimal Sum          { get; set; }
    public decimal SumCheckM    { get; set; }
    public decimal SumCheckSh   { get; set; }
    public decimal SumEnteghal  { get; set; }
    public decimal SumBank      { get; set; }
    public decimal SumNaghd     { get; set; }
    public DateTime? TransferDate { get; set; }

    #endregion

    #region navigation

    /// <summary>
    /// [NotMapped] keeps these lists out of the table; they are initialized so code can add to them
    /// on a new instance without a null check.
    /// </summary>
    [NotMapped] public List<PardakhtBank>    Bank      { get; set; } = new List<PardakhtBank>();
    [NotMapped] public List<PardakhtCheckM>  CheckM    { get; set; } = new List<PardakhtCheckM>();
    [NotMapped] public List<PardakhtCheckSh> CheckSh   { get; set; } = new List<PardakhtCheckSh>();
    [NotMapped] public List<PardakhtNaghd>   Naghd     { get; set; } = new List<PardakhtNaghd>();
    [NotMapped] public List<Sanad_Det>       Enteghal  { get; set; } = new List<Sanad_Det>();

    #endregion

    #region distributedData

    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string DeliveryMessage { get; set; }
    public string DeliveryShortMessage { get; set; }
    public string HostRefrenced { get; set; }

    #endregion
    /// <summary>
    /// = null! only silences the compiler's nullable warning; these properties are null at runtime
    /// until loaded or assigned.
    /// </summary>
    public ICollection<PardakhtBank> PardakhtBankItem { get; set; } = null!;
    public ICollection<PardakhtNaghd> PardakhtNaghdItem { get; set; } = null!;
    public ICollection<PardakhtCheckM> PardakhtCheckMItem { get; set; } = null!;
    public ICollection<PardakhtCheckSh> PardakhtCheckShItem { get; set; } = null!;

    public ICollection<AghsatSh> AghsatShakhsi { get; set; } = null!;
    public ICollection<Lottery> Lotteries { get; set; } = null!;
    public ICollection<Vam> Vam { get; set; } = null!;
    public Tafsil TafsilItem { get; set; } = null!;
    public Moein MoeinItem { get; set; } = null!;
    public Cashier CashierItem { get; set; } = null!;
    public ICollection<BillMaster> BillMaster { get; set; }
    public short StatusId { get; set; }
    public Order OrderItem { get; set; } = null!;
}
