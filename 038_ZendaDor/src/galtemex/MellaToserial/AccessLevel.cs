using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;

namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class AccessLevel : SerializableOfAccessLevel {
        
        private AghsatAccess aghsatField;
        
        private AmaniSadereAccess amaniSadereField;
        
        private AmaniVaredeAccess amaniVaredeField;
        
        private AnbarGardaniAccess anbarGardaniField;
        
        private BackBuyAccess backBuyField;
        
        private BackSellAccess backSellField;
        
        private BankAccess bankField;
        
        private BardashtAccess bardashtField;
        
        private BuyAccess buyField;
        
        private CheckAccess checkField;
        
        private CustomerAccess customersField;
        
        private DasteCheckAccess dasteCheckField;
        
        private DepotAccess depotField;
        
        private EmkanatAccess emkanatField;
        
        private ForoshgahInternetiAccess foroshgahInternetiField;
        
        private Gozaresh_PoyaAccess gozaresh_PoyaField;
        
        private HavaleBeyneAnbarAccess havaleBeyneAnbarField;
        
        private HazineAccess hazineField;
        
        private HesabAccess hesabField;
        
        private ManualSanadAccess manualSanadField;
        
        private PardakhtAccess pardakhtField;
        
        private PayamakAccess payamakField;

        private PishFactor pishFacotrField;

        private ProductAccess productField;
        
        private ReceptionAccess receptionField;
        
        private ReportsAccess reportsField;
        
        private ResidAccess residField;
        
        private SandoghAccess sandoghField;
        
        private SellAccess sellField;
        
        private ServicesAccess servicesField;
        
        private TolidAccess tolidField;
        
        private ToolsAccess toolsField;
        
        private UserAccess userField;
        
        private ZayeatAccess zayeatField;
        
        private short[] prdGroupListField;
        
        private short[] tafsilGroupListField;
        
        private System.Guid[] prdGroupListGuidField;
        
        private System.Guid[] tafsilGroupListGuidField;
        
        public AghsatAccess Aghsat {
            get {
                return this.aghsatField;
            }
            set {
                this.aghsatField = value;
            }
        }
        
        public AmaniSadereAccess AmaniSadere {
            get {
                return this.amaniSadereField;
            }
            set {
                this.amaniSadereField = value;
            }
        }
        
        public AmaniVaredeAccess AmaniVarede {
            get {
                return this.amaniVaredeField;
            }
            set {
                this.amaniVaredeField = value;
            }
        }
        
        public AnbarGardaniAccess AnbarGardani {
            get {
                return this.anbarGardaniField;
            }
            set {
                this.anbarGardaniField = value;
            }
        }
        
        public BackBuyAccess BackBuy {
            get {
                return this.backBuyField;
            }
            set {
                this.backBuyField = value;
            }
        }
        
        public BackSellAccess BackSell {
            get {
                return this.backSellField;
            }
            set {
                this.backSellField = value;
            }
        }
        
        public BankAccess Bank {
            get {
                return this.bankField;
            }
            set {
                this.bankField = value;
            }
        }
        
        public BardashtAccess Bardasht {
            get {
                return this.bardashtField;
            }
            set {
                this.bardashtField = value;
            }
        }
        
        public BuyAccess Buy {
            get {
                return this.buyField;
            }
            set {
                this.buyField = value;
            }
        }
        
        public CheckAccess Check {
            get {
                return this.checkField;
            }
            set {
                this.checkField = value;
            }
        }
        
        public CustomerAccess Customers {
            get {
                return this.customersField;
            }
            set {
                this.customersField = value;
            }
        }
        
        public DasteCheckAccess DasteCheck {
            get {
                return this.dasteCheckField;
            }
            set {
                this.dasteCheckField = value;
            }
        }
        
        public DepotAccess Depot {
            get {
                return this.depotField;
            }
            set {
                this.depotField = value;
            }
        }
        
        public EmkanatAccess Emkanat {
            get {
                return this.emkanatField;
            }
            set {
                this.emkanatField = value;
            }
        }
        
        public ForoshgahInternetiAccess ForoshgahInterneti {
            get {
                return this.foroshgahInternetiField;
            }
            set {
                this.foroshgahInternetiField = value;
            }
        }
        
        public Gozaresh_PoyaAccess Gozaresh_Poya {
            get {
                return this.gozaresh_PoyaField;
            }
            set {
                this.gozaresh_PoyaField = value;
            }
        }
        
        public HavaleBeyneAnbarAccess HavaleBeyneAnbar {
            get {
                return this.havaleBeyneAnbarField;
            }
            set {
                this.havaleBeyneAnbarField = value;
            }
        }
        
        public HazineAccess Hazine {
            get {
                return this.hazineField;
            }
            set {
                this.hazineField = value;
            }
        }
        
        public HesabAccess Hesab {
            get {
                return this.hesabField;
            }
            set {
                this.hesabField = value;
            }
        }
        
        public ManualSanadAccess ManualSanad {
            get {
                return this.manualSanadField;
            }
            set {
                this.manualSanadField = value;
            }
        }
        
        public PardakhtAccess Pardakht {
            get {
                return this.pardakhtField;
            }
            set {
                this.pardakhtField = value;
            }
        }
        
        public PayamakAccess Payamak {
            get {
                return this.payamakField;
            }
            set {
                this.payamakField = value;
            }
        }

        public PishFactor PishFacotr {
            get {
                return this.pishFacotrField;
            }
            set {
                this.pishFacotrField = value;
            }
        }

        public ProductAccess Product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
            }
        }
        
        public ReceptionAccess Reception {
            get {
                return this.receptionField;
            }
            set {
                this.receptionField = value;
            }
        }
        
        public ReportsAccess Reports {
            get {
                return this.reportsField;
            }
            set {
                this.reportsField = value;
            }
        }
        
        public ResidAccess Resid {
            get {
                return this.residField;
            }
            set {
                this.residField = value;
            }
        }
        
        public SandoghAccess Sandogh {
            get {
                return this.sandoghField;
            }
            set {
                this.sandoghField = value;
            }
        }
        
        public SellAccess Sell {
            get {
                return this.sellField;
            }
            set {
                this.sellField = value;
            }
        }
        
        public ServicesAccess Services {
            get {
                return this.servicesField;
            }
            set {
                this.servicesField = value;
            }
        }
        
        public TolidAccess Tolid {
            get {
                return this.tolidField;
            }
            set {
                this.tolidField = value;
            }
        }
        
        public ToolsAccess Tools {
            get {
                return this.toolsField;
            }
            set {
                this.toolsField = value;
            }
        }
        
        public UserAccess User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        public ZayeatAccess Zayeat {
            get {
                return this.zayeatField;
            }
            set {
                this.zayeatField = value;
            }
        }
        
        public short[] PrdGroupList {
            get {
                return this.prdGroupListField;
            }
            set {
                this.prdGroupListField = value;
            }
        }
        
        public short[] TafsilGroupList {
            get {
                return this.tafsilGroupListField;
            }
            set {
                this.tafsilGroupListField = value;
            }
        }
        
        public System.Guid[] PrdGroupListGuid {
            get {
                return this.prdGroupListGuidField;
            }
            set {
                this.prdGroupListGuidField = value;
            }
        }
        
        public System.Guid[] TafsilGroupListGuid {
            get {
                return this.tafsilGroupListGuidField;
            }
            set {
                this.tafsilGroupListGuidField = value;
            }
        }
    }
}
