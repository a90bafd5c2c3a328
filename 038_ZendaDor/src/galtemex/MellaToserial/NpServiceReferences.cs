using System;

namespace ZendaDor.galtemex.MellaToserial
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    public class LaborLawDet
    {

        private int salField;

        private decimal dailyWageField;

        private decimal bonField;

        private float coefficientInsuranceEmployerField;

        private float coefficientInsuranceUnemploymentField;

        private float coefficientInsuranceInsuredField;

        private short daysOnMonthField;

        private decimal overtimeCoefficientField;

        private decimal haghMaskanField;

        private decimal haghSpouseField;

        private string rewardFormulField;

        private string sevrancePayFormulField;

        /// <remarks/>
        public int Sal
        {
            get
            {
                return this.salField;
            }
            set
            {
                this.salField = value;
            }
        }

        /// <remarks/>
        public decimal DailyWage
        {
            get
            {
                return this.dailyWageField;
            }
            set
            {
                this.dailyWageField = value;
            }
        }

        /// <remarks/>
        public decimal Bon
        {
            get
            {
                return this.bonField;
            }
            set
            {
                this.bonField = value;
            }
        }

        /// <remarks/>
        public float CoefficientInsuranceEmployer
        {
            get
            {
                return this.coefficientInsuranceEmployerField;
            }
            set
            {
                this.coefficientInsuranceEmployerField = value;
            }
        }

        /// <remarks/>
        public float CoefficientInsuranceUnemployment
        {
            get
            {
                return this.coefficientInsuranceUnemploymentField;
            }
            set
            {
                this.coefficientInsuranceUnemploymentField = value;
            }
        }

        /// <remarks/>
        public float CoefficientInsuranceInsured
        {
            get
            {
                return this.coefficientInsuranceInsuredField;
            }
            set
            {
                this.coefficientInsuranceInsuredField = value;
            }
        }

        /// <remarks/>
        public short DaysOnMonth
        {
            get
            {
                return this.daysOnMonthField;
            }
            set
            {
                this.daysOnMonthField = value;
            }
        }

        /// <remarks/>
        public decimal OvertimeCoefficient
        {
            get
            {
                return this.overtimeCoefficientField;
            }
            set
            {
                this.overtimeCoefficientField = value;
            }
        }

        /// <remarks/>
        public decimal HaghMaskan
        {
            get
            {
                return this.haghMaskanField;
            }
            set
            {
                this.haghMaskanField = value;
            }
        }

        /// <remarks/>
        public decimal HaghSpouse
        {
            get
            {
                return this.haghSpouseField;
            }
            set
            {
                this.haghSpouseField = value;
            }
        }

        /// <remarks/>
        public string RewardFormul
        {
            get
            {
                return this.rewardFormulField;
            }
            set
            {
                this.rewardFormulField = value;
            }
        }

        /// <remarks/>
        public string SevrancePayFormul
        {
            get
            {
                return this.sevrancePayFormulField;
            }
            set
            {
                this.sevrancePayFormulField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LaborLawParameters))]
    public class SerializableOfLaborLawParameters
    {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    public class LaborLawParameters : SerializableOfLaborLawParameters
    {

        private LaborLawDet[] lstLaborLawDetsField;

        private WebTaxTable[] taxTablesField;

        /// <remarks/>
        public LaborLawDet[] LstLaborLawDets
        {
            get
            {
                return this.lstLaborLawDetsField;
            }
            set
            {
                this.lstLaborLawDetsField = value;
            }
        }

        /// <remarks/>
        public WebTaxTable[] TaxTables
        {
            get
            {
                return this.taxTablesField;
            }
            set
            {
                this.taxTablesField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    public class AndroidPrintStyle
    {

        private string nameField;

        private int delayField;

        private PrintType printTypeField;

        private PrintFormat printFormatField;

        private ConnectoinType connectoinTypeField;

        private string connectionValueField;

        private string htmlField;

        private int userIdField;

        /// <remarks/>
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public int Delay
        {
            get
            {
                return this.delayField;
            }
            set
            {
                this.delayField = value;
            }
        }

        /// <remarks/>
        public PrintType PrintType
        {
            get
            {
                return this.printTypeField;
            }
            set
            {
                this.printTypeField = value;
            }
        }

        /// <remarks/>
        public PrintFormat PrintFormat
        {
            get
            {
                return this.printFormatField;
            }
            set
            {
                this.printFormatField = value;
            }
        }

        /// <remarks/>
        public ConnectoinType ConnectoinType
        {
            get
            {
                return this.connectoinTypeField;
            }
            set
            {
                this.connectoinTypeField = value;
            }
        }

        /// <remarks/>
        public string ConnectionValue
        {
            get
            {
                return this.connectionValueField;
            }
            set
            {
                this.connectionValueField = value;
            }
        }

        /// <remarks/>
        public string Html
        {
            get
            {
                return this.htmlField;
            }
            set
            {
                this.htmlField = value;
            }
        }

        /// <remarks/>
        public int UserId
        {
            get
            {
                return this.userIdField;
            }
            set
            {
                this.userIdField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    public class WebReceptionHavale
    {

        private int hTreeIdField;

        private string numberField;

        private int idBankField;

        private HesabType hTypeField;

        private string descriptionField;

        private System.DateTime dateField;

        private decimal priceField;

        private System.Guid masterGuidField;

        private int tafsilIdField;

        private int moeinIdField;

        private ENHavaleType typeField;

        private System.Guid guidField;

        private System.DateTime modifiedField;

        private string terminalIdField;

        private string pANField;

        private string sTANField;

        private string rRNField;

        private string merchantIdField;

        private string messageIdField;

        private System.DateTime dateTasviyeField;

        private System.Guid moeinGuidField;

        private double qtField;

        private System.Guid decimalGuidField;

        private System.Guid tafsilGuidField;

        /// <remarks/>
        public int HTreeId
        {
            get
            {
                return this.hTreeIdField;
            }
            set
            {
                this.hTreeIdField = value;
            }
        }

        /// <remarks/>
        public string Number
        {
            get
            {
                return this.numberField;
            }
            set
            {
                this.numberField = value;
            }
        }

        /// <remarks/>
        public int IdBank
        {
            get
            {
                return this.idBankField;
            }
            set
            {
                this.idBankField = value;
            }
        }

        /// <remarks/>
        public HesabType HType
        {
            get
            {
                return this.hTypeField;
            }
            set
            {
                this.hTypeField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public System.DateTime Date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }

        /// <remarks/>
        public decimal Price
        {
            get
            {
                return this.priceField;
            }
            set
            {
                this.priceField = value;
            }
        }

        /// <remarks/>
        public System.Guid MasterGuid
        {
            get
            {
                return this.masterGuidField;
            }
            set
            {
                this.masterGuidField = value;
            }
        }

        /// <remarks/>
        public int TafsilId
        {
            get
            {
                return this.tafsilIdField;
            }
            set
            {
                this.tafsilIdField = value;
            }
        }

        /// <remarks/>
        public int MoeinId
        {
            get
            {
                return this.moeinIdField;
            }
            set
            {
                this.moeinIdField = value;
            }
        }

        /// <remarks/>
        public ENHavaleType Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        public System.Guid Guid
        {
            get
            {
                return this.guidField;
            }
            set
            {
                this.guidField = value;
            }
        }

        /// <remarks/>
        public System.DateTime Modified
        {
            get
            {
                return this.modifiedField;
            }
            set
            {
                this.modifiedField = value;
            }
        }

        /// <remarks/>
        public string TerminalId
        {
            get
            {
                return this.terminalIdField;
            }
            set
            {
                this.terminalIdField = value;
            }
        }

        /// <remarks/>
        public string PAN
        {
            get
            {
                return this.pANField;
            }
            set
            {
                this.pANField = value;
            }
        }

        /// <remarks/>
        public string STAN
        {
            get
            {
                return this.sTANField;
            }
            set
            {
                this.sTANField = value;
            }
        }

        /// <remarks/>
        public string RRN
        {
            get
            {
                return this.rRNField;
            }
            set
            {
                this.rRNField = value;
            }
        }

        /// <remarks/>
        public string MerchantId
        {
            get
            {
                return this.merchantIdField;
            }
            set
            {
                this.merchantIdField = value;
            }
        }

        /// <remarks/>
        public string MessageId
        {
            get
            {
                return this.messageIdField;
            }
            set
            {
                this.messageIdField = value;
            }
        }

        /// <remarks/>
        public System.DateTime DateTasviye
        {
            get
            {
                return this.dateTasviyeField;
            }
            set
            {
                this.dateTasviyeField = value;
            }
        }

        /// <remarks/>
        public System.Guid MoeinGuid
        {
            get
            {
                return this.moeinGuidField;
            }
            set
            {
                this.moeinGuidField = value;
            }
        }

        /// <remarks/>
        public double Qt
        {
            get
            {
                return this.qtField;
            }
            set
            {
                this.qtField = value;
            }
        }

        /// <remarks/>
        public System.Guid DecimalGuid
        {
            get
            {
                return this.decimalGuidField;
            }
            set
            {
                this.decimalGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid TafsilGuid
        {
            get
            {
                return this.tafsilGuidField;
            }
            set
            {
                this.tafsilGuidField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    public class WebReceptionNaghd
    {

        private int idSandoghField;

        private decimal priceField;

        private string descriptionField;

        private System.DateTime dateMField;

        private System.Guid masterGuidField;

        private System.Guid tafsilGuidField;

        private System.Guid moeinGuidField;

        private System.Guid decimalGuidField;

        private System.Guid guidField;

        private System.DateTime modifiedField;

        /// <remarks/>
        public int IdSandogh
        {
            get
            {
                return this.idSandoghField;
            }
            set
            {
                this.idSandoghField = value;
            }
        }

        /// <remarks/>
        public decimal Price
        {
            get
            {
                return this.priceField;
            }
            set
            {
                this.priceField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public System.DateTime DateM
        {
            get
            {
                return this.dateMField;
            }
            set
            {
                this.dateMField = value;
            }
        }

        /// <remarks/>
        public System.Guid MasterGuid
        {
            get
            {
                return this.masterGuidField;
            }
            set
            {
                this.masterGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid TafsilGuid
        {
            get
            {
                return this.tafsilGuidField;
            }
            set
            {
                this.tafsilGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid MoeinGuid
        {
            get
            {
                return this.moeinGuidField;
            }
            set
            {
                this.moeinGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid DecimalGuid
        {
            get
            {
                return this.decimalGuidField;
            }
            set
            {
                this.decimalGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid Guid
        {
            get
            {
                return this.guidField;
            }
            set
            {
                this.guidField = value;
            }
        }

        /// <remarks/>
        public System.DateTime Modified
        {
            get
            {
                return this.modifiedField;
            }
            set
            {
                this.modifiedField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    public class WebReceptionCheck
    {

        private string numberField;

        private bool personalField;

        private string bankNameField;

        private string descriptionField;

        private System.DateTime dateField;

        private decimal priceField;

        private string hesabNumField;

        private string poshtNomrehField;

        private ENUMCheck statusField;

        private System.Guid masterGuidField;

        private System.Guid a2re_PardazandeHTreeGuidField;

        private System.DateTime a2re_ReceptionDateField;

        private bool aval2reField;

        private System.Guid guidField;

        private System.DateTime modifiedField;

        private System.Guid decimalGuidField;

        /// <remarks/>
        public string Number
        {
            get
            {
                return this.numberField;
            }
            set
            {
                this.numberField = value;
            }
        }

        /// <remarks/>
        public bool Personal
        {
            get
            {
                return this.personalField;
            }
            set
            {
                this.personalField = value;
            }
        }

        /// <remarks/>
        public string BankName
        {
            get
            {
                return this.bankNameField;
            }
            set
            {
                this.bankNameField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public System.DateTime Date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }

        /// <remarks/>
        public decimal Price
        {
            get
            {
                return this.priceField;
            }
            set
            {
                this.priceField = value;
            }
        }

        /// <remarks/>
        public string HesabNum
        {
            get
            {
                return this.hesabNumField;
            }
            set
            {
                this.hesabNumField = value;
            }
        }

        /// <remarks/>
        public string PoshtNomreh
        {
            get
            {
                return this.poshtNomrehField;
            }
            set
            {
                this.poshtNomrehField = value;
            }
        }

        /// <remarks/>
        public ENUMCheck Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        /// <remarks/>
        public System.Guid MasterGuid
        {
            get
            {
                return this.masterGuidField;
            }
            set
            {
                this.masterGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid A2re_PardazandeHTreeGuid
        {
            get
            {
                return this.a2re_PardazandeHTreeGuidField;
            }
            set
            {
                this.a2re_PardazandeHTreeGuidField = value;
            }
        }

        /// <remarks/>
        public System.DateTime A2re_ReceptionDate
        {
            get
            {
                return this.a2re_ReceptionDateField;
            }
            set
            {
                this.a2re_ReceptionDateField = value;
            }
        }

        /// <remarks/>
        public bool Aval2re
        {
            get
            {
                return this.aval2reField;
            }
            set
            {
                this.aval2reField = value;
            }
        }

        /// <remarks/>
        public System.Guid Guid
        {
            get
            {
                return this.guidField;
            }
            set
            {
                this.guidField = value;
            }
        }

        /// <remarks/>
        public System.DateTime Modified
        {
            get
            {
                return this.modifiedField;
            }
            set
            {
                this.modifiedField = value;
            }
        }

        /// <remarks/>
        public System.Guid DecimalGuid
        {
            get
            {
                return this.decimalGuidField;
            }
            set
            {
                this.decimalGuidField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WebReception))]
    public class SerializableOfWebReception
    {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    public class WebReception : SerializableOfWebReception
    {

        private int idField;

        private bool isCheckedField;

        private int id2Field;

        private int moeinIdField;

        private int tafsilIdField;

        private System.Guid tafsilGuidField;

        private short sanadStField;

        private int sanadNoField;

        private decimal afterAccountField;

        private decimal beforeAccountField;

        private bool statusField;

        private short idUserField;

        private string descriptionField;

        private System.Guid guidField;

        private System.DateTime modifiedField;

        private System.DateTime dateField;

        private ENSource sourceField;

        private string lkSerialField;

        private string hddSerialField;

        private string cpuSerialField;

        private System.DateTime dateSabtField;

        private string androidImeField;

        private string ipField;

        private int referencedIdField;

        private WebReceptionCheck[] listCheckField;

        private WebReceptionNaghd[] listNaghdField;

        private WebReceptionHavale[] listBankField;

        private WebSanad_Det[] listEnteghalField;

        private string receptionDataField;

        private System.DateTime deliveryDateField;

        private int deliveryIdField;

        private System.Nullable<bool> deliveryStatusField;

        private string deliveryMessageField;

        private string deliveryShortMessageField;

        private bool isTempField;

        private DependencyType dependencyTypeField;

        private PaymentMethod paymentMethodField;

        private System.Guid moeinGuidField;

        private System.Guid userGuidField;

        private string hostRefrencedField;

        /// <remarks/>
        public int Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <remarks/>
        public bool IsChecked
        {
            get
            {
                return this.isCheckedField;
            }
            set
            {
                this.isCheckedField = value;
            }
        }

        /// <remarks/>
        public int Id2
        {
            get
            {
                return this.id2Field;
            }
            set
            {
                this.id2Field = value;
            }
        }

        /// <remarks/>
        public int MoeinId
        {
            get
            {
                return this.moeinIdField;
            }
            set
            {
                this.moeinIdField = value;
            }
        }

        /// <remarks/>
        public int TafsilId
        {
            get
            {
                return this.tafsilIdField;
            }
            set
            {
                this.tafsilIdField = value;
            }
        }

        /// <remarks/>
        public System.Guid TafsilGuid
        {
            get
            {
                return this.tafsilGuidField;
            }
            set
            {
                this.tafsilGuidField = value;
            }
        }

        /// <remarks/>
        public short SanadSt
        {
            get
            {
                return this.sanadStField;
            }
            set
            {
                this.sanadStField = value;
            }
        }

        /// <remarks/>
        public int SanadNo
        {
            get
            {
                return this.sanadNoField;
            }
            set
            {
                this.sanadNoField = value;
            }
        }

        /// <remarks/>
        public decimal AfterAccount
        {
            get
            {
                return this.afterAccountField;
            }
            set
            {
                this.afterAccountField = value;
            }
        }

        /// <remarks/>
        public decimal BeforeAccount
        {
            get
            {
                return this.beforeAccountField;
            }
            set
            {
                this.beforeAccountField = value;
            }
        }

        /// <remarks/>
        public bool Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        /// <remarks/>
        public short IdUser
        {
            get
            {
                return this.idUserField;
            }
            set
            {
                this.idUserField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public System.Guid Guid
        {
            get
            {
                return this.guidField;
            }
            set
            {
                this.guidField = value;
            }
        }

        /// <remarks/>
        public System.DateTime Modified
        {
            get
            {
                return this.modifiedField;
            }
            set
            {
                this.modifiedField = value;
            }
        }

        /// <remarks/>
        public System.DateTime Date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }

        /// <remarks/>
        public ENSource Source
        {
            get
            {
                return this.sourceField;
            }
            set
            {
                this.sourceField = value;
            }
        }

        /// <remarks/>
        public string LkSerial
        {
            get
            {
                return this.lkSerialField;
            }
            set
            {
                this.lkSerialField = value;
            }
        }

        /// <remarks/>
        public string HddSerial
        {
            get
            {
                return this.hddSerialField;
            }
            set
            {
                this.hddSerialField = value;
            }
        }

        /// <remarks/>
        public string CpuSerial
        {
            get
            {
                return this.cpuSerialField;
            }
            set
            {
                this.cpuSerialField = value;
            }
        }

        /// <remarks/>
        public System.DateTime DateSabt
        {
            get
            {
                return this.dateSabtField;
            }
            set
            {
                this.dateSabtField = value;
            }
        }

        /// <remarks/>
        public string AndroidIme
        {
            get
            {
                return this.androidImeField;
            }
            set
            {
                this.androidImeField = value;
            }
        }

        /// <remarks/>
        public string Ip
        {
            get
            {
                return this.ipField;
            }
            set
            {
                this.ipField = value;
            }
        }

        /// <remarks/>
        public int ReferencedId
        {
            get
            {
                return this.referencedIdField;
            }
            set
            {
                this.referencedIdField = value;
            }
        }

        /// <remarks/>
        public WebReceptionCheck[] ListCheck
        {
            get
            {
                return this.listCheckField;
            }
            set
            {
                this.listCheckField = value;
            }
        }

        /// <remarks/>
        public WebReceptionNaghd[] ListNaghd
        {
            get
            {
                return this.listNaghdField;
            }
            set
            {
                this.listNaghdField = value;
            }
        }

        /// <remarks/>
        public WebReceptionHavale[] ListBank
        {
            get
            {
                return this.listBankField;
            }
            set
            {
                this.listBankField = value;
            }
        }

        /// <remarks/>
        public WebSanad_Det[] ListEnteghal
        {
            get
            {
                return this.listEnteghalField;
            }
            set
            {
                this.listEnteghalField = value;
            }
        }

        /// <remarks/>
        public string ReceptionData
        {
            get
            {
                return this.receptionDataField;
            }
            set
            {
                this.receptionDataField = value;
            }
        }

        /// <remarks/>
        public System.DateTime DeliveryDate
        {
            get
            {
                return this.deliveryDateField;
            }
            set
            {
                this.deliveryDateField = value;
            }
        }

        /// <remarks/>
        public int DeliveryId
        {
            get
            {
                return this.deliveryIdField;
            }
            set
            {
                this.deliveryIdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<bool> DeliveryStatus
        {
            get
            {
                return this.deliveryStatusField;
            }
            set
            {
                this.deliveryStatusField = value;
            }
        }

        /// <remarks/>
        public string DeliveryMessage
        {
            get
            {
                return this.deliveryMessageField;
            }
            set
            {
                this.deliveryMessageField = value;
            }
        }

        /// <remarks/>
        public string DeliveryShortMessage
        {
            get
            {
                return this.deliveryShortMessageField;
            }
            set
            {
                this.deliveryShortMessageField = value;
            }
        }

        /// <remarks/>
        public bool IsTemp
        {
            get
            {
                return this.isTempField;
            }
            set
            {
                this.isTempField = value;
            }
        }

        /// <remarks/>
        public DependencyType DependencyType
        {
            get
            {
                return this.dependencyTypeField;
            }
            set
            {
                this.dependencyTypeField = value;
            }
        }

        /// <remarks/>
        public PaymentMethod PaymentMethod
        {
            get
            {
                return this.paymentMethodField;
            }
            set
            {
                this.paymentMethodField = value;
            }
        }

        /// <remarks/>
        public System.Guid MoeinGuid
        {
            get
            {
                return this.moeinGuidField;
            }
            set
            {
                this.moeinGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid UserGuid
        {
            get
            {
                return this.userGuidField;
            }
            set
            {
                this.userGuidField = value;
            }
        }

        /// <remarks/>
        public string HostRefrenced
        {
            get
            {
                return this.hostRefrencedField;
            }
            set
            {
                this.hostRefrencedField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    public class WebSanad_Det
    {

        private decimal debitField;

        private decimal creditField;

        private string descriptionField;

        private System.DateTime modifiedField;

        private System.Guid guidField;

        private double qtField;

        private System.Guid masterGuidField;

        private int sanadNoField;

        private string codeMoeinField;

        private string codeTafsilField;

        private System.Guid sanadGuidField;

        private System.Guid moeinGuidField;

        private System.Guid tafsilGuidField;

        private System.Guid decimalGuidField;

        private System.Guid masterSanadField;

        private Document masterTypeField;

        /// <remarks/>
        public decimal Debit
        {
            get
            {
                return this.debitField;
            }
            set
            {
                this.debitField = value;
            }
        }

        /// <remarks/>
        public decimal Credit
        {
            get
            {
                return this.creditField;
            }
            set
            {
                this.creditField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public System.DateTime Modified
        {
            get
            {
                return this.modifiedField;
            }
            set
            {
                this.modifiedField = value;
            }
        }

        /// <remarks/>
        public System.Guid Guid
        {
            get
            {
                return this.guidField;
            }
            set
            {
                this.guidField = value;
            }
        }

        /// <remarks/>
        public double Qt
        {
            get
            {
                return this.qtField;
            }
            set
            {
                this.qtField = value;
            }
        }

        /// <remarks/>
        public System.Guid MasterGuid
        {
            get
            {
                return this.masterGuidField;
            }
            set
            {
                this.masterGuidField = value;
            }
        }

        /// <remarks/>
        public int SanadNo
        {
            get
            {
                return this.sanadNoField;
            }
            set
            {
                this.sanadNoField = value;
            }
        }

        /// <remarks/>
        public string CodeMoein
        {
            get
            {
                return this.codeMoeinField;
            }
            set
            {
                this.codeMoeinField = value;
            }
        }

        /// <remarks/>
        public string CodeTafsil
        {
            get
            {
                return this.codeTafsilField;
            }
            set
            {
                this.codeTafsilField = value;
            }
        }

        /// <remarks/>
        public System.Guid SanadGuid
        {
            get
            {
                return this.sanadGuidField;
            }
            set
            {
                this.sanadGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid MoeinGuid
        {
            get
            {
                return this.moeinGuidField;
            }
            set
            {
                this.moeinGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid TafsilGuid
        {
            get
            {
                return this.tafsilGuidField;
            }
            set
            {
                this.tafsilGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid DecimalGuid
        {
            get
            {
                return this.decimalGuidField;
            }
            set
            {
                this.decimalGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid MasterSanad
        {
            get
            {
                return this.masterSanadField;
            }
            set
            {
                this.masterSanadField = value;
            }
        }

        /// <remarks/>
        public Document MasterType
        {
            get
            {
                return this.masterTypeField;
            }
            set
            {
                this.masterTypeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    public class WebPardakhtNaghd
    {

        private int idSandoghField;

        private string descriptionField;

        private decimal priceField;

        private System.Guid guidField;

        private System.DateTime modifiedField;

        private System.Guid tafsilGuidField;

        private System.Guid moeinGuidField;

        private System.Guid masterGuidField;

        /// <remarks/>
        public int IdSandogh
        {
            get
            {
                return this.idSandoghField;
            }
            set
            {
                this.idSandoghField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public decimal Price
        {
            get
            {
                return this.priceField;
            }
            set
            {
                this.priceField = value;
            }
        }

        /// <remarks/>
        public System.Guid Guid
        {
            get
            {
                return this.guidField;
            }
            set
            {
                this.guidField = value;
            }
        }

        /// <remarks/>
        public System.DateTime Modified
        {
            get
            {
                return this.modifiedField;
            }
            set
            {
                this.modifiedField = value;
            }
        }

        /// <remarks/>
        public System.Guid TafsilGuid
        {
            get
            {
                return this.tafsilGuidField;
            }
            set
            {
                this.tafsilGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid MoeinGuid
        {
            get
            {
                return this.moeinGuidField;
            }
            set
            {
                this.moeinGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid MasterGuid
        {
            get
            {
                return this.masterGuidField;
            }
            set
            {
                this.masterGuidField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    public class WebPardakhtCheckSh
    {

        private string numberField;

        private int idbankField;

        private string descriptionField;

        private System.DateTime dateSaresidField;

        private decimal priceField;

        private System.Guid guidField;

        private short statusField;

        private System.DateTime modifiedField;

        private System.Guid guidbankField;

        private System.Guid masterGuidField;

        private System.DateTime pardakhtDateField;

        private bool aval2reField;

        private System.Guid girandeHTreeGuidField;

        /// <remarks/>
        public string Number
        {
            get
            {
                return this.numberField;
            }
            set
            {
                this.numberField = value;
            }
        }

        /// <remarks/>
        public int Idbank
        {
            get
            {
                return this.idbankField;
            }
            set
            {
                this.idbankField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public System.DateTime DateSaresid
        {
            get
            {
                return this.dateSaresidField;
            }
            set
            {
                this.dateSaresidField = value;
            }
        }

        /// <remarks/>
        public decimal Price
        {
            get
            {
                return this.priceField;
            }
            set
            {
                this.priceField = value;
            }
        }

        /// <remarks/>
        public System.Guid Guid
        {
            get
            {
                return this.guidField;
            }
            set
            {
                this.guidField = value;
            }
        }

        /// <remarks/>
        public short Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        /// <remarks/>
        public System.DateTime Modified
        {
            get
            {
                return this.modifiedField;
            }
            set
            {
                this.modifiedField = value;
            }
        }

        /// <remarks/>
        public System.Guid Guidbank
        {
            get
            {
                return this.guidbankField;
            }
            set
            {
                this.guidbankField = value;
            }
        }

        /// <remarks/>
        public System.Guid MasterGuid
        {
            get
            {
                return this.masterGuidField;
            }
            set
            {
                this.masterGuidField = value;
            }
        }

        /// <remarks/>
        public System.DateTime PardakhtDate
        {
            get
            {
                return this.pardakhtDateField;
            }
            set
            {
                this.pardakhtDateField = value;
            }
        }

        /// <remarks/>
        public bool Aval2re
        {
            get
            {
                return this.aval2reField;
            }
            set
            {
                this.aval2reField = value;
            }
        }

        /// <remarks/>
        public System.Guid GirandeHTreeGuid
        {
            get
            {
                return this.girandeHTreeGuidField;
            }
            set
            {
                this.girandeHTreeGuidField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WebPardakhtCheckM))]
    public class SerializableOfWebPardakhtCheckM
    {
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://webservice.vendor.example/")]
    public class WebPardakhtCheckM : SerializableOfWebPardakhtCheckM
    {

        private int idCheckField;

        private string descriptionField;

        private decimal priceField;

        private System.Guid guidField;

        private System.DateTime modifiedField;

        private System.Guid guidCheckField;

        private System.Guid decimalGuidField;

        private System.Guid masterGuidField;

        /// <remarks/>
        public int IdCheck
        {
            get
            {
                return this.idCheckField;
            }
            set
            {
                this.idCheckField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public decimal Price
        {
            get
            {
                return this.priceField;
            }
            set
            {
                this.priceField = value;
            }
        }

        /// <remarks/>
        public System.Guid Guid
        {
            get
            {
                return this.guidField;
            }
            set
            {
                this.guidField = value;
            }
        }

        /// <remarks/>
        public System.DateTime Modified
        {
            get
            {
                return this.modifiedField;
            }
            set
            {
                this.modifiedField = value;
            }
        }

        /// <remarks/>
        public System.Guid GuidCheck
        {
            get
            {
                return this.guidCheckField;
            }
            set
            {
                this.guidCheckField = value;
            }
        }

        /// <remarks/>
        public System.Guid DecimalGuid
        {
            get
            {
                return this.decimalGuidField;
            }
            set
            {
                this.decimalGuidField = value;
            }
        }

        /// <remarks/>
        public System.Guid MasterGuid
        {
            get
            {
                return this.masterGuidField;
            }
            set
            {
                this.masterGuidField = value;
            }
        }
    }
}
