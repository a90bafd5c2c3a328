/*
 * Maps one row of the Acc_Moein table to an entity implementing IMoein. The row holds a Guid key,
 * a name, a code and flags, a decimal Account value, a modification stamp and a set of delivery
 * fields. Each row belongs to one Kol, named by both KolGuid and the Kol reference. The long list
 * of collections is the other end of relations in which Order, Pardakht, Reception, cheque, Sanad,
 * Vam, Tolid and other records point back at this entity, often through several separate
 * references such as debit and credit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting.Aghsat;
using JallaLio.Entities.Accounting.Cheque;
using JallaLio.Entities.Accounting.CustomerGrouping;
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;

#nullable enable
namespace JallaLio.Entities.Accounting;

[Table("Acc_Moein")]
public class Moein : IMoein
{
    /// <summary>
    /// [Key] sits above the #region line but still applies to Guid, because region directives are
    /// not part of the syntax. Putting any other member between this attribute and Guid would move
    /// the key to that member.
    /// </summary>
    [Key]
    #region Implementation of IHasGuid

    public Guid Guid { get; set; }

    #endregion

    #region Implementation of IMoein

    /// <summary>
    /// Name and Description carry [Required], so they map to non-null columns. Neither has an
    /// initializer, so a new instance holds null in both until they are set.
    /// </summary>
    [Required] public string Name { get; set; }
    /// <summary>
    /// KolGuid names the same parent as the Kol reference at the end of the class; when both are
    /// set on one entity they should point to the same Kol.
    /// </summary>
    public Guid KolGuid { get; set; }

    public long Code { get; set; }

    public bool Status { get; set; }

    [Required] public string Description { get; set; }

    public ENMahiat Mahiat { get; set; }

    public bool System { get; set; }

    public bool Peygiri { get; set; }

    public bool Tedadi { get; set; }

    public decimal Account { get; set; }

    public DateTime DateM { get; set; }

    #endregion

    /// <summary>
    /// Stored as a raw byte array with no size limit or structure given here; it stays null on a
    /// new instance until assigned.
    /// </summary>
    public byte[] GardeshHesab { get; set; }

    #region Implementation of IHasModified

    public DateTime Modified { get; set; }

    #endregion

    #region Implementation of IDeliverableEntity

    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }

    public int DeliveryId { get; set; }

    public string? DeliveryMessage { get; set; }

    public string? DeliveryShortMessage { get; set; }

    public string? HostRefrenced { get; set; }

    #endregion

    #region Navigation

    /// <summary>
    /// Holds the MoeinTafsilGroupRelations rows whose MoeinGuid and MoeinItem point at this entity,
    /// each with its own Level.
    /// </summary>
    public ICollection<MoeinTafsilGroupRelations> MoeinTafsilLevelRelation { get; set; }
    /// <summary>
    /// Order refers to Moein through several separate references, so each of these Order
    /// collections is the inverse of a different one. Entity Framework cannot pair several
    /// relations between the same two types by convention, so each collection must be matched to
    /// its reference explicitly. None of the collections here is initialized, so each is null until
    /// loaded or assigned.
    /// </summary>
    public ICollection<Order> MoeinOrder { get; set; }
    public ICollection<Order> B1Order { get; set; }
    public ICollection<Order> B2Order { get; set; }
    public ICollection<Order> B3Order { get; set; }
    public ICollection<Order> B4Order { get; set; }
    public ICollection<Order> Hazine1Order { get; set; }
    public ICollection<Order> Hazine2Order { get; set; }
    public ICollection<Order> Hazine3Order { get; set; }
    public ICollection<Order> Hazine4Order { get; set; }
    public ICollection<Order> TaxOrder { get; set; }
    public ICollection<Order> AvarezOrder { get; set; }
    public ICollection<Order> FareOrder { get; set; }
    /// <summary>
    /// Holds Cashier rows, not Order rows, even though it sits among the Order collections.
    /// </summary>
    public ICollection<Cashier> DefaultFareOrder { get; set; }
    public ICollection<Order> ProductOrder { get; set; }
    public ICollection<Order> DiscountOrder { get; set; }
    public ICollection<Pardakht> MoeinPardakht { get; set; }
    /// <summary>
    /// PardakhtBank and PardakhtBankWage are two distinct relations from PardakhtBank, so one
    /// PardakhtBank row can appear in both.
    /// </summary>
    public ICollection<PardakhtBank> PardakhtBank { get; set; }
    public ICollection<PardakhtBank> PardakhtBankWage { get; set; }
    public ICollection<ReceptionHavale> ReceptionHavaleWage { get; set; }
    public ICollection<PardakhtNaghd> PardakhtNaghd { get; set; }
    /// <summary>
    /// Three PardakhtCheckSh relations end here; a single cheque row shows up in each collection
    /// whose reference points to this Moein.
    /// </summary>
    public ICollection<PardakhtCheckSh> PardakhtCheckShA2re { get; set; }
    public ICollection<PardakhtCheckSh> PardakhtCheckShDebitA2re { get; set; }
    public ICollection<PardakhtCheckSh> PardakhtCheckShCredit { get; set; }
    public ICollection<PardakhtCheckM> PardakhtCheckMCredit { get; set; }
    public ICollection<Reception> MoeinReception { get; set; }
    public ICollection<ReceptionHavale> ReceptionHavale { get; set; }
    public ICollection<ReceptionNaghd> ReceptionNaghd { get; set; }
    public ICollection<ReceptionCheck> ReceptionCheck { get; set; }
    public ICollection<ReceptionCheck> DebitReceptionCheck { get; set; }
    public ICollection<ReceptionCheck> CreditReceptionCheck { get; set; }
    public ICollection<Sanad_Det> SanadDet { get; set; }
    public ICollection<AghsatM> AghsatAshkhas { get; set; }
    public ICollection<AghsatSh> AghsatShakhsi { get; set; }
    public ICollection<FareOrderCredit> FareOrderCredits { get; set; }
    public ICollection<GardeshTafsil> GardeshTafsils { get; set; }
    public ICollection<Kardex> Kardexes { get; set; }
    public ICollection<TolidFormulaHazine> TolidFormulaHaizne { get; set; }
    /// <summary>
    /// These four match the four required Moein references on PrdAnbarGardani: KasrDebitMoein,
    /// KasrCreditMoein, EzafeDebitMoein and EzafeCreditMoein. A header whose references share one
    /// Moein appears in several of these collections at once.
    /// </summary>
    public ICollection<PrdAnbarGardani> KasrDebit { get; set; }
    public ICollection<PrdAnbarGardani> KasrCredit { get; set; }
    public ICollection<PrdAnbarGardani> EzafeDebit { get; set; }
    public ICollection<PrdAnbarGardani> EzafeCredit { get; set; }
    public ICollection<TolidHazine> TolidHazine { get; set; }
    public ICollection<Vam> VamGirandeMoein { get; set; }
    public ICollection<Vam> VamSepordeMoein { get; set; }
    public ICollection<Vam> Vam { get; set; }
    public ICollection<CustomerGroup> CustomerGroups { get; set; }
    /// <summary>
    /// Mavad and Mahsol are two distinct relations from the same Tolid type.
    /// </summary>
    public ICollection<Entities.Accounting.Tolid.Tolid> Mavad { get; set; }
    public ICollection<Entities.Accounting.Tolid.Tolid> Mahsol { get; set; }
    public ICollection<ChequeMOperation> ChequeMOperationDebit { get; set; }
    public ICollection<ChequeMOperation> ChequeMOperationCredit { get; set; }
    public ICollection<ChequeShOperation> ChequeShOperationDebit { get; set; }
    public ICollection<ChequeShOperation> ChequeShOperationCredit { get; set; }
    public ICollection<ViewSanadDetail> SanadDetails { get; set; }
    public ICollection<ViewSanadDetailCover> DebitViewSanadDetailCover { get; set; }
    public ICollection<ViewSanadDetailCover> CreditViewSanadDetailCover { get; set; }
    public ICollection<ReceptionChequeEntezami> ReceptionChequeEntezamiDebit { get; set; }
    public ICollection<ReceptionChequeEntezami> ReceptionChequeEntezamiCredit { get; set; }
    public ICollection<PardakhtChequeEntezami> PardakhtChequeEntezamiDebit { get; set; }
    public ICollection<PardakhtChequeEntezami> PardakhtChequeEntezamiCredit { get; set; }
    public ICollection<AccountClass> Accounts { get; set; }
    public ICollection<AccountLog> AccountLogs { get; set; }
    public Kol Kol { get; set; }

    #endregion
}
