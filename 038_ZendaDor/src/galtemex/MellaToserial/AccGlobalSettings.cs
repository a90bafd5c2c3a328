namespace ZendaDor.galtemex.MellaToserial {
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public class AccGlobalSettings {

        private PrintSettings printSettingsField;

        private CompanySettings companyInfoField;

        private ProductSettings productsField;

        private SanadSettings sanadsField;

        private CustomerSettings customersField;

        private FactorSettings factorsField;

        private SellSettings sellsField;

        private KardexSettings kardexField;

        private OtherSettings othersField;

        private AccCodeSetting codeSettingField;

        private PayamakSettings payamakField;

        private AccAutoDescriptionSettings autoDescriptionField;

        private CrmSettings crmSettingField;

        private Desc readyDesField;

        private int versionField;

        private EnPriceType sellTypeField;

        private SefareshgirSettings sefareshgirSettingsField;

        private string descriptionMakerField;

        public PrintSettings printSettings {
            get {
                return this.printSettingsField;
            }
            set {
                this.printSettingsField = value;
            }
        }

        public CompanySettings CompanyInfo {
            get {
                return this.companyInfoField;
            }
            set {
                this.companyInfoField = value;
            }
        }

        public ProductSettings Products {
            get {
                return this.productsField;
            }
            set {
                this.productsField = value;
            }
        }

        public SanadSettings Sanads {
            get {
                return this.sanadsField;
            }
            set {
                this.sanadsField = value;
            }
        }

        public CustomerSettings Customers {
            get {
                return this.customersField;
            }
            set {
                this.customersField = value;
            }
        }

        public FactorSettings Factors {
            get {
                return this.factorsField;
            }
            set {
                this.factorsField = value;
            }
        }

        public SellSettings Sells {
            get {
                return this.sellsField;
            }
            set {
                this.sellsField = value;
            }
        }

        public KardexSettings Kardex {
            get {
                return this.kardexField;
            }
            set {
                this.kardexField = value;
            }
        }

        public OtherSettings Others {
            get {
                return this.othersField;
            }
            set {
                this.othersField = value;
            }
        }

        public AccCodeSetting CodeSetting {
            get {
                return this.codeSettingField;
            }
            set {
                this.codeSettingField = value;
            }
        }

        public PayamakSettings payamak {
            get {
                return this.payamakField;
            }
            set {
                this.payamakField = value;
            }
        }

        public AccAutoDescriptionSettings AutoDescription {
            get {
                return this.autoDescriptionField;
            }
            set {
                this.autoDescriptionField = value;
            }
        }

        public CrmSettings CrmSetting {
            get {
                return this.crmSettingField;
            }
            set {
                this.crmSettingField = value;
            }
        }

        public Desc ReadyDes {
            get {
                return this.readyDesField;
            }
            set {
                this.readyDesField = value;
            }
        }

        public int Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        public EnPriceType SellType {
            get {
                return this.sellTypeField;
            }
            set {
                this.sellTypeField = value;
            }
        }

        public SefareshgirSettings SefareshgirSettings {
            get {
                return this.sefareshgirSettingsField;
            }
            set {
                this.sefareshgirSettingsField = value;
            }
        }

        public string DescriptionMaker {
            get {
                return this.descriptionMakerField;
            }
            set {
                this.descriptionMakerField = value;
            }
        }
    }
}
