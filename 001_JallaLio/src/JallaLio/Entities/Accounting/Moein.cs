/*
 * Stores the Moein level of the account tree in Acc_Moein. Each row belongs to one Kol through
 * KolGuid and Kol, and it is the account that many other entities refer to. Almost every other
 * member is a collection on the inverse side of a reference held by another entity type. The class
 * has no logic and no clamping: unlike on Kol, DateM and Modified are stored exactly as assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting.Aghsat;
using JallaLio.Entities.Accounting.Cheque;
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_Moein")]
    public class Moein: IMoein, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        [Required]
        public string Name { get; set; }
        public Guid KolGuid { get; set; }
        /// <summary>
        /// Code is a long here but an int on Kol and HesabGroup, so a Moein code can exceed the int
        /// range those levels allow.
        /// </summary>
        public long Code { get; set; }
        public bool Status { get; set; }
        [Required]
        public string Description { get; set; }
        public ENMahiat Mahiat { get; set; }
        public bool System { get; set; }
        public bool Peygiri { get; set; }
        public bool Tedadi { get; set; }
        public decimal Account { get; set; }
        public DateTime DateM { get; set; }
        public byte[] GardeshHesab { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// ServerStatus through HostRefrenced mirror the same members on Kol, the other
        /// IDeliverableEntity shown here.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        public ICollection<MoeinTafsilGroupRelations> MoeinTafsilLevelRelation { get; set; }
        /// <summary>
        /// Fifteen collections here hold Order rows. Entity Framework cannot pair several
        /// navigations between the same two types by convention alone, so each one must match a
        /// distinct Moein reference on Order.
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
        /// DefaultFareOrder is the only collection in this group that holds Cashier rows and not
        /// Order rows.
        /// </summary>
        public ICollection<Cashier> DefaultFareOrder { get; set; }
        public ICollection<Order> ProductOrder { get; set; }
        public ICollection<Order> ServiceOrder { get; set; }
        public ICollection<Order> DiscountOrder { get; set; }
        public ICollection<Pardakht> MoeinPardakht { get; set; }
        /// <summary>
        /// Both collections hold PardakhtBank rows, so a PardakhtBank row can point at this Moein
        /// through two different references.
        /// </summary>
        public ICollection<PardakhtBank> PardakhtBank { get; set; }
        public ICollection<PardakhtBank> PardakhtBankWage { get; set; }
        public ICollection<ReceptionHavale> ReceptionHavaleWage { get; set; }
        public ICollection<PardakhtNaghd> PardakhtNaghd { get; set; }
        /// <summary>
        /// Collections of one type, such as these three PardakhtCheckSh sets and the Debit/Credit
        /// pairs below, each match a separate reference on that type. A row appears in every set
        /// whose reference points at this Moein.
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
        public ICollection<AghsatSh> AghsatShakhsi { get; set; }
        /// <summary>
        /// FareOrderCredits and Kardexes are the only collections here of their types, and each of
        /// those types holds a single Moein reference, so each pair forms one relationship.
        /// </summary>
        public ICollection<FareOrderCredit> FareOrderCredits { get; set; }
        public ICollection<GardeshTafsil> GardeshTafsils { get; set; }
        public ICollection<Kardex> Kardexes { get; set; }
        public ICollection<TolidFormulaHazine> TolidFormulaHaizne { get; set; }
        public ICollection<Sanad_Det> SanadDet { get; set; }
        public ICollection<PrdAnbarGardani> KasrDebit { get; set; }
        public ICollection<PrdAnbarGardani> KasrCredit { get; set; }
        public ICollection<PrdAnbarGardani> EzafeDebit { get; set; }
        public ICollection<PrdAnbarGardani> EzafeCredit { get; set; }
        public ICollection<TolidHazine> TolidHazine { get; set; }
        public ICollection<Vam> VamGirandeMoein { get; set; }
        public ICollection<Vam> VamSepordeMoein { get; set; }
        public ICollection<CustomerGroup> CustomerGroups { get; set; }
        /// <summary>
        /// Mavad and Mahsol both hold Tolid.Tolid rows. The qualified name is needed because the
        /// bare name Tolid resolves to the Tolid namespace imported above.
        /// </summary>
        public ICollection<Tolid.Tolid> Mavad { get; set; }
        public ICollection<Tolid.Tolid> Mahsol { get; set; }
        public ICollection<ChequeMOperation> ChequeMOperationDebit { get; set; }
        public ICollection<ChequeMOperation> ChequeMOperationCredit { get; set; }
        public ICollection<ChequeShOperation> ChequeShOperationDebit { get; set; }
        public ICollection<ChequeShOperation> ChequeShOperationCredit { get; set; }
        public ICollection<ViewSanadDetail> SanadDetails { get; set; }
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad.ViewSanadDetailCover> DebitViewSanadDetailCover { get; set; }
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad.ViewSanadDetailCover> CreditViewSanadDetailCover { get; set; }
        public ICollection<ReceptionChequeEntezami> ReceptionChequeEntezamiDebit { get; set; }
        public ICollection<ReceptionChequeEntezami> ReceptionChequeEntezamiCredit { get; set; }
        public ICollection<PardakhtChequeEntezami> PardakhtChequeEntezamiDebit { get; set; }
        public ICollection<PardakhtChequeEntezami> PardakhtChequeEntezamiCredit { get; set; }
        public ICollection<AccountClass> Accounts { get; set; }
        public ICollection<AccountLog> AccountLogs { get; set; }
        public ICollection<AghsatM_Group> AghsatGroup { get; set; }
        public ICollection<AghsatM_Group> CreditAghsatGroup { get; set; }
        public ICollection<AghsatM> CreditAghsat { get; set; }
        /// <summary>
        /// Parent reference: KolGuid holds the parent id, and the matching collection on Kol is
        /// Moeins.
        /// </summary>
        public Kol Kol { get; set; }
        /// <summary>
        /// These two sets are the counterparts of DepEnteghal's CreditMoeinItem and DebitMoeinItem.
        /// Since those ids are nullable there, a header row may appear in neither set.
        /// </summary>
        public ICollection<DepEnteghal> CreditDepEnteghal { get; set; }
        public ICollection<DepEnteghal> DebitDepEnteghal { get; set; }
        public ICollection<DepotReceipt> DepotReceiptsDebit { get; set; }
        public ICollection<DepotReceipt> DepotReceiptsCredit { get; set; }
    }
}
