/*
 * Maps one row of the Acc_Tafsil table as an Entity Framework entity keyed by Guid. It holds
 * scalar columns for name, code, status, delivery tracking, timestamps and a SumAghsat amount.
 * Most of the class is navigation collections, each gathering the rows of another entity that
 * point back at this Tafsil through one of its references. Where a type appears several times, as
 * Order, Pardakht, Sanad_Det or Vam do, the other entity holds several Tafsil references and each
 * can have its own collection. TafsilGroup, TafsilNumber and Vam in this document are among the
 * types that link back here.
 */
using JallaLio.Entities.Accounting.Aghsat;
using JallaLio.Entities.Accounting.Cheque;
using JallaLio.Entities.Accounting.Note;
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Entities.Details;
using JallaLio.Entities.Global;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception;
using SharedAccEntityFramworkPersistence.Entities.Accounting.ReservationClass;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    /// <summary>
    /// Name and Description are marked [Required], so EF validation rejects null for them and a
    /// generated schema makes those columns non-nullable; the other string properties here carry no
    /// such mark.
    /// </summary>
    [Table("Acc_Tafsil")]
    public class Tafsil : ITafsil, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }

        [Required]
        public string Name { get; set; }

        public long Code { get; set; }

        public bool Status { get; set; }

        [Required]
        public string Description { get; set; }
        public bool System { get; set; }
        /// <summary>
        /// DeliveryDate is nullable, so a row with no delivery time yet holds null rather than a
        /// default date; the same six members from ServerStatus to HostRefrenced also appear on
        /// TafsilGroup and UserAcc, the other IDeliverableEntity types in this document.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public Guid TafsilGroupGuid { get; set; }
        public HesabType HType { get; set; }
        public DateTime DateM { get; set; }
        public string SerializedData { get; set; }
        /// <summary>
        /// Modified and DateM are stored as given: unlike TafsilGroup and TafsilSelectedDetails
        /// there is no floor here, so an unset DateTime.MinValue is passed on unchanged.
        /// </summary>
        public DateTime Modified { get; set; }
        public decimal SumAghsat { get; set; }
        public int Version { get; set; }
        public bool IsSpecial { get; set; }
        /// <summary>
        /// Many collections share the type Order; each can be the inverse of a different Order
        /// reference, so an Order that reaches this Tafsil through two of its references shows up
        /// in two of these collections.
        /// </summary>
        public ICollection<Order> TafsilOrder { get; set; }
        public ICollection<AccountLog> AccountLogs { get; set; }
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
        /// DefaultFareOrder holds Cashier rows, not Order rows, and Cashiers below is a second
        /// Cashier collection, so Cashier can refer to Tafsil through two separate references.
        /// </summary>
        public ICollection<Cashier> DefaultFareOrder { get; set; }
        public ICollection<OrderDetail> ProductOrder { get; set; }
        public ICollection<Order> DiscountOrder { get; set; }
        public ICollection<TafsilNumber> TafsilNumber { get; set; }
        /// <summary>
        /// TafsilPardakht to TafsilPardakht3 and the four PardakhtCheckSh collections follow the
        /// same one-collection-per-reference pattern as the Order ones.
        /// </summary>
        public ICollection<Pardakht> TafsilPardakht { get; set; }
        public ICollection<Pardakht> TafsilPardakht2 { get; set; }
        public ICollection<Pardakht> TafsilPardakht3 { get; set; }
        public ICollection<PardakhtBank> PardakhtBank { get; set; }
        public ICollection<PardakhtNaghd> PardakhtNaghd { get; set; }
        public ICollection<PardakhtCheckSh> PardakhtCheckShA2re { get; set; }
        public ICollection<PardakhtCheckSh> PardakhtCheckShDebitA2re { get; set; }
        public ICollection<PardakhtCheckSh> PardakhtCheckShBank { get; set; }
        public ICollection<PardakhtCheckSh> PardakhtCheckShCredit { get; set; }
        public ICollection<PardakhtCheckM> PardakhtCheckMCredit { get; set; }
        public ICollection<Reception> TafsilReception { get; set; }
        public ICollection<Reception> TafsilReception2 { get; set; }
        public ICollection<Reception> TafsilReception3 { get; set; }
        public ICollection<ReceptionHavale> ReceptionHavale { get; set; }
        public ICollection<ReceptionNaghd> ReceptionNaghd { get; set; }
        public ICollection<ReceptionCheck> ReceptionCheck { get; set; }
        public ICollection<ReceptionCheck> DebitReceptionCheck { get; set; }
        public ICollection<ReceptionCheck> CreditReceptionCheck { get; set; }
        public ICollection<ReceptionCheck> VisitorReceptionCheck { get; set; }
        public ICollection<AghsatSh> AghsatShakhsi { get; set; }
        public ICollection<ChequeBook> ChequeBooks { get; set; }
        public ICollection<FareOrderCredit> FareOrderCredits { get; set; }
        public ICollection<GardeshTafsil> GardeshTafsils { get; set; }
        public ICollection<Kardex> Kardexes { get; set; }
        public ICollection<Kardex> KardexProductSide { get; set; }
        public ICollection<Lottery> Lotteries { get; set; }
        public ICollection<TolidFormulaHazine> TolidFormulaHaizne { get; set; }
        public ICollection<Resid> Resid { get; set; }
        /// <summary>
        /// SanadDet to SanadDet4 are four collections of Sanad_Det; ViewSanadDetail has four and
        /// ViewSanadDetailCover five, one for each way those types can point at a Tafsil.
        /// </summary>
        public ICollection<Sanad_Det> SanadDet { get; set; }
        public ICollection<Sanad_Det> SanadDet2 { get; set; }
        public ICollection<Sanad_Det> SanadDet3 { get; set; }
        public ICollection<Sanad_Det> SanadDet4 { get; set; }
        public ICollection<LotteryScore> LotteryScores { get; set; }
        public ICollection<PrdAnbarGardani> KasrDebit { get; set; }
        public ICollection<PrdAnbarGardani> KasrCredit { get; set; }
        public ICollection<PrdAnbarGardani> EzafeDebit { get; set; }
        public ICollection<PrdAnbarGardani> EzafeCredit { get; set; }
        public ICollection<TolidHazine> TolidHazine { get; set; }
        /// <summary>
        /// The six Vam collections match Vam's six Tafsil references, VamSepordeTafsil,
        /// VamGirandeTafsil and Zamen1 to Zamen4, so a Vam that names this Tafsil as Zamen2 is
        /// expected in VamZamen2.
        /// </summary>
        public ICollection<Vam> VamSepordeTafsil { get; set; }
        public ICollection<Vam> VamGirandeTafsil { get; set; }
        public ICollection<Vam> VamZamen1 { get; set; }
        public ICollection<Vam> VamZamen2 { get; set; }
        public ICollection<Vam> VamZamen3 { get; set; }
        public ICollection<Vam> VamZamen4 { get; set; }
        /// <summary>
        /// Written as Tolid.Tolid because inside namespace JallaLio.Entities.Accounting the bare
        /// name Tolid finds the child namespace before any using directive, so the type must be
        /// qualified; Note.Note below needs the same.
        /// </summary>
        public ICollection<Tolid.Tolid> Mavad { get; set; }
        public ICollection<Tolid.Tolid> Mahsol { get; set; }
        public ICollection<Cashier> Cashiers { get; set; }
        public ICollection<ViewSanadDetailCover> DebitViewSanadDetailCover { get; set; }
        public ICollection<ViewSanadDetailCover> CreditViewSanadDetailCover { get; set; }
        public ICollection<ViewSanadDetailCover> ViewSanadDetailCover2 { get; set; }
        public ICollection<ViewSanadDetailCover> ViewSanadDetailCover3 { get; set; }
        public ICollection<ViewSanadDetailCover> ViewSanadDetailCover4 { get; set; }
        public ICollection<PardakhtBank> PardakhtBankWage { get; set; }
        public ICollection<ReceptionHavale> ReceptionHavaleWage { get; set; }
        public ICollection<ReceptionChequeEntezami> ReceptionChequeEntezamiDebit { get; set; }
        public ICollection<ReceptionChequeEntezami> ReceptionChequeEntezamiCredit { get; set; }
        public ICollection<PardakhtChequeEntezami> PardakhtChequeEntezamiDebit { get; set; }
        public ICollection<PardakhtChequeEntezami> PardakhtChequeEntezamiCredit { get; set; }
        public ICollection<AccountClass> Accounts { get; set; }
        public ICollection<Receipt> Receipts { get; set; }
        public ICollection<Receipt> ReceiptsPresentor { get; set; }
        public ICollection<ChequeMOperation> ChequeMOperationDebit { get; set; }
        public ICollection<ChequeMOperation> ChequeMOperationCredit { get; set; }
        public ICollection<ChequeShOperation> ChequeShOperationDebit { get; set; }
        public ICollection<ChequeShOperation> ChequeShOperationCredit { get; set; }
        public ICollection<ViewSanadDetail> SanadDetails { get; set; }
        public ICollection<ViewSanadDetail> SanadDetails2 { get; set; }
        public ICollection<ViewSanadDetail> SanadDetails3 { get; set; }
        public ICollection<ViewSanadDetail> SanadDetails4 { get; set; }
        public ICollection<LastPrice> LastPrice { get; set; }
        public Customer Customer { get; set; }
        /// <summary>
        /// TafsilGroupItems and Customer are single references; TafsilGroupItems is the group side
        /// of the link whose collection on the group is TafsilGroup.TafsilRealtion.
        /// </summary>
        public TafsilGroup TafsilGroupItems { get; set; }
        /// <summary>
        /// Four DepotReceipt collections, source, destination, debit and credit, plus the two
        /// DepEnteghal ones below, keep each DepotReceipt or DepEnteghal reference to Tafsil in its
        /// own collection.
        /// </summary>
        public ICollection<DepotReceipt> SourceDepotReceipts { get; set; }
        public ICollection<DepotReceipt> DestinationDepotReceipts { get; set; }
        public ICollection<AghsatM_Group> AghsatGroup { get; set; }
        public ICollection<AghsatM_Group> CreditAghsatGroup { get; set; }
        public ICollection<AghsatM> CreditAghsat { get; set; }
        public ICollection<OpenInvoice> OpenInvoices { get; set; }
        public ICollection<Reservation> Reservation { get; set; }
        public ICollection<Note.Note> Notes { get; set; }

        public ICollection<TempBarcodePrint> TempBarcodePrint { get; set; }
        public ICollection<DepEnteghal> CreditDepEnteghal { get; set; }
        public ICollection<DepEnteghal> DebitDepEnteghal { get; set; }
        public ICollection<DepotReceipt> DepotReceiptsDebit { get; set; }
        public ICollection<DepotReceipt> DepotReceiptsCredit { get; set; }
        
    }
}
