using Newtonsoft.Json;
using PacketParser.Access.DefaultSanadKardex;
using PacketParser.Access.Orders;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PacketParser.Access
{
    /// <summary>
    /// Everything one accounting user may do: one part per kind of document or list (each part
    /// grants all of its permissions until they are turned off), the product and Tafsil groups the
    /// user is limited to, and the defaults its new documents get. It travels and is stored as
    /// JSON inside the user record.
    /// </summary>
    public class AccessLevel : Serializable<AccessLevel>
    {
        #region Documents

        public SellAccess Sell { get; set; } = new SellAccess();
        public BuyAccess Buy { get; set; } = new BuyAccess();
        public BackSellAccess BackSell { get; set; } = new BackSellAccess();
        public BackBuyAccess BackBuy { get; set; } = new BackBuyAccess();
        public PishFactorAccess PishFacotr { get; set; } = new PishFactorAccess();

        /// <summary>
        /// The pro-forma part under its other name; the same object as PishFacotr.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public PishFactorAccess PishFactor { get => PishFacotr; set => PishFacotr = value; }

        public PreBuyAccess PreBuy { get; set; } = new PreBuyAccess();
        public ZayeatAccess Zayeat { get; set; } = new ZayeatAccess();
        public AmaniSadereAccess AmaniSadere { get; set; } = new AmaniSadereAccess();
        public AmaniVaredeAccess AmaniVarede { get; set; } = new AmaniVaredeAccess();
        public AnbarGardaniAccess AnbarGardani { get; set; } = new AnbarGardaniAccess();
        public HavaleBeyneAnbarAccess HavaleBeyneAnbar { get; set; } = new HavaleBeyneAnbarAccess();
        public DepotHavaleAccess DepotHavale { get; set; } = new DepotHavaleAccess();
        public DepotReceiptAccess DepotReceipt { get; set; } = new DepotReceiptAccess();
        public ResidAccess Resid { get; set; } = new ResidAccess();
        public TolidAccess Tolid { get; set; } = new TolidAccess();
        public ReceptionAccess Reception { get; set; } = new ReceptionAccess();
        public PardakhtAccess Pardakht { get; set; } = new PardakhtAccess();
        public ManualSanadAccess ManualSanad { get; set; } = new ManualSanadAccess();
        public SanadStatusReportAccess SanadStatus { get; set; } = new SanadStatusReportAccess();
        public TaxServiceAccess TaxService { get; set; } = new TaxServiceAccess();

        #endregion

        #region Treasury and accounts

        public BankAccess Bank { get; set; } = new BankAccess();
        public SandoghAccess Sandogh { get; set; } = new SandoghAccess();
        public CheckAccess Check { get; set; } = new CheckAccess();
        public DasteCheckAccess DasteCheck { get; set; } = new DasteCheckAccess();
        public BardashtAccess Bardasht { get; set; } = new BardashtAccess();
        public HazineAccess Hazine { get; set; } = new HazineAccess();
        public HesabAccess Hesab { get; set; } = new HesabAccess();
        public AghsatAccess Aghsat { get; set; } = new AghsatAccess();
        public WageAccess Wage { get; set; } = new WageAccess();
        public DecimalAccess Decimal { get; set; } = new DecimalAccess();
        public ReportsAccess Reports { get; set; } = new ReportsAccess();

        #endregion

        #region Lists

        public CustomerAccess Customers { get; set; } = new CustomerAccess();
        public CustomerRoleAccess CustomerRole { get; set; } = new CustomerRoleAccess();
        public ProductAccess Product { get; set; } = new ProductAccess();
        public ProductGroupAccess ProductGroup { get; set; } = new ProductGroupAccess();
        public ProductVariationAccess ProductVariation { get; set; } = new ProductVariationAccess();
        public ServicesAccess Services { get; set; } = new ServicesAccess();
        public DepotAccess Depot { get; set; } = new DepotAccess();
        public VisitAccess Visit { get; set; } = new VisitAccess();

        #endregion

        #region Others

        public UserAccess User { get; set; } = new UserAccess();
        public PayamakAccess Payamak { get; set; } = new PayamakAccess();
        public ForoshgahInternetiAccess ForoshgahInterneti { get; set; } = new ForoshgahInternetiAccess();
        public Gozaresh_PoyaAccess Gozaresh_Poya { get; set; } = new Gozaresh_PoyaAccess();
        public EmkanatAccess Emkanat { get; set; } = new EmkanatAccess();
        public ToolsAccess Tools { get; set; } = new ToolsAccess();
        public CrmAccess Crm { get; set; } = new CrmAccess();
        public EvaluationAccess Evaluation { get; set; } = new EvaluationAccess();
        public SarNakhAccess SarNakh { get; set; } = new SarNakhAccess();
        public Ticket.TicketAccess TicketAccess { get; set; } = new Ticket.TicketAccess();

        /// <summary>
        /// The user sees the dashboard on the main window; the main window's background then stays
        /// the default picture.
        /// </summary>
        public bool DashboardAccess { get; set; }

        /// <summary>
        /// The user sees the notifications (reminders) icon and list on the main window.
        /// </summary>
        public bool MainNotificationAccess { get; set; }

        #endregion

        #region Limits and defaults

        /// <summary>
        /// When not empty, the user sees only the products of these groups (old numeric ids).
        /// </summary>
        public List<short> PrdGroupList { get; set; } = new List<short>();

        /// <summary>
        /// When not empty, the user sees only the products of these groups.
        /// </summary>
        public List<Guid> PrdGroupListGuid { get; set; } = new List<Guid>();

        /// <summary>
        /// When not empty, the user sees only the Tafsil accounts of these groups (old numeric ids).
        /// </summary>
        public List<short> TafsilGroupList { get; set; } = new List<short>();

        public List<Guid> TafsilGroupGuid { get; set; } = new List<Guid>();

        /// <summary>
        /// The Tafsil groups the user is limited to, without the groups implied by its other
        /// settings.
        /// </summary>
        public List<Guid> TafsilGroupJustListGuid { get; set; } = new List<Guid>();

        /// <summary>
        /// When not empty, the user may sell only at these price levels.
        /// </summary>
        public List<Guid> PrdPriceLevelListGuid { get; set; } = new List<Guid>();

        public List<clsKardexAccess> KardexAccessList { get; set; } = new List<clsKardexAccess>();

        /// <summary>The user's access to the kardex of all goods (type App), set on the user window's kardex page; null until set.</summary>
        public clsKardexAccess DefaultKardexAccess { get; set; }

        /// <summary>
        /// The card readers (PC-POS) the user may take payments with.
        /// </summary>
        public List<Guid> ListPosDeviceUid { get; set; } = new List<Guid>();

        public DecimalSettings DecimalSetting { get; set; } = new DecimalSettings();
        public UserDefaultSanadKardexSettings DefaultSanadKardex { get; set; } = new UserDefaultSanadKardexSettings();

        /// <summary>The user sees the currency dashboard on the main window.</summary>
        public bool CurrencyDashboardAccess { get; set; }

        /// <summary>The user receives the currency (and gold) information.</summary>
        public bool GoldAndCurrencyAccess { get; set; }

        /// <summary>What saving or editing an inactive product in a sales invoice gives: an error, a warning or nothing.</summary>
        public ReturnedState DisableProductInOrderSell { get; set; }

        /// <summary>The cashiers (sales points) the user group may work with.</summary>
        public List<WebCashier> AccessCashierList { get; set; } = new List<WebCashier>();

        /// <summary>The product group the user window's first group picker stands on.</summary>
        public Guid ProductDefaultGroup { get; set; }

        /// <summary>The product group the user window's second group picker stands on.</summary>
        public Guid AddProductDefaultGroup { get; set; }

        /// <summary>The second stock-record access list of the user window.</summary>
        public List<clsKardexAccess> AddKardexAccessList { get; set; } = new List<clsKardexAccess>();

        /// <summary>The third stock-record access list of the user window.</summary>
        public List<clsKardexAccess> RecycleKardexAccessList { get; set; } = new List<clsKardexAccess>();

        #endregion
    }
}
