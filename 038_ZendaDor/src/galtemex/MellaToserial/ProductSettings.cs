namespace ZendaDor.galtemex.MellaToserial {
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public class ProductSettings {

        private string pRD_MessageNoPriceField;

        private bool pRDSite_JustMojoodField;

        private ProductsSpecialSettings[] customListPrdForAndroidField;

        private ProductsSpecialSettings[] customListField;

        private EnPriceType pRDSite_DefPriceField;

        private float sell_Discount_1Field;

        private float sell_Discount_2Field;

        private float sell_Discount_3Field;

        private float sell_Discount_4Field;

        private float sell_Discount_5Field;

        private float sell_Discount_6Field;

        private float sell_Discount_7Field;

        private float sell_Discount_8Field;

        private string technicalInfo1NameField;

        private string technicalInfo2NameField;

        private string technicalInfo3NameField;

        private string technicalInfo4NameField;

        private string technicalInfo5NameField;

        private string technicalInfo6NameField;

        private string technicalInfo7NameField;

        private string technicalInfo8NameField;

        private string sell1NameField;

        private string sell2NameField;

        private string sell3NameField;

        private string sell4NameField;

        private string sell5NameField;

        private string sell6NameField;

        private string sell7NameField;

        private string sell8NameField;

        private string buy1NameField;

        private string buy2NameField;

        private string buy3NameField;

        private BarCodeSettings barcodeSettingsField;

        private string serial_CaptionField;

        private bool sell1PRDGridField;

        private bool sell2PRDGridField;

        private bool sell3PRDGridField;

        private bool sell4PRDGridField;

        private bool sell5PRDGridField;

        private bool sell6PRDGridField;

        private bool sell7PRDGridField;

        private bool sell8PRDGridField;

        private bool sell1PRDFactorField;

        private bool sell2PRDFactorField;

        private bool sell1AnbarGridField;

        private bool sell2AnbarGridField;

        private bool sell3AnbarGridField;

        private bool sell4AnbarGridField;

        private bool sell5AnbarGridField;

        private bool sell6AnbarGridField;

        private bool sell7AnbarGridField;

        private bool sell8AnbarGridField;

        private bool buy1ShowPRDGridField;

        private bool buy2ShowPRDGridField;

        private bool buy3ShowPRDGridField;

        private bool t1EnableField;

        private bool t2EnableField;

        private bool t3EnableField;

        private bool t4EnableField;

        private bool t5EnableField;

        private bool t6EnableField;

        private bool t7EnableField;

        private bool t8EnableField;

        private bool tSEnableField;

        private bool tSShowField;

        private bool tSAutoTakmilField;

        private bool picEnableField;

        private bool fullScreenField;

        private short productsMainWField;

        private short productsMainHField;

        private bool pRDCodeField;

        private bool autoSellAfterBuyField;

        private bool chandVahediField;

        private int productsMainTopField;

        private string residT1NameField;

        private string residT2NameField;

        private string residT3NameField;

        private string residT4NameField;

        private string residT5NameField;

        private EnPriceType websitePriceField;

        private WebsitePriceDiscount websitePriceDiscountedField;

        public ProductSettings() {
            this.sell_Discount_1Field = ((float)(1));
            this.sell_Discount_2Field = ((float)(1));
            this.sell_Discount_3Field = ((float)(1));
            this.sell_Discount_4Field = ((float)(1));
            this.sell_Discount_5Field = ((float)(1));
            this.sell_Discount_6Field = ((float)(1));
            this.sell_Discount_7Field = ((float)(1));
            this.sell_Discount_8Field = ((float)(1));
        }

        public string PRD_MessageNoPrice {
            get {
                return this.pRD_MessageNoPriceField;
            }
            set {
                this.pRD_MessageNoPriceField = value;
            }
        }

        public bool PRDSite_JustMojood {
            get {
                return this.pRDSite_JustMojoodField;
            }
            set {
                this.pRDSite_JustMojoodField = value;
            }
        }

        public ProductsSpecialSettings[] CustomListPrdForAndroid {
            get {
                return this.customListPrdForAndroidField;
            }
            set {
                this.customListPrdForAndroidField = value;
            }
        }

        public ProductsSpecialSettings[] CustomList {
            get {
                return this.customListField;
            }
            set {
                this.customListField = value;
            }
        }

        public EnPriceType PRDSite_DefPrice {
            get {
                return this.pRDSite_DefPriceField;
            }
            set {
                this.pRDSite_DefPriceField = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float Sell_Discount_1 {
            get {
                return this.sell_Discount_1Field;
            }
            set {
                this.sell_Discount_1Field = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float Sell_Discount_2 {
            get {
                return this.sell_Discount_2Field;
            }
            set {
                this.sell_Discount_2Field = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float Sell_Discount_3 {
            get {
                return this.sell_Discount_3Field;
            }
            set {
                this.sell_Discount_3Field = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float Sell_Discount_4 {
            get {
                return this.sell_Discount_4Field;
            }
            set {
                this.sell_Discount_4Field = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float Sell_Discount_5 {
            get {
                return this.sell_Discount_5Field;
            }
            set {
                this.sell_Discount_5Field = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float Sell_Discount_6 {
            get {
                return this.sell_Discount_6Field;
            }
            set {
                this.sell_Discount_6Field = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float Sell_Discount_7 {
            get {
                return this.sell_Discount_7Field;
            }
            set {
                this.sell_Discount_7Field = value;
            }
        }

        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float Sell_Discount_8 {
            get {
                return this.sell_Discount_8Field;
            }
            set {
                this.sell_Discount_8Field = value;
            }
        }

        public string TechnicalInfo1Name {
            get {
                return this.technicalInfo1NameField;
            }
            set {
                this.technicalInfo1NameField = value;
            }
        }

        public string TechnicalInfo2Name {
            get {
                return this.technicalInfo2NameField;
            }
            set {
                this.technicalInfo2NameField = value;
            }
        }

        public string TechnicalInfo3Name {
            get {
                return this.technicalInfo3NameField;
            }
            set {
                this.technicalInfo3NameField = value;
            }
        }

        public string TechnicalInfo4Name {
            get {
                return this.technicalInfo4NameField;
            }
            set {
                this.technicalInfo4NameField = value;
            }
        }

        public string TechnicalInfo5Name {
            get {
                return this.technicalInfo5NameField;
            }
            set {
                this.technicalInfo5NameField = value;
            }
        }

        public string TechnicalInfo6Name {
            get {
                return this.technicalInfo6NameField;
            }
            set {
                this.technicalInfo6NameField = value;
            }
        }

        public string TechnicalInfo7Name {
            get {
                return this.technicalInfo7NameField;
            }
            set {
                this.technicalInfo7NameField = value;
            }
        }

        public string TechnicalInfo8Name {
            get {
                return this.technicalInfo8NameField;
            }
            set {
                this.technicalInfo8NameField = value;
            }
        }

        public string Sell1Name {
            get {
                return this.sell1NameField;
            }
            set {
                this.sell1NameField = value;
            }
        }

        public string Sell2Name {
            get {
                return this.sell2NameField;
            }
            set {
                this.sell2NameField = value;
            }
        }

        public string Sell3Name {
            get {
                return this.sell3NameField;
            }
            set {
                this.sell3NameField = value;
            }
        }

        public string Sell4Name {
            get {
                return this.sell4NameField;
            }
            set {
                this.sell4NameField = value;
            }
        }

        public string Sell5Name {
            get {
                return this.sell5NameField;
            }
            set {
                this.sell5NameField = value;
            }
        }

        public string Sell6Name {
            get {
                return this.sell6NameField;
            }
            set {
                this.sell6NameField = value;
            }
        }

        public string Sell7Name {
            get {
                return this.sell7NameField;
            }
            set {
                this.sell7NameField = value;
            }
        }

        public string Sell8Name {
            get {
                return this.sell8NameField;
            }
            set {
                this.sell8NameField = value;
            }
        }

        public string Buy1Name {
            get {
                return this.buy1NameField;
            }
            set {
                this.buy1NameField = value;
            }
        }

        public string Buy2Name {
            get {
                return this.buy2NameField;
            }
            set {
                this.buy2NameField = value;
            }
        }

        public string Buy3Name {
            get {
                return this.buy3NameField;
            }
            set {
                this.buy3NameField = value;
            }
        }

        public BarCodeSettings BarcodeSettings {
            get {
                return this.barcodeSettingsField;
            }
            set {
                this.barcodeSettingsField = value;
            }
        }

        public string Serial_Caption {
            get {
                return this.serial_CaptionField;
            }
            set {
                this.serial_CaptionField = value;
            }
        }

        public bool Sell1PRDGrid {
            get {
                return this.sell1PRDGridField;
            }
            set {
                this.sell1PRDGridField = value;
            }
        }

        public bool Sell2PRDGrid {
            get {
                return this.sell2PRDGridField;
            }
            set {
                this.sell2PRDGridField = value;
            }
        }

        public bool Sell3PRDGrid {
            get {
                return this.sell3PRDGridField;
            }
            set {
                this.sell3PRDGridField = value;
            }
        }

        public bool Sell4PRDGrid {
            get {
                return this.sell4PRDGridField;
            }
            set {
                this.sell4PRDGridField = value;
            }
        }

        public bool Sell5PRDGrid {
            get {
                return this.sell5PRDGridField;
            }
            set {
                this.sell5PRDGridField = value;
            }
        }

        public bool Sell6PRDGrid {
            get {
                return this.sell6PRDGridField;
            }
            set {
                this.sell6PRDGridField = value;
            }
        }

        public bool Sell7PRDGrid {
            get {
                return this.sell7PRDGridField;
            }
            set {
                this.sell7PRDGridField = value;
            }
        }

        public bool Sell8PRDGrid {
            get {
                return this.sell8PRDGridField;
            }
            set {
                this.sell8PRDGridField = value;
            }
        }

        public bool Sell1PRDFactor {
            get {
                return this.sell1PRDFactorField;
            }
            set {
                this.sell1PRDFactorField = value;
            }
        }

        public bool Sell2PRDFactor {
            get {
                return this.sell2PRDFactorField;
            }
            set {
                this.sell2PRDFactorField = value;
            }
        }

        public bool Sell1AnbarGrid {
            get {
                return this.sell1AnbarGridField;
            }
            set {
                this.sell1AnbarGridField = value;
            }
        }

        public bool Sell2AnbarGrid {
            get {
                return this.sell2AnbarGridField;
            }
            set {
                this.sell2AnbarGridField = value;
            }
        }

        public bool Sell3AnbarGrid {
            get {
                return this.sell3AnbarGridField;
            }
            set {
                this.sell3AnbarGridField = value;
            }
        }

        public bool Sell4AnbarGrid {
            get {
                return this.sell4AnbarGridField;
            }
            set {
                this.sell4AnbarGridField = value;
            }
        }

        public bool Sell5AnbarGrid {
            get {
                return this.sell5AnbarGridField;
            }
            set {
                this.sell5AnbarGridField = value;
            }
        }

        public bool Sell6AnbarGrid {
            get {
                return this.sell6AnbarGridField;
            }
            set {
                this.sell6AnbarGridField = value;
            }
        }

        public bool Sell7AnbarGrid {
            get {
                return this.sell7AnbarGridField;
            }
            set {
                this.sell7AnbarGridField = value;
            }
        }

        public bool Sell8AnbarGrid {
            get {
                return this.sell8AnbarGridField;
            }
            set {
                this.sell8AnbarGridField = value;
            }
        }

        public bool Buy1ShowPRDGrid {
            get {
                return this.buy1ShowPRDGridField;
            }
            set {
                this.buy1ShowPRDGridField = value;
            }
        }

        public bool Buy2ShowPRDGrid {
            get {
                return this.buy2ShowPRDGridField;
            }
            set {
                this.buy2ShowPRDGridField = value;
            }
        }

        public bool Buy3ShowPRDGrid {
            get {
                return this.buy3ShowPRDGridField;
            }
            set {
                this.buy3ShowPRDGridField = value;
            }
        }

        public bool T1Enable {
            get {
                return this.t1EnableField;
            }
            set {
                this.t1EnableField = value;
            }
        }

        public bool T2Enable {
            get {
                return this.t2EnableField;
            }
            set {
                this.t2EnableField = value;
            }
        }

        public bool T3Enable {
            get {
                return this.t3EnableField;
            }
            set {
                this.t3EnableField = value;
            }
        }

        public bool T4Enable {
            get {
                return this.t4EnableField;
            }
            set {
                this.t4EnableField = value;
            }
        }

        public bool T5Enable {
            get {
                return this.t5EnableField;
            }
            set {
                this.t5EnableField = value;
            }
        }

        public bool T6Enable {
            get {
                return this.t6EnableField;
            }
            set {
                this.t6EnableField = value;
            }
        }

        public bool T7Enable {
            get {
                return this.t7EnableField;
            }
            set {
                this.t7EnableField = value;
            }
        }

        public bool T8Enable {
            get {
                return this.t8EnableField;
            }
            set {
                this.t8EnableField = value;
            }
        }

        public bool TSEnable {
            get {
                return this.tSEnableField;
            }
            set {
                this.tSEnableField = value;
            }
        }

        public bool TSShow {
            get {
                return this.tSShowField;
            }
            set {
                this.tSShowField = value;
            }
        }

        public bool TSAutoTakmil {
            get {
                return this.tSAutoTakmilField;
            }
            set {
                this.tSAutoTakmilField = value;
            }
        }

        public bool PicEnable {
            get {
                return this.picEnableField;
            }
            set {
                this.picEnableField = value;
            }
        }

        public bool FullScreen {
            get {
                return this.fullScreenField;
            }
            set {
                this.fullScreenField = value;
            }
        }

        public short ProductsMainW {
            get {
                return this.productsMainWField;
            }
            set {
                this.productsMainWField = value;
            }
        }

        public short ProductsMainH {
            get {
                return this.productsMainHField;
            }
            set {
                this.productsMainHField = value;
            }
        }

        public bool PRDCode {
            get {
                return this.pRDCodeField;
            }
            set {
                this.pRDCodeField = value;
            }
        }

        public bool AutoSellAfterBuy {
            get {
                return this.autoSellAfterBuyField;
            }
            set {
                this.autoSellAfterBuyField = value;
            }
        }

        public bool ChandVahedi {
            get {
                return this.chandVahediField;
            }
            set {
                this.chandVahediField = value;
            }
        }

        public int ProductsMainTop {
            get {
                return this.productsMainTopField;
            }
            set {
                this.productsMainTopField = value;
            }
        }

        public string ResidT1Name {
            get {
                return this.residT1NameField;
            }
            set {
                this.residT1NameField = value;
            }
        }

        public string ResidT2Name {
            get {
                return this.residT2NameField;
            }
            set {
                this.residT2NameField = value;
            }
        }

        public string ResidT3Name {
            get {
                return this.residT3NameField;
            }
            set {
                this.residT3NameField = value;
            }
        }

        public string ResidT4Name {
            get {
                return this.residT4NameField;
            }
            set {
                this.residT4NameField = value;
            }
        }

        public string ResidT5Name {
            get {
                return this.residT5NameField;
            }
            set {
                this.residT5NameField = value;
            }
        }

        public EnPriceType WebsitePrice {
            get {
                return this.websitePriceField;
            }
            set {
                this.websitePriceField = value;
            }
        }

        public WebsitePriceDiscount WebsitePriceDiscounted {
            get {
                return this.websitePriceDiscountedField;
            }
            set {
                this.websitePriceDiscountedField = value;
            }
        }
    }
}
