namespace ZendaDor.galtemex.MellaToserial {


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class WebCus : SerializableOfWebCus {
        
        private int idField;
        
        private int idPathField;
        
        private string nameField;
        
        private string familyField;
        
        private System.Guid supervisorGuidField;
        
        private string tel1Field;
        
        private string tel2Field;
        
        private string faxField;
        
        private int visitorIdField;
        
        private string mob1Field;
        
        private string mob2Field;
        
        private string address1Field;
        
        private string address2Field;
        
        private string descriptionField;
        
        private string zipField;
        
        private decimal accountFirstField;
        
        private decimal accountField;
        
        private WebTafsilNumbers[] numbersField;
        
        private short idGroupField;
        
        private bool statusField;
        
        private short titleField;
        
        private decimal etebarCheckField;
        
        private string eghtesadiNoField;
        
        private string codeMeliField;
        
        private string companyField;
        
        private string jobField;
        
        private decimal etebarField;
        
        private string codeField;
        
        private System.DateTime dateField;
        
        private string picFaceField;
        
        private string picSignField;
        
        private string passwordField;
        
        private string userField;
        
        private EnPriceType defPriceField;
        
        private bool isBazaryabField;
        
        private bool isSupervisorField;
        
        private bool isEtebariField;
        
        private int supervisorIdField;
        
        private string rSTR1Field;
        
        private string rSTR2Field;
        
        private string rSTR3Field;
        
        private string rSTR4Field;
        
        private string rSTR5Field;
        
        private string rSTR6Field;
        
        private string rSTR7Field;
        
        private string rSTR8Field;
        
        private string rSTR9Field;
        
        private string rSTR10Field;
        
        private string rT1Field;
        
        private string rT2Field;
        
        private string rT3Field;
        
        private string rT4Field;
        
        private string rT5Field;
        
        private string rT6Field;
        
        private string rT7Field;
        
        private string rT8Field;
        
        private string rT9Field;
        
        private string rT10Field;
        
        private System.Nullable<System.DateTime> rdate1Field;
        
        private System.Nullable<System.DateTime> rDate2Field;
        
        private System.Nullable<System.DateTime> rDate3Field;
        
        private System.Nullable<System.DateTime> rdate4Field;
        
        private System.Nullable<System.DateTime> rDate5Field;
        
        private System.Guid guidField;
        
        private System.DateTime modifiedField;
        
        private string locationField;
        
        private bool specialField;
        
        private CustomerType custTypeField;
        
        private int tafsilIdField;
        
        private short tafsilLevelField;
        
        private System.Guid tafsilGuidField;
        
        private System.Guid groupGuidField;
        
        private System.Guid titleGuidField;
        
        private System.Guid visitorGuidField;
        
        private float bPercentField;
        
        private ServerStatusForClient serverStatusField;
        
        private System.DateTime resetTimeField;
        
        private bool inPlacePaymentField;
        
        private string emailField;
        
        private System.DateTime deliveryDateField;
        
        private int deliveryIdField;
        
        private string deliveryMessageField;
        
        private string deliveryShortMessageField;
        
        private string hostRefrencedField;
        
        public WebCus() {
            this.statusField = true;
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public int IdPath {
            get {
                return this.idPathField;
            }
            set {
                this.idPathField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string Family {
            get {
                return this.familyField;
            }
            set {
                this.familyField = value;
            }
        }
        
        public System.Guid SupervisorGuid {
            get {
                return this.supervisorGuidField;
            }
            set {
                this.supervisorGuidField = value;
            }
        }
        
        public string Tel1 {
            get {
                return this.tel1Field;
            }
            set {
                this.tel1Field = value;
            }
        }
        
        public string Tel2 {
            get {
                return this.tel2Field;
            }
            set {
                this.tel2Field = value;
            }
        }
        
        public string Fax {
            get {
                return this.faxField;
            }
            set {
                this.faxField = value;
            }
        }
        
        public int VisitorId {
            get {
                return this.visitorIdField;
            }
            set {
                this.visitorIdField = value;
            }
        }
        
        public string Mob1 {
            get {
                return this.mob1Field;
            }
            set {
                this.mob1Field = value;
            }
        }
        
        public string Mob2 {
            get {
                return this.mob2Field;
            }
            set {
                this.mob2Field = value;
            }
        }
        
        public string Address1 {
            get {
                return this.address1Field;
            }
            set {
                this.address1Field = value;
            }
        }
        
        public string Address2 {
            get {
                return this.address2Field;
            }
            set {
                this.address2Field = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public string Zip {
            get {
                return this.zipField;
            }
            set {
                this.zipField = value;
            }
        }
        
        public decimal AccountFirst {
            get {
                return this.accountFirstField;
            }
            set {
                this.accountFirstField = value;
            }
        }
        
        public decimal Account {
            get {
                return this.accountField;
            }
            set {
                this.accountField = value;
            }
        }
        
        public WebTafsilNumbers[] Numbers {
            get {
                return this.numbersField;
            }
            set {
                this.numbersField = value;
            }
        }
        
        public short IdGroup {
            get {
                return this.idGroupField;
            }
            set {
                this.idGroupField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public short Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        public decimal EtebarCheck {
            get {
                return this.etebarCheckField;
            }
            set {
                this.etebarCheckField = value;
            }
        }
        
        public string EghtesadiNo {
            get {
                return this.eghtesadiNoField;
            }
            set {
                this.eghtesadiNoField = value;
            }
        }
        
        public string CodeMeli {
            get {
                return this.codeMeliField;
            }
            set {
                this.codeMeliField = value;
            }
        }
        
        public string Company {
            get {
                return this.companyField;
            }
            set {
                this.companyField = value;
            }
        }
        
        public string Job {
            get {
                return this.jobField;
            }
            set {
                this.jobField = value;
            }
        }
        
        public decimal Etebar {
            get {
                return this.etebarField;
            }
            set {
                this.etebarField = value;
            }
        }
        
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        public System.DateTime Date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        public string PicFace {
            get {
                return this.picFaceField;
            }
            set {
                this.picFaceField = value;
            }
        }
        
        public string PicSign {
            get {
                return this.picSignField;
            }
            set {
                this.picSignField = value;
            }
        }
        
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
        
        public string User {
            get {
                return this.userField;
            }
            set {
                this.userField = value;
            }
        }
        
        public EnPriceType DefPrice {
            get {
                return this.defPriceField;
            }
            set {
                this.defPriceField = value;
            }
        }
        
        public bool IsBazaryab {
            get {
                return this.isBazaryabField;
            }
            set {
                this.isBazaryabField = value;
            }
        }
        
        public bool IsSupervisor {
            get {
                return this.isSupervisorField;
            }
            set {
                this.isSupervisorField = value;
            }
        }
        
        public bool IsEtebari {
            get {
                return this.isEtebariField;
            }
            set {
                this.isEtebariField = value;
            }
        }
        
        public int SupervisorId {
            get {
                return this.supervisorIdField;
            }
            set {
                this.supervisorIdField = value;
            }
        }
        
        public string RSTR1 {
            get {
                return this.rSTR1Field;
            }
            set {
                this.rSTR1Field = value;
            }
        }
        
        public string RSTR2 {
            get {
                return this.rSTR2Field;
            }
            set {
                this.rSTR2Field = value;
            }
        }
        
        public string RSTR3 {
            get {
                return this.rSTR3Field;
            }
            set {
                this.rSTR3Field = value;
            }
        }
        
        public string RSTR4 {
            get {
                return this.rSTR4Field;
            }
            set {
                this.rSTR4Field = value;
            }
        }
        
        public string RSTR5 {
            get {
                return this.rSTR5Field;
            }
            set {
                this.rSTR5Field = value;
            }
        }
        
        public string RSTR6 {
            get {
                return this.rSTR6Field;
            }
            set {
                this.rSTR6Field = value;
            }
        }
        
        public string RSTR7 {
            get {
                return this.rSTR7Field;
            }
            set {
                this.rSTR7Field = value;
            }
        }
        
        public string RSTR8 {
            get {
                return this.rSTR8Field;
            }
            set {
                this.rSTR8Field = value;
            }
        }
        
        public string RSTR9 {
            get {
                return this.rSTR9Field;
            }
            set {
                this.rSTR9Field = value;
            }
        }
        
        public string RSTR10 {
            get {
                return this.rSTR10Field;
            }
            set {
                this.rSTR10Field = value;
            }
        }
        
        public string RT1 {
            get {
                return this.rT1Field;
            }
            set {
                this.rT1Field = value;
            }
        }
        
        public string RT2 {
            get {
                return this.rT2Field;
            }
            set {
                this.rT2Field = value;
            }
        }
        
        public string RT3 {
            get {
                return this.rT3Field;
            }
            set {
                this.rT3Field = value;
            }
        }
        
        public string RT4 {
            get {
                return this.rT4Field;
            }
            set {
                this.rT4Field = value;
            }
        }
        
        public string RT5 {
            get {
                return this.rT5Field;
            }
            set {
                this.rT5Field = value;
            }
        }
        
        public string RT6 {
            get {
                return this.rT6Field;
            }
            set {
                this.rT6Field = value;
            }
        }
        
        public string RT7 {
            get {
                return this.rT7Field;
            }
            set {
                this.rT7Field = value;
            }
        }
        
        public string RT8 {
            get {
                return this.rT8Field;
            }
            set {
                this.rT8Field = value;
            }
        }
        
        public string RT9 {
            get {
                return this.rT9Field;
            }
            set {
                this.rT9Field = value;
            }
        }
        
        public string RT10 {
            get {
                return this.rT10Field;
            }
            set {
                this.rT10Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> Rdate1 {
            get {
                return this.rdate1Field;
            }
            set {
                this.rdate1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> RDate2 {
            get {
                return this.rDate2Field;
            }
            set {
                this.rDate2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> RDate3 {
            get {
                return this.rDate3Field;
            }
            set {
                this.rDate3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> Rdate4 {
            get {
                return this.rdate4Field;
            }
            set {
                this.rdate4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> RDate5 {
            get {
                return this.rDate5Field;
            }
            set {
                this.rDate5Field = value;
            }
        }
        
        public System.Guid Guid {
            get {
                return this.guidField;
            }
            set {
                this.guidField = value;
            }
        }
        
        public System.DateTime Modified {
            get {
                return this.modifiedField;
            }
            set {
                this.modifiedField = value;
            }
        }
        
        public string Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        public bool Special {
            get {
                return this.specialField;
            }
            set {
                this.specialField = value;
            }
        }
        
        public CustomerType CustType {
            get {
                return this.custTypeField;
            }
            set {
                this.custTypeField = value;
            }
        }
        
        public int TafsilId {
            get {
                return this.tafsilIdField;
            }
            set {
                this.tafsilIdField = value;
            }
        }
        
        public short TafsilLevel {
            get {
                return this.tafsilLevelField;
            }
            set {
                this.tafsilLevelField = value;
            }
        }
        
        public System.Guid TafsilGuid {
            get {
                return this.tafsilGuidField;
            }
            set {
                this.tafsilGuidField = value;
            }
        }
        
        public System.Guid GroupGuid {
            get {
                return this.groupGuidField;
            }
            set {
                this.groupGuidField = value;
            }
        }
        
        public System.Guid TitleGuid {
            get {
                return this.titleGuidField;
            }
            set {
                this.titleGuidField = value;
            }
        }
        
        public System.Guid VisitorGuid {
            get {
                return this.visitorGuidField;
            }
            set {
                this.visitorGuidField = value;
            }
        }
        
        public float BPercent {
            get {
                return this.bPercentField;
            }
            set {
                this.bPercentField = value;
            }
        }
        
        public ServerStatusForClient ServerStatus {
            get {
                return this.serverStatusField;
            }
            set {
                this.serverStatusField = value;
            }
        }
        
        public System.DateTime ResetTime {
            get {
                return this.resetTimeField;
            }
            set {
                this.resetTimeField = value;
            }
        }
        
        public bool InPlacePayment {
            get {
                return this.inPlacePaymentField;
            }
            set {
                this.inPlacePaymentField = value;
            }
        }
        
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        public System.DateTime DeliveryDate {
            get {
                return this.deliveryDateField;
            }
            set {
                this.deliveryDateField = value;
            }
        }
        
        public int DeliveryId {
            get {
                return this.deliveryIdField;
            }
            set {
                this.deliveryIdField = value;
            }
        }
        
        public string DeliveryMessage {
            get {
                return this.deliveryMessageField;
            }
            set {
                this.deliveryMessageField = value;
            }
        }
        
        public string DeliveryShortMessage {
            get {
                return this.deliveryShortMessageField;
            }
            set {
                this.deliveryShortMessageField = value;
            }
        }
        
        public string HostRefrenced {
            get {
                return this.hostRefrencedField;
            }
            set {
                this.hostRefrencedField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LastSavedNumbers))]
    public partial class SerializableOfLastSavedNumbers {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class LastSavedNumbers : SerializableOfLastSavedNumbers {
        
        private int lastReceptionId2Field;
        
        private int lastPardakhtId2Field;
        
        private int lastOrderSellId2Field;
        
        private int lastOrderBuyId2Field;
        
        private int lastOrderBackSellId2Field;
        
        private int lastOrderBackBuyId2Field;
        
        private int lastPishFactorId2Field;
        
        private int lastZayeatId2Field;
        
        private int lastAmaniVorodId2Field;
        
        private int lastAmaniKhorojId2Field;
        
        public int LastReceptionId2 {
            get {
                return this.lastReceptionId2Field;
            }
            set {
                this.lastReceptionId2Field = value;
            }
        }
        
        public int LastPardakhtId2 {
            get {
                return this.lastPardakhtId2Field;
            }
            set {
                this.lastPardakhtId2Field = value;
            }
        }
        
        public int LastOrderSellId2 {
            get {
                return this.lastOrderSellId2Field;
            }
            set {
                this.lastOrderSellId2Field = value;
            }
        }
        
        public int LastOrderBuyId2 {
            get {
                return this.lastOrderBuyId2Field;
            }
            set {
                this.lastOrderBuyId2Field = value;
            }
        }
        
        public int LastOrderBackSellId2 {
            get {
                return this.lastOrderBackSellId2Field;
            }
            set {
                this.lastOrderBackSellId2Field = value;
            }
        }
        
        public int LastOrderBackBuyId2 {
            get {
                return this.lastOrderBackBuyId2Field;
            }
            set {
                this.lastOrderBackBuyId2Field = value;
            }
        }
        
        public int LastPishFactorId2 {
            get {
                return this.lastPishFactorId2Field;
            }
            set {
                this.lastPishFactorId2Field = value;
            }
        }
        
        public int LastZayeatId2 {
            get {
                return this.lastZayeatId2Field;
            }
            set {
                this.lastZayeatId2Field = value;
            }
        }
        
        public int LastAmaniVorodId2 {
            get {
                return this.lastAmaniVorodId2Field;
            }
            set {
                this.lastAmaniVorodId2Field = value;
            }
        }
        
        public int LastAmaniKhorojId2 {
            get {
                return this.lastAmaniKhorojId2Field;
            }
            set {
                this.lastAmaniKhorojId2Field = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class SefareshgirColorSettings {
        
        private string themeColoreStartField;
        
        private string themeColoreEndField;
        
        private string groupBottonsColoreField;
        
        public string ThemeColoreStart {
            get {
                return this.themeColoreStartField;
            }
            set {
                this.themeColoreStartField = value;
            }
        }
        
        public string ThemeColoreEnd {
            get {
                return this.themeColoreEndField;
            }
            set {
                this.themeColoreEndField = value;
            }
        }
        
        public string GroupBottonsColore {
            get {
                return this.groupBottonsColoreField;
            }
            set {
                this.groupBottonsColoreField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class SefareshgirSettings {
        
        private SefareshgirColorSettings colorField;
        
        public SefareshgirColorSettings Color {
            get {
                return this.colorField;
            }
            set {
                this.colorField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class Desc {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CrmSettings))]
    public partial class SerializableOfCrmSettings {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class CrmSettings : SerializableOfCrmSettings {
        
        private int maxAliveNotificationSecondsField;
        
        public int MaxAliveNotificationSeconds {
            get {
                return this.maxAliveNotificationSecondsField;
            }
            set {
                this.maxAliveNotificationSecondsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class AccAutoDescriptionSettings {
        
        private string sellDescriptionField;
        
        private string sellDetailProductDescriptionField;
        
        private string sellDetailServiceDescriptionField;
        
        private string buyDescriptionField;
        
        private string buyDetailDescriptionField;
        
        private string backSellDescriptionField;
        
        private string backSellDetailDescriptionField;
        
        private string backBuyDescriptionField;
        
        private string backBuyDetailDescriptionField;
        
        private string receptionDescrptionField;
        
        private string receptionNaghdDescriptionField;
        
        private string receptionCheckDescriptionField;
        
        private string receptionHavaleDescriptionField;
        
        private string receptionEnteghalDescriptionField;
        
        private string pardakhtDescriptionField;
        
        private string pardakhtNaghdDescriptionField;
        
        private string pardakhtCheckMDescriptionField;
        
        private string pardakhtCheckSHDescriptionField;
        
        private string pardakhtHavaleDescriptionField;
        
        private string pardakhtEnteghalDescriptionField;
        
        private string sanadDescriptionField;
        
        private string sanadAghlamDescriptionField;
        
        public string SellDescription {
            get {
                return this.sellDescriptionField;
            }
            set {
                this.sellDescriptionField = value;
            }
        }
        
        public string SellDetailProductDescription {
            get {
                return this.sellDetailProductDescriptionField;
            }
            set {
                this.sellDetailProductDescriptionField = value;
            }
        }
        
        public string SellDetailServiceDescription {
            get {
                return this.sellDetailServiceDescriptionField;
            }
            set {
                this.sellDetailServiceDescriptionField = value;
            }
        }
        
        public string BuyDescription {
            get {
                return this.buyDescriptionField;
            }
            set {
                this.buyDescriptionField = value;
            }
        }
        
        public string BuyDetailDescription {
            get {
                return this.buyDetailDescriptionField;
            }
            set {
                this.buyDetailDescriptionField = value;
            }
        }
        
        public string BackSellDescription {
            get {
                return this.backSellDescriptionField;
            }
            set {
                this.backSellDescriptionField = value;
            }
        }
        
        public string BackSellDetailDescription {
            get {
                return this.backSellDetailDescriptionField;
            }
            set {
                this.backSellDetailDescriptionField = value;
            }
        }
        
        public string BackBuyDescription {
            get {
                return this.backBuyDescriptionField;
            }
            set {
                this.backBuyDescriptionField = value;
            }
        }
        
        public string BackBuyDetailDescription {
            get {
                return this.backBuyDetailDescriptionField;
            }
            set {
                this.backBuyDetailDescriptionField = value;
            }
        }
        
        public string ReceptionDescrption {
            get {
                return this.receptionDescrptionField;
            }
            set {
                this.receptionDescrptionField = value;
            }
        }
        
        public string ReceptionNaghdDescription {
            get {
                return this.receptionNaghdDescriptionField;
            }
            set {
                this.receptionNaghdDescriptionField = value;
            }
        }
        
        public string ReceptionCheckDescription {
            get {
                return this.receptionCheckDescriptionField;
            }
            set {
                this.receptionCheckDescriptionField = value;
            }
        }
        
        public string ReceptionHavaleDescription {
            get {
                return this.receptionHavaleDescriptionField;
            }
            set {
                this.receptionHavaleDescriptionField = value;
            }
        }
        
        public string ReceptionEnteghalDescription {
            get {
                return this.receptionEnteghalDescriptionField;
            }
            set {
                this.receptionEnteghalDescriptionField = value;
            }
        }
        
        public string PardakhtDescription {
            get {
                return this.pardakhtDescriptionField;
            }
            set {
                this.pardakhtDescriptionField = value;
            }
        }
        
        public string PardakhtNaghdDescription {
            get {
                return this.pardakhtNaghdDescriptionField;
            }
            set {
                this.pardakhtNaghdDescriptionField = value;
            }
        }
        
        public string PardakhtCheckMDescription {
            get {
                return this.pardakhtCheckMDescriptionField;
            }
            set {
                this.pardakhtCheckMDescriptionField = value;
            }
        }
        
        public string PardakhtCheckSHDescription {
            get {
                return this.pardakhtCheckSHDescriptionField;
            }
            set {
                this.pardakhtCheckSHDescriptionField = value;
            }
        }
        
        public string PardakhtHavaleDescription {
            get {
                return this.pardakhtHavaleDescriptionField;
            }
            set {
                this.pardakhtHavaleDescriptionField = value;
            }
        }
        
        public string PardakhtEnteghalDescription {
            get {
                return this.pardakhtEnteghalDescriptionField;
            }
            set {
                this.pardakhtEnteghalDescriptionField = value;
            }
        }
        
        public string SanadDescription {
            get {
                return this.sanadDescriptionField;
            }
            set {
                this.sanadDescriptionField = value;
            }
        }
        
        public string SanadAghlamDescription {
            get {
                return this.sanadAghlamDescriptionField;
            }
            set {
                this.sanadAghlamDescriptionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class PayamakSettings {
        
        private string sellManagerPatternField;
        
        private PayamakSendStatus sellManagerStatusField;
        
        private string sellAccountPatternField;
        
        private PayamakSendStatus sellAccountStatusField;
        
        private string backSellManagerPatternField;
        
        private PayamakSendStatus backSellManagerStatusField;
        
        private string backSellAccountPatternField;
        
        private PayamakSendStatus backSellAccountStatusField;
        
        private string pishFactorManagerPatternField;
        
        private PayamakSendStatus pishFactorManagerStatusField;
        
        private string pishFactorAccountPatternField;
        
        private PayamakSendStatus pishFactorAccountStatusField;
        
        private string daryaftManagerPatternField;
        
        private PayamakSendStatus daryaftManagerStatusField;
        
        private string daryaftAccountPatternField;
        
        private PayamakSendStatus daryaftAccountStatusField;
        
        private string pardakhtManagerPatternField;
        
        private PayamakSendStatus pardakhtManagerStatusField;
        
        private string pardakhtAccountPatternField;
        
        private PayamakSendStatus pardakhtAccountStatusField;
        
        public string SellManagerPattern {
            get {
                return this.sellManagerPatternField;
            }
            set {
                this.sellManagerPatternField = value;
            }
        }
        
        public PayamakSendStatus SellManagerStatus {
            get {
                return this.sellManagerStatusField;
            }
            set {
                this.sellManagerStatusField = value;
            }
        }
        
        public string SellAccountPattern {
            get {
                return this.sellAccountPatternField;
            }
            set {
                this.sellAccountPatternField = value;
            }
        }
        
        public PayamakSendStatus SellAccountStatus {
            get {
                return this.sellAccountStatusField;
            }
            set {
                this.sellAccountStatusField = value;
            }
        }
        
        public string BackSellManagerPattern {
            get {
                return this.backSellManagerPatternField;
            }
            set {
                this.backSellManagerPatternField = value;
            }
        }
        
        public PayamakSendStatus BackSellManagerStatus {
            get {
                return this.backSellManagerStatusField;
            }
            set {
                this.backSellManagerStatusField = value;
            }
        }
        
        public string BackSellAccountPattern {
            get {
                return this.backSellAccountPatternField;
            }
            set {
                this.backSellAccountPatternField = value;
            }
        }
        
        public PayamakSendStatus BackSellAccountStatus {
            get {
                return this.backSellAccountStatusField;
            }
            set {
                this.backSellAccountStatusField = value;
            }
        }
        
        public string PishFactorManagerPattern {
            get {
                return this.pishFactorManagerPatternField;
            }
            set {
                this.pishFactorManagerPatternField = value;
            }
        }
        
        public PayamakSendStatus PishFactorManagerStatus {
            get {
                return this.pishFactorManagerStatusField;
            }
            set {
                this.pishFactorManagerStatusField = value;
            }
        }
        
        public string PishFactorAccountPattern {
            get {
                return this.pishFactorAccountPatternField;
            }
            set {
                this.pishFactorAccountPatternField = value;
            }
        }
        
        public PayamakSendStatus PishFactorAccountStatus {
            get {
                return this.pishFactorAccountStatusField;
            }
            set {
                this.pishFactorAccountStatusField = value;
            }
        }
        
        public string DaryaftManagerPattern {
            get {
                return this.daryaftManagerPatternField;
            }
            set {
                this.daryaftManagerPatternField = value;
            }
        }
        
        public PayamakSendStatus DaryaftManagerStatus {
            get {
                return this.daryaftManagerStatusField;
            }
            set {
                this.daryaftManagerStatusField = value;
            }
        }
        
        public string DaryaftAccountPattern {
            get {
                return this.daryaftAccountPatternField;
            }
            set {
                this.daryaftAccountPatternField = value;
            }
        }
        
        public PayamakSendStatus DaryaftAccountStatus {
            get {
                return this.daryaftAccountStatusField;
            }
            set {
                this.daryaftAccountStatusField = value;
            }
        }
        
        public string PardakhtManagerPattern {
            get {
                return this.pardakhtManagerPatternField;
            }
            set {
                this.pardakhtManagerPatternField = value;
            }
        }
        
        public PayamakSendStatus PardakhtManagerStatus {
            get {
                return this.pardakhtManagerStatusField;
            }
            set {
                this.pardakhtManagerStatusField = value;
            }
        }
        
        public string PardakhtAccountPattern {
            get {
                return this.pardakhtAccountPatternField;
            }
            set {
                this.pardakhtAccountPatternField = value;
            }
        }
        
        public PayamakSendStatus PardakhtAccountStatus {
            get {
                return this.pardakhtAccountStatusField;
            }
            set {
                this.pardakhtAccountStatusField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class CheckSHCodingSettings {
        
        private int debit_Tafsil_PardakhtField;
        
        private int debit_Moein_PardakhtField;
        
        private System.Guid debit_MoeinGuid_PardakhtField;
        
        private System.Guid debit_TafsilGuid_PardakhtField;
        
        public int Debit_Tafsil_Pardakht {
            get {
                return this.debit_Tafsil_PardakhtField;
            }
            set {
                this.debit_Tafsil_PardakhtField = value;
            }
        }
        
        public int Debit_Moein_Pardakht {
            get {
                return this.debit_Moein_PardakhtField;
            }
            set {
                this.debit_Moein_PardakhtField = value;
            }
        }
        
        public System.Guid Debit_MoeinGuid_Pardakht {
            get {
                return this.debit_MoeinGuid_PardakhtField;
            }
            set {
                this.debit_MoeinGuid_PardakhtField = value;
            }
        }
        
        public System.Guid Debit_TafsilGuid_Pardakht {
            get {
                return this.debit_TafsilGuid_PardakhtField;
            }
            set {
                this.debit_TafsilGuid_PardakhtField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class CheckMCodingSettings {
        
        private int debit_Tafsil_ReceptionField;
        
        private int debit_Moein_ReceptionField;
        
        private System.Guid debit_MoeinGuid_ReceptionField;
        
        private System.Guid debit_TafsilGuid_ReceptionField;
        
        public int Debit_Tafsil_Reception {
            get {
                return this.debit_Tafsil_ReceptionField;
            }
            set {
                this.debit_Tafsil_ReceptionField = value;
            }
        }
        
        public int Debit_Moein_Reception {
            get {
                return this.debit_Moein_ReceptionField;
            }
            set {
                this.debit_Moein_ReceptionField = value;
            }
        }
        
        public System.Guid Debit_MoeinGuid_Reception {
            get {
                return this.debit_MoeinGuid_ReceptionField;
            }
            set {
                this.debit_MoeinGuid_ReceptionField = value;
            }
        }
        
        public System.Guid Debit_TafsilGuid_Reception {
            get {
                return this.debit_TafsilGuid_ReceptionField;
            }
            set {
                this.debit_TafsilGuid_ReceptionField = value;
            }
        }
    }
}
