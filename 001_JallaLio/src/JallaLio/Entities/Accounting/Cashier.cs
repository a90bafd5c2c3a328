/*
 * Maps a cashier account to the Acc_Cashier table through data-annotation attributes and exposes
 * it as an ICashier and an IDeliverableEntity. Scalar columns hold login data, a schedule kept as
 * text, settings, and nullable Guid links to other records. The collection properties are the
 * navigation side of one-to-many links from many accounting records back to a cashier. The
 * Modified setter clamps its input so no value older than twenty years before the current local
 * time is kept, and CashierTime lives only in memory while StrCashierTime is what gets stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting.Crm;
using JallaLio.Entities.Accounting.Note;
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Entities.Accounting.TozieLists;
using JallaLio.Entities.Accounting.Cheque;
using JallaLio.Entities.Accounting.Aghsat;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Factor;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception;
using SharedAccEntityFramworkPersistence.Entities.Accounting.ReservationClass;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Selection.ProductGroup;

namespace JallaLio.Entities.Accounting
{
    /// <summary>
    /// The attribute fixes the table name, so renaming the class does not change which table rows
    /// are read from or written to.
    /// </summary>
    [Table("Acc_Cashier")]
    public class Cashier : ICashier, IDeliverableEntity
    {
        /// <summary>
        /// Primary key of the row; CashiersLog carries a CashierGuid and a Cashier navigation that
        /// point back here.
        /// </summary>
        [Key]
        public Guid Guid { get; set; }
        public Guid UserGuid { get; set; }
        /// <summary>
        /// Backing field for Modified; in this class it is written only through the clamping setter
        /// below.
        /// </summary>
        [NotMapped]
        private DateTime _modified;
        public DateTime Modified
        {
            get => _modified;
            // Any value earlier than twenty years before the current local time is replaced by
            // that bound, and later values, including future ones, are kept as given. Example:
            // default(DateTime) or a value thirty years back is stored as now minus twenty years.
            // The bound moves with the clock, so the same input can be clamped on one call and
            // kept on a later one.
            set
            {
                var newv = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = newv;
            }
        }
        [Required]
        public string Name { get; set; }
        [Required]
        public string UserName { get; set; }
        /// <summary>
        /// Raw bytes of the password hash; this class neither computes nor checks it.
        /// </summary>
        public byte[] HashedPassword { get; set; }
        [Required]
        public string Description { get; set; }
        public DateTime DateM { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// ServerStatus, the Delivery* properties and HostRefrenced form the same group that
        /// CashiersLog carries, and both classes implement IDeliverableEntity.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// Not stored, so a list set here is gone after a save and reload; StrCashierTime below is
        /// the persisted column, and nothing in this class converts between the two.
        /// </summary>
        [NotMapped]
        public List<CashierTime> CashierTime { get; set; }
        /// <summary>
        /// Persisted text form of the cashier's times; it changes only when a caller sets it,
        /// independently of the CashierTime list.
        /// </summary>
        public string StrCashierTime { get; set; }
        public string Setting { get; set; }
        /// <summary>
        /// Nullable Guid links from SandoghGuid through DefaultCusGroup; a null value leaves that
        /// link unset rather than pointing at an empty key.
        /// </summary>
        public Guid? SandoghGuid { get; set; }
        public Guid? DepotGuid { get; set; }
        public Guid? VisitorGuid { get; set; }
        public Guid? BankGuid1 { get; set; }
        public Guid? BankGuid2 { get; set; }
        public Guid? BankGuid3 { get; set; }
        public Guid? BankGuid4 { get; set; }
        public Guid? CusGuid { get; set; }
        public Guid? DefaultCusGroup { get; set; }
        /// <summary>
        /// Four boolean access flags; nothing in this class ties them to the single Guid links
        /// above, so each is read on its own.
        /// </summary>
        public bool AllVisitorAccess { get; set; }
        public bool AllSandoghsAccess { get; set; }
        public bool AllDepotsAccess { get; set; }
        public bool AllBanksAccess { get; set; }
        public short LoginAccess { get; set; }
        public Guid? ReceptionSmsCustomerGuid { get; set; }
        public Guid? PardakhtSmsCustomerGuid { get; set; }
        /// <summary>
        /// FareMoeinGuid is a non-nullable Guid and always holds a value (Guid.Empty when never
        /// set), while FareTafsilGuid may be null; their names match the FareMoeinItem and
        /// FareTafsilItem navigations at the end.
        /// </summary>
        public Guid FareMoeinGuid { get; set; }
        public Guid? FareTafsilGuid { get; set; }
        /// <summary>
        /// Raw byte blob; its format is not defined in this class.
        /// </summary>
        public byte[] SideBarMenu { get; set; }
        /// <summary>
        /// Navigation collections from here down each list records of another entity that belong to
        /// this cashier; they stay null unless a query loads them or a caller assigns them.
        /// </summary>
        public ICollection<CallingLine> CallingLines { get; set; }
        public ICollection<CashiersLog> CashiersLogs { get; set; }
        public ICollection<Lottery> Lotteries { get; set; }
        public ICollection<ShortCut> ShortCuts { get; set; }
        public ICollection<Tolid.Tolid> Tolid { get; set; }
        public ICollection<TolidSummary> TolidSummary { get; set; }
        public ICollection<LotteryScore> LotteryScores { get; set; }
        public ICollection<Note.Note> Notes { get; set; }
        public ICollection<Order> CashierOrder { get; set; }
        public ICollection<PardakhtCheckSh> CashierPardakhtCheckSh { get; set; }
        public ICollection<ReceptionCheck> CashierReceptionCheck { get; set; }
        public ICollection<Pardakht> CashierPardakht { get; set; }
        public ICollection<AghsatSh> AghsatShs { get; set; }
        public ICollection<TafsilSelected> CusSelecteds { get; set; }
        public ICollection<DepEnteghal> DepEnteghals { get; set; }
        public ICollection<Kardex> Kardexs { get; set; }
        public ICollection<PrdAnbarGardani> PrdAnbarGardanis { get; set; }
        public ICollection<PrdSelected> PrdSelecteds { get; set; }
        public ICollection<Reception> Receptions { get; set; }
        public ICollection<Sanads> SanadItems { get; set; }
        public ICollection<GardeshTafsil> GardeshTafsils { get; set; }
        public ICollection<ChequeMOperation> ChequeMOperation { get; set; }
        public ICollection<SanadStatusLog> SanadStatusLog { get; set; }
        public ICollection<ChequeShOperation> ChequeShOperation { get; set; }
        public ICollection<TozieList> TozieLists { get; set; }
        public ICollection<ViewSanadDetail> SanadDetails { get; set; }
        public ICollection<ProductGroupSelected> ProductGroupSelected { get; set; }
        public ICollection<Resid> Resid { get; set; }
        public ICollection<ViewSanadDetailCover> ViewSanadDetailCover { get; set; }
        public ICollection<ReceptionChequeEntezami> ReceptionChequeEntezami { get; set; }
        public ICollection<PardakhtChequeEntezami> PardakhtChequeEntezami { get; set; }
        public ICollection<CouponDiscount> CouponDiscounts { get; set; }
        public ICollection<BillMaster> BillMaster { get; set; }
        /// <summary>
        /// Written with its full namespace, which selects the SharedAccEntityFramworkPersistence
        /// type rather than any same-named type in the imported JallaLio.Entities.Accounting.Crm
        /// namespace.
        /// </summary>
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.Crm.CallingLogDetail> CallingLogDetail { get; set; }
        public ICollection<SanadStatusReportUpdates> SanadStatusReportUpdates { get; set; }
        public ICollection<DepotReceipt> DepotReceipts { get; set; }
        public ICollection<AghsatM_Group> AghsatGroup { get; set; }
        public ICollection<OpenInvoice> OpenInvoices { get; set; }
        public ICollection<Reservation> Reservation { get; set; }
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Accounting.Evaluation> Evaluation { get; set; }
        /// <summary>
        /// Reference navigations to single related rows; none carries a [ForeignKey] attribute, so
        /// the key each one uses comes from naming or model configuration.
        /// </summary>
        public UserAcc UserItem { get; set; }
        public Tafsil Customer { get; set; }
        public Tafsil FareTafsilItem { get; set; }
        public Moein FareMoeinItem { get; set; }
    }
}
