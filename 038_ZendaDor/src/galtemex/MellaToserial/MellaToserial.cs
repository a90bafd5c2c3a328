#pragma warning disable 1591

namespace ZendaDor.galtemex.MellaToserial {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class WebOrder : SerializableOfWebOrder {
        
        private string hostRefrencedField;
        
        private WebSanad_Det[] listSanadField;
        
        private WebOrderDetail[] listKalaField;
        
        private WebOrderService[] listKhadamatField;
        
        private int idField;
        
        private short userAccIdField;
        
        private System.Guid userAccGuidField;
        
        private int moeinIdField;
        
        private int id2Field;
        
        private System.DateTime dateField;
        
        private decimal discountField;
        
        private string descriptionField;
        
        private decimal kerayeField;
        
        private Document factorTypeField;
        
        private EnPriceType priceTypeField;
        
        private System.Guid guidField;
        
        private System.Guid receptionGuidField;
        
        private System.Guid aghsatGuidField;
        
        private SanadSt sanadStField;
        
        private int sanadNoField;
        
        private int b4MoeinIdField;
        
        private string barnameNoField;
        
        private short printCountField;
        
        private System.Nullable<System.DateTime> printDateField;
        
        private string bazaryabFullNameField;
        
        private string customerFullNameField;
        
        private decimal sumKalaField;
        
        private decimal sumKhadamatField;
        
        private decimal sumField;
        
        private decimal totalSumField;
        
        private System.Guid userGuidField;
        
        private decimal b1Field;
        
        private int b1TafsilIdField;
        
        private int b1MoeinIdField;
        
        private decimal b2Field;
        
        private int b2TafsilIdField;
        
        private int b2MoeinIdField;
        
        private decimal b3Field;
        
        private int b3TafsilIdField;
        
        private int b3MoeinIdField;
        
        private decimal b4Field;
        
        private int b4TafsilIdField;
        
        private int tasvieDayField;
        
        private System.DateTime modifiedField;
        
        private int fishNoField;
        
        private decimal taxField;
        
        private int taxHTreeIdField;
        
        private int avarezHTreeIdField;
        
        private decimal avarezField;
        
        private int sendPcCountField;
        
        private ENSource sourceField;
        
        private string lkSerialField;
        
        private string hddSerialField;
        
        private int tafsilIdField;
        
        private System.Guid tafsilGuidField;
        
        private string cpuSerialField;
        
        private System.DateTime dateSabtField;
        
        private string androidImeField;
        
        private string ipField;
        
        private short dailyFactorNoField;
        
        private decimal totalHazine1Field;
        
        private decimal totalHazine2Field;
        
        private decimal totalHazine3Field;
        
        private decimal totalHazine4Field;
        
        private decimal totalHazine5Field;
        
        private decimal totalHazineField;
        
        private int referencedIdField;
        
        private decimal aghlamSumField;
        
        private decimal totalDiscountField;
        
        private System.Guid pardakhtGuidField;
        
        private decimal pardakhtSumField;
        
        private int receptionIdField;
        
        private decimal beforeAccountField;
        
        private decimal afterAccountField;
        
        private decimal discountRowsField;
        
        private WebPardakht pardakhtField;
        
        private WebReception receptionField;
        
        private WebGardeshTafsili[] sanadArrField;
        
        private int fareMoeinIdField;
        
        private int fareTafsilIdField;
        
        private System.DateTime deliveryDateField;
        
        private int deliveryIdField;
        
        private System.Nullable<bool> deliveryStatusField;
        
        private string deliveryMessageField;
        
        private string deliveryShortMessageField;
        
        private bool isTempField;
        
        private System.Guid fareTafsilGuidField;
        
        private System.Guid fareMoeinGuidField;
        
        private System.Guid b1TafsilGuidField;
        
        private System.Guid b2TafsilGuidField;
        
        private System.Guid b3TafsilGuidField;
        
        private System.Guid b4TafsilGuidField;
        
        private System.Guid b1MoeinGuidField;
        
        private System.Guid b2MoeinGuidField;
        
        private System.Guid b3MoeinGuidField;
        
        private System.Guid b4MoeinGuidField;
        
        private string custNameField;

        private string custFamilyField;

        private string custMobileField;

        private string custAddressField;

        private string custZipCodeField;

        private string custTellField;

        private System.Guid hazineTafsilGuid1Field;

        private System.Guid hazineTafsilGuid2Field;

        private System.Guid hazineTafsilGuid3Field;

        private System.Guid hazineTafsilGuid4Field;

        private System.Guid hazineTafsilGuid5Field;

        private System.Guid hazineMoeinGuid1Field;

        private System.Guid hazineMoeinGuid2Field;

        private System.Guid hazineMoeinGuid3Field;

        private System.Guid hazineMoeinGuid4Field;

        private System.Guid hazineMoeinGuid5Field;

        private System.Guid avarezTafsilGuidField;
        
        private System.Guid avarezMoeinGuidField;
        
        private System.Guid taxTafsilGuidField;
        
        private System.Guid taxMoeinGuidField;
        
        private System.Guid moeinGuidField;
        
        private PaymentMethod paymentMethodField;
        
        public string HostRefrenced {
            get {
                return this.hostRefrencedField;
            }
            set {
                this.hostRefrencedField = value;
            }
        }
        
        public WebSanad_Det[] ListSanad {
            get {
                return this.listSanadField;
            }
            set {
                this.listSanadField = value;
            }
        }
        
        public WebOrderDetail[] ListKala {
            get {
                return this.listKalaField;
            }
            set {
                this.listKalaField = value;
            }
        }
        
        public WebOrderService[] ListKhadamat {
            get {
                return this.listKhadamatField;
            }
            set {
                this.listKhadamatField = value;
            }
        }
        
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public short UserAccId {
            get {
                return this.userAccIdField;
            }
            set {
                this.userAccIdField = value;
            }
        }
        
        public System.Guid UserAccGuid {
            get {
                return this.userAccGuidField;
            }
            set {
                this.userAccGuidField = value;
            }
        }
        
        public int MoeinId {
            get {
                return this.moeinIdField;
            }
            set {
                this.moeinIdField = value;
            }
        }
        
        public int Id2 {
            get {
                return this.id2Field;
            }
            set {
                this.id2Field = value;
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
        
        public decimal Discount {
            get {
                return this.discountField;
            }
            set {
                this.discountField = value;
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
        
        public decimal Keraye {
            get {
                return this.kerayeField;
            }
            set {
                this.kerayeField = value;
            }
        }
        
        public Document FactorType {
            get {
                return this.factorTypeField;
            }
            set {
                this.factorTypeField = value;
            }
        }
        
        public EnPriceType PriceType {
            get {
                return this.priceTypeField;
            }
            set {
                this.priceTypeField = value;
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
        
        public System.Guid ReceptionGuid {
            get {
                return this.receptionGuidField;
            }
            set {
                this.receptionGuidField = value;
            }
        }
        
        public System.Guid AghsatGuid {
            get {
                return this.aghsatGuidField;
            }
            set {
                this.aghsatGuidField = value;
            }
        }
        
        public SanadSt SanadSt {
            get {
                return this.sanadStField;
            }
            set {
                this.sanadStField = value;
            }
        }
        
        public int SanadNo {
            get {
                return this.sanadNoField;
            }
            set {
                this.sanadNoField = value;
            }
        }
        
        public int B4MoeinId {
            get {
                return this.b4MoeinIdField;
            }
            set {
                this.b4MoeinIdField = value;
            }
        }
        
        public string BarnameNo {
            get {
                return this.barnameNoField;
            }
            set {
                this.barnameNoField = value;
            }
        }
        
        public short PrintCount {
            get {
                return this.printCountField;
            }
            set {
                this.printCountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> PrintDate {
            get {
                return this.printDateField;
            }
            set {
                this.printDateField = value;
            }
        }
        
        public string BazaryabFullName {
            get {
                return this.bazaryabFullNameField;
            }
            set {
                this.bazaryabFullNameField = value;
            }
        }
        
        public string CustomerFullName {
            get {
                return this.customerFullNameField;
            }
            set {
                this.customerFullNameField = value;
            }
        }
        
        public decimal SumKala {
            get {
                return this.sumKalaField;
            }
            set {
                this.sumKalaField = value;
            }
        }
        
        public decimal SumKhadamat {
            get {
                return this.sumKhadamatField;
            }
            set {
                this.sumKhadamatField = value;
            }
        }
        
        public decimal Sum {
            get {
                return this.sumField;
            }
            set {
                this.sumField = value;
            }
        }
        
        public decimal TotalSum {
            get {
                return this.totalSumField;
            }
            set {
                this.totalSumField = value;
            }
        }
        
        public System.Guid UserGuid {
            get {
                return this.userGuidField;
            }
            set {
                this.userGuidField = value;
            }
        }
        
        public decimal B1 {
            get {
                return this.b1Field;
            }
            set {
                this.b1Field = value;
            }
        }
        
        public int B1TafsilId {
            get {
                return this.b1TafsilIdField;
            }
            set {
                this.b1TafsilIdField = value;
            }
        }
        
        public int B1MoeinId {
            get {
                return this.b1MoeinIdField;
            }
            set {
                this.b1MoeinIdField = value;
            }
        }
        
        public decimal B2 {
            get {
                return this.b2Field;
            }
            set {
                this.b2Field = value;
            }
        }
        
        public int B2TafsilId {
            get {
                return this.b2TafsilIdField;
            }
            set {
                this.b2TafsilIdField = value;
            }
        }
        
        public int B2MoeinId {
            get {
                return this.b2MoeinIdField;
            }
            set {
                this.b2MoeinIdField = value;
            }
        }
        
        public decimal B3 {
            get {
                return this.b3Field;
            }
            set {
                this.b3Field = value;
            }
        }
        
        public int B3TafsilId {
            get {
                return this.b3TafsilIdField;
            }
            set {
                this.b3TafsilIdField = value;
            }
        }
        
        public int B3MoeinId {
            get {
                return this.b3MoeinIdField;
            }
            set {
                this.b3MoeinIdField = value;
            }
        }
        
        public decimal B4 {
            get {
                return this.b4Field;
            }
            set {
                this.b4Field = value;
            }
        }
        
        public int B4TafsilId {
            get {
                return this.b4TafsilIdField;
            }
            set {
                this.b4TafsilIdField = value;
            }
        }
        
        public int TasvieDay {
            get {
                return this.tasvieDayField;
            }
            set {
                this.tasvieDayField = value;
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
        
        public int FishNo {
            get {
                return this.fishNoField;
            }
            set {
                this.fishNoField = value;
            }
        }
        
        public decimal Tax {
            get {
                return this.taxField;
            }
            set {
                this.taxField = value;
            }
        }
        
        public int TaxHTreeId {
            get {
                return this.taxHTreeIdField;
            }
            set {
                this.taxHTreeIdField = value;
            }
        }
        
        public int AvarezHTreeId {
            get {
                return this.avarezHTreeIdField;
            }
            set {
                this.avarezHTreeIdField = value;
            }
        }
        
        public decimal Avarez {
            get {
                return this.avarezField;
            }
            set {
                this.avarezField = value;
            }
        }
        
        public int SendPcCount {
            get {
                return this.sendPcCountField;
            }
            set {
                this.sendPcCountField = value;
            }
        }
        
        public ENSource Source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }
        
        public string LkSerial {
            get {
                return this.lkSerialField;
            }
            set {
                this.lkSerialField = value;
            }
        }
        
        public string HddSerial {
            get {
                return this.hddSerialField;
            }
            set {
                this.hddSerialField = value;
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
        
        public System.Guid TafsilGuid {
            get {
                return this.tafsilGuidField;
            }
            set {
                this.tafsilGuidField = value;
            }
        }
        
        public string CpuSerial {
            get {
                return this.cpuSerialField;
            }
            set {
                this.cpuSerialField = value;
            }
        }
        
        public System.DateTime DateSabt {
            get {
                return this.dateSabtField;
            }
            set {
                this.dateSabtField = value;
            }
        }
        
        public string AndroidIme {
            get {
                return this.androidImeField;
            }
            set {
                this.androidImeField = value;
            }
        }
        
        public string Ip {
            get {
                return this.ipField;
            }
            set {
                this.ipField = value;
            }
        }
        
        public short DailyFactorNo {
            get {
                return this.dailyFactorNoField;
            }
            set {
                this.dailyFactorNoField = value;
            }
        }
        
        public decimal TotalHazine1 {
            get {
                return this.totalHazine1Field;
            }
            set {
                this.totalHazine1Field = value;
            }
        }
        
        public decimal TotalHazine2 {
            get {
                return this.totalHazine2Field;
            }
            set {
                this.totalHazine2Field = value;
            }
        }
        
        public decimal TotalHazine3 {
            get {
                return this.totalHazine3Field;
            }
            set {
                this.totalHazine3Field = value;
            }
        }
        
        public decimal TotalHazine4 {
            get {
                return this.totalHazine4Field;
            }
            set {
                this.totalHazine4Field = value;
            }
        }
        
        public decimal TotalHazine5 {
            get {
                return this.totalHazine5Field;
            }
            set {
                this.totalHazine5Field = value;
            }
        }
        
        public decimal TotalHazine {
            get {
                return this.totalHazineField;
            }
            set {
                this.totalHazineField = value;
            }
        }
        
        public int ReferencedId {
            get {
                return this.referencedIdField;
            }
            set {
                this.referencedIdField = value;
            }
        }
        
        public decimal AghlamSum {
            get {
                return this.aghlamSumField;
            }
            set {
                this.aghlamSumField = value;
            }
        }
        
        public decimal TotalDiscount {
            get {
                return this.totalDiscountField;
            }
            set {
                this.totalDiscountField = value;
            }
        }
        
        public System.Guid PardakhtGuid {
            get {
                return this.pardakhtGuidField;
            }
            set {
                this.pardakhtGuidField = value;
            }
        }
        
        public decimal PardakhtSum {
            get {
                return this.pardakhtSumField;
            }
            set {
                this.pardakhtSumField = value;
            }
        }
        
        public int ReceptionId {
            get {
                return this.receptionIdField;
            }
            set {
                this.receptionIdField = value;
            }
        }
        
        public decimal BeforeAccount {
            get {
                return this.beforeAccountField;
            }
            set {
                this.beforeAccountField = value;
            }
        }
        
        public decimal AfterAccount {
            get {
                return this.afterAccountField;
            }
            set {
                this.afterAccountField = value;
            }
        }
        
        public decimal DiscountRows {
            get {
                return this.discountRowsField;
            }
            set {
                this.discountRowsField = value;
            }
        }
        
        public WebPardakht Pardakht {
            get {
                return this.pardakhtField;
            }
            set {
                this.pardakhtField = value;
            }
        }
        
        public WebReception Reception {
            get {
                return this.receptionField;
            }
            set {
                this.receptionField = value;
            }
        }
        
        public WebGardeshTafsili[] SanadArr {
            get {
                return this.sanadArrField;
            }
            set {
                this.sanadArrField = value;
            }
        }
        
        public int FareMoeinId {
            get {
                return this.fareMoeinIdField;
            }
            set {
                this.fareMoeinIdField = value;
            }
        }
        
        public int FareTafsilId {
            get {
                return this.fareTafsilIdField;
            }
            set {
                this.fareTafsilIdField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> DeliveryStatus {
            get {
                return this.deliveryStatusField;
            }
            set {
                this.deliveryStatusField = value;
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
        
        public bool IsTemp {
            get {
                return this.isTempField;
            }
            set {
                this.isTempField = value;
            }
        }
        
        public System.Guid FareTafsilGuid {
            get {
                return this.fareTafsilGuidField;
            }
            set {
                this.fareTafsilGuidField = value;
            }
        }
        
        public System.Guid FareMoeinGuid {
            get {
                return this.fareMoeinGuidField;
            }
            set {
                this.fareMoeinGuidField = value;
            }
        }
        
        public System.Guid B1TafsilGuid {
            get {
                return this.b1TafsilGuidField;
            }
            set {
                this.b1TafsilGuidField = value;
            }
        }
        
        public System.Guid B2TafsilGuid {
            get {
                return this.b2TafsilGuidField;
            }
            set {
                this.b2TafsilGuidField = value;
            }
        }
        
        public System.Guid B3TafsilGuid {
            get {
                return this.b3TafsilGuidField;
            }
            set {
                this.b3TafsilGuidField = value;
            }
        }
        
        public System.Guid B4TafsilGuid {
            get {
                return this.b4TafsilGuidField;
            }
            set {
                this.b4TafsilGuidField = value;
            }
        }
        
        public System.Guid B1MoeinGuid {
            get {
                return this.b1MoeinGuidField;
            }
            set {
                this.b1MoeinGuidField = value;
            }
        }
        
        public System.Guid B2MoeinGuid {
            get {
                return this.b2MoeinGuidField;
            }
            set {
                this.b2MoeinGuidField = value;
            }
        }
        
        public System.Guid B3MoeinGuid {
            get {
                return this.b3MoeinGuidField;
            }
            set {
                this.b3MoeinGuidField = value;
            }
        }
        
        public System.Guid B4MoeinGuid {
            get {
                return this.b4MoeinGuidField;
            }
            set {
                this.b4MoeinGuidField = value;
            }
        }
        
        public string CustName {
            get {
                return this.custNameField;
            }
            set {
                this.custNameField = value;
            }
        }

        public string CustFamily {
            get {
                return this.custFamilyField;
            }
            set {
                this.custFamilyField = value;
            }
        }

        public string CustMobile {
            get {
                return this.custMobileField;
            }
            set {
                this.custMobileField = value;
            }
        }

        public string CustAddress {
            get {
                return this.custAddressField;
            }
            set {
                this.custAddressField = value;
            }
        }

        public string CustZipCode {
            get {
                return this.custZipCodeField;
            }
            set {
                this.custZipCodeField = value;
            }
        }

        public string CustTell {
            get {
                return this.custTellField;
            }
            set {
                this.custTellField = value;
            }
        }

        public System.Guid HazineTafsilGuid1 {
            get {
                return this.hazineTafsilGuid1Field;
            }
            set {
                this.hazineTafsilGuid1Field = value;
            }
        }

        public System.Guid HazineTafsilGuid2 {
            get {
                return this.hazineTafsilGuid2Field;
            }
            set {
                this.hazineTafsilGuid2Field = value;
            }
        }

        public System.Guid HazineTafsilGuid3 {
            get {
                return this.hazineTafsilGuid3Field;
            }
            set {
                this.hazineTafsilGuid3Field = value;
            }
        }

        public System.Guid HazineTafsilGuid4 {
            get {
                return this.hazineTafsilGuid4Field;
            }
            set {
                this.hazineTafsilGuid4Field = value;
            }
        }

        public System.Guid HazineTafsilGuid5 {
            get {
                return this.hazineTafsilGuid5Field;
            }
            set {
                this.hazineTafsilGuid5Field = value;
            }
        }

        public System.Guid HazineMoeinGuid1 {
            get {
                return this.hazineMoeinGuid1Field;
            }
            set {
                this.hazineMoeinGuid1Field = value;
            }
        }

        public System.Guid HazineMoeinGuid2 {
            get {
                return this.hazineMoeinGuid2Field;
            }
            set {
                this.hazineMoeinGuid2Field = value;
            }
        }

        public System.Guid HazineMoeinGuid3 {
            get {
                return this.hazineMoeinGuid3Field;
            }
            set {
                this.hazineMoeinGuid3Field = value;
            }
        }

        public System.Guid HazineMoeinGuid4 {
            get {
                return this.hazineMoeinGuid4Field;
            }
            set {
                this.hazineMoeinGuid4Field = value;
            }
        }

        public System.Guid HazineMoeinGuid5 {
            get {
                return this.hazineMoeinGuid5Field;
            }
            set {
                this.hazineMoeinGuid5Field = value;
            }
        }

        public System.Guid AvarezTafsilGuid {
            get {
                return this.avarezTafsilGuidField;
            }
            set {
                this.avarezTafsilGuidField = value;
            }
        }
        
        public System.Guid AvarezMoeinGuid {
            get {
                return this.avarezMoeinGuidField;
            }
            set {
                this.avarezMoeinGuidField = value;
            }
        }
        
        public System.Guid TaxTafsilGuid {
            get {
                return this.taxTafsilGuidField;
            }
            set {
                this.taxTafsilGuidField = value;
            }
        }
        
        public System.Guid TaxMoeinGuid {
            get {
                return this.taxMoeinGuidField;
            }
            set {
                this.taxMoeinGuidField = value;
            }
        }
        
        public System.Guid MoeinGuid {
            get {
                return this.moeinGuidField;
            }
            set {
                this.moeinGuidField = value;
            }
        }
        
        public PaymentMethod PaymentMethod {
            get {
                return this.paymentMethodField;
            }
            set {
                this.paymentMethodField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class WebTafsilNumbers {
        
        private System.Guid tafsilGuidField;
        
        private long numberField;
        
        private string titleField;
        
        public System.Guid TafsilGuid {
            get {
                return this.tafsilGuidField;
            }
            set {
                this.tafsilGuidField = value;
            }
        }
        
        public long Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WebCus))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class SerializableOfWebCus {
    }
}

#pragma warning restore 1591
