namespace ZendaDor.galtemex.MellaToserial {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class ProductAccess {
        
        private bool product_SeeField;
        
        private bool product_InsertField;
        
        private bool product_DeleteField;
        
        private bool product_UpadteField;
        
        private bool product_PrintPriceListField;
        
        private bool product_PrintPriceListPicField;
        
        private bool product_PrintCatalogField;
        
        private bool product_PrintBarcodeField;
        
        private bool product_SeePointOrderField;
        
        private bool product_PrintPointOrderField;
        
        private bool product_CardexField;
        
        private bool product_SodoZianField;
        
        private bool product_ProductCustomerField;
        
        private bool product_BazsaziCodeField;
        
        private bool product_SabtPriceField;
        
        private bool product_SeeMojoodiField;
        
        private bool product_DastrasiBeKalahayeKhasField;
        
        private bool product_UpdateMojodiFirstField;
        
        private bool product_RPT_FactorsField;
        
        private bool product_RPT_TolidField;
        
        private bool product_RPT_OtherReportsField;
        
        private bool product_RPT_SumReportsField;
        
        private bool product_TakhfifField;
        
        private bool product_ExelField;
        
        private bool product_SelectionListField;
        
        private bool product_SerialA2reField;
        
        private bool product_SerialListField;
        
        private bool seeLastPriceField;
        
        public ProductAccess() {
            this.product_SeeField = true;
            this.product_InsertField = true;
            this.product_DeleteField = true;
            this.product_UpadteField = true;
            this.product_PrintPriceListField = true;
            this.product_PrintPriceListPicField = true;
            this.product_PrintCatalogField = true;
            this.product_PrintBarcodeField = true;
            this.product_SeePointOrderField = true;
            this.product_PrintPointOrderField = true;
            this.product_CardexField = true;
            this.product_SodoZianField = true;
            this.product_ProductCustomerField = true;
            this.product_BazsaziCodeField = true;
            this.product_SabtPriceField = true;
            this.product_SeeMojoodiField = true;
            this.product_DastrasiBeKalahayeKhasField = true;
            this.product_UpdateMojodiFirstField = true;
            this.product_RPT_FactorsField = true;
            this.product_RPT_TolidField = true;
            this.product_RPT_OtherReportsField = true;
            this.product_RPT_SumReportsField = true;
            this.product_TakhfifField = true;
            this.product_ExelField = true;
            this.product_SelectionListField = true;
            this.product_SerialA2reField = true;
            this.product_SerialListField = true;
            this.seeLastPriceField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_See {
            get {
                return this.product_SeeField;
            }
            set {
                this.product_SeeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_Insert {
            get {
                return this.product_InsertField;
            }
            set {
                this.product_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_Delete {
            get {
                return this.product_DeleteField;
            }
            set {
                this.product_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_Upadte {
            get {
                return this.product_UpadteField;
            }
            set {
                this.product_UpadteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_PrintPriceList {
            get {
                return this.product_PrintPriceListField;
            }
            set {
                this.product_PrintPriceListField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_PrintPriceListPic {
            get {
                return this.product_PrintPriceListPicField;
            }
            set {
                this.product_PrintPriceListPicField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_PrintCatalog {
            get {
                return this.product_PrintCatalogField;
            }
            set {
                this.product_PrintCatalogField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_PrintBarcode {
            get {
                return this.product_PrintBarcodeField;
            }
            set {
                this.product_PrintBarcodeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_SeePointOrder {
            get {
                return this.product_SeePointOrderField;
            }
            set {
                this.product_SeePointOrderField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_PrintPointOrder {
            get {
                return this.product_PrintPointOrderField;
            }
            set {
                this.product_PrintPointOrderField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_Cardex {
            get {
                return this.product_CardexField;
            }
            set {
                this.product_CardexField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_SodoZian {
            get {
                return this.product_SodoZianField;
            }
            set {
                this.product_SodoZianField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_ProductCustomer {
            get {
                return this.product_ProductCustomerField;
            }
            set {
                this.product_ProductCustomerField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_BazsaziCode {
            get {
                return this.product_BazsaziCodeField;
            }
            set {
                this.product_BazsaziCodeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_SabtPrice {
            get {
                return this.product_SabtPriceField;
            }
            set {
                this.product_SabtPriceField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_SeeMojoodi {
            get {
                return this.product_SeeMojoodiField;
            }
            set {
                this.product_SeeMojoodiField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_DastrasiBeKalahayeKhas {
            get {
                return this.product_DastrasiBeKalahayeKhasField;
            }
            set {
                this.product_DastrasiBeKalahayeKhasField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_UpdateMojodiFirst {
            get {
                return this.product_UpdateMojodiFirstField;
            }
            set {
                this.product_UpdateMojodiFirstField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_RPT_Factors {
            get {
                return this.product_RPT_FactorsField;
            }
            set {
                this.product_RPT_FactorsField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_RPT_Tolid {
            get {
                return this.product_RPT_TolidField;
            }
            set {
                this.product_RPT_TolidField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_RPT_OtherReports {
            get {
                return this.product_RPT_OtherReportsField;
            }
            set {
                this.product_RPT_OtherReportsField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_RPT_SumReports {
            get {
                return this.product_RPT_SumReportsField;
            }
            set {
                this.product_RPT_SumReportsField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_Takhfif {
            get {
                return this.product_TakhfifField;
            }
            set {
                this.product_TakhfifField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_Exel {
            get {
                return this.product_ExelField;
            }
            set {
                this.product_ExelField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_SelectionList {
            get {
                return this.product_SelectionListField;
            }
            set {
                this.product_SelectionListField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_SerialA2re {
            get {
                return this.product_SerialA2reField;
            }
            set {
                this.product_SerialA2reField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Product_SerialList {
            get {
                return this.product_SerialListField;
            }
            set {
                this.product_SerialListField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool SeeLastPrice {
            get {
                return this.seeLastPriceField;
            }
            set {
                this.seeLastPriceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class PishFactor {
        
        private bool pishFactor_InsertField;
        
        private bool pishFactor_DeleteField;
        
        private bool pishFactor_UpdateField;
        
        private bool pishFactor_Update_SelfField;
        
        private bool pishFactor_Delete_SelfField;
        
        private bool pishFactor_PrintField;
        
        private bool pishFactor_Print_SelfField;
        
        private bool pishFactor_ReportField;
        
        private bool pishFactor_ReportSelfField;
        
        private bool pishFactor_ReportPreviuseDayField;
        
        private bool pishFactor_TabdilField;
        
        private bool pishFactor_EditPriceField;
        
        private bool pishFactor_EditDiscountField;
        
        private bool pishFactor_EditAghlamDiscountField;
        
        private bool pishFactor_EditTaxField;
        
        private bool pishFactor_EditAvarezField;
        
        private bool editVisitorPercentField;
        
        public PishFactor() {
            this.pishFactor_InsertField = true;
            this.pishFactor_DeleteField = true;
            this.pishFactor_UpdateField = true;
            this.pishFactor_Update_SelfField = true;
            this.pishFactor_Delete_SelfField = true;
            this.pishFactor_PrintField = true;
            this.pishFactor_Print_SelfField = true;
            this.pishFactor_ReportField = true;
            this.pishFactor_ReportSelfField = true;
            this.pishFactor_ReportPreviuseDayField = true;
            this.pishFactor_TabdilField = true;
            this.pishFactor_EditPriceField = true;
            this.pishFactor_EditDiscountField = true;
            this.pishFactor_EditAghlamDiscountField = true;
            this.pishFactor_EditTaxField = true;
            this.pishFactor_EditAvarezField = true;
            this.editVisitorPercentField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_Insert {
            get {
                return this.pishFactor_InsertField;
            }
            set {
                this.pishFactor_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_Delete {
            get {
                return this.pishFactor_DeleteField;
            }
            set {
                this.pishFactor_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_Update {
            get {
                return this.pishFactor_UpdateField;
            }
            set {
                this.pishFactor_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_Update_Self {
            get {
                return this.pishFactor_Update_SelfField;
            }
            set {
                this.pishFactor_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_Delete_Self {
            get {
                return this.pishFactor_Delete_SelfField;
            }
            set {
                this.pishFactor_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_Print {
            get {
                return this.pishFactor_PrintField;
            }
            set {
                this.pishFactor_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_Print_Self {
            get {
                return this.pishFactor_Print_SelfField;
            }
            set {
                this.pishFactor_Print_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_Report {
            get {
                return this.pishFactor_ReportField;
            }
            set {
                this.pishFactor_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_ReportSelf {
            get {
                return this.pishFactor_ReportSelfField;
            }
            set {
                this.pishFactor_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_ReportPreviuseDay {
            get {
                return this.pishFactor_ReportPreviuseDayField;
            }
            set {
                this.pishFactor_ReportPreviuseDayField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_Tabdil {
            get {
                return this.pishFactor_TabdilField;
            }
            set {
                this.pishFactor_TabdilField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_EditPrice {
            get {
                return this.pishFactor_EditPriceField;
            }
            set {
                this.pishFactor_EditPriceField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_EditDiscount {
            get {
                return this.pishFactor_EditDiscountField;
            }
            set {
                this.pishFactor_EditDiscountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_EditAghlamDiscount {
            get {
                return this.pishFactor_EditAghlamDiscountField;
            }
            set {
                this.pishFactor_EditAghlamDiscountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_EditTax {
            get {
                return this.pishFactor_EditTaxField;
            }
            set {
                this.pishFactor_EditTaxField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PishFactor_EditAvarez {
            get {
                return this.pishFactor_EditAvarezField;
            }
            set {
                this.pishFactor_EditAvarezField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EditVisitorPercent {
            get {
                return this.editVisitorPercentField;
            }
            set {
                this.editVisitorPercentField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class PayamakAccess {
        
        private bool payamak_PayamakField;
        
        private bool payamak_MokhatabField;
        
        private bool payamak_DaftarcheField;
        
        private bool payamak_SendField;
        
        private bool payamak_ErsaliField;
        
        private bool payamak_DarErsalField;
        
        private bool payamak_DaryaftiField;
        
        public PayamakAccess() {
            this.payamak_PayamakField = true;
            this.payamak_MokhatabField = true;
            this.payamak_DaftarcheField = true;
            this.payamak_SendField = true;
            this.payamak_ErsaliField = true;
            this.payamak_DarErsalField = true;
            this.payamak_DaryaftiField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Payamak_Payamak {
            get {
                return this.payamak_PayamakField;
            }
            set {
                this.payamak_PayamakField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Payamak_Mokhatab {
            get {
                return this.payamak_MokhatabField;
            }
            set {
                this.payamak_MokhatabField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Payamak_Daftarche {
            get {
                return this.payamak_DaftarcheField;
            }
            set {
                this.payamak_DaftarcheField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Payamak_Send {
            get {
                return this.payamak_SendField;
            }
            set {
                this.payamak_SendField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Payamak_Ersali {
            get {
                return this.payamak_ErsaliField;
            }
            set {
                this.payamak_ErsaliField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Payamak_DarErsal {
            get {
                return this.payamak_DarErsalField;
            }
            set {
                this.payamak_DarErsalField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Payamak_Daryafti {
            get {
                return this.payamak_DaryaftiField;
            }
            set {
                this.payamak_DaryaftiField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class PardakhtAccess {
        
        private bool pardakht_InsertField;
        
        private bool pardakht_DeleteField;
        
        private bool pardakht_UpdateField;
        
        private bool pardakht_Update_SelfField;
        
        private bool pardakht_Delete_SelfField;
        
        private bool pardakht_PrintField;
        
        private bool pardakht_Print_SelfField;
        
        private bool pardakht_ReportField;
        
        private bool pardakht_ReportSelfField;
        
        private bool pardakht_ReportPreviuseDayField;
        
        public PardakhtAccess() {
            this.pardakht_InsertField = true;
            this.pardakht_DeleteField = true;
            this.pardakht_UpdateField = true;
            this.pardakht_Update_SelfField = true;
            this.pardakht_Delete_SelfField = true;
            this.pardakht_PrintField = true;
            this.pardakht_Print_SelfField = true;
            this.pardakht_ReportField = true;
            this.pardakht_ReportSelfField = true;
            this.pardakht_ReportPreviuseDayField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Pardakht_Insert {
            get {
                return this.pardakht_InsertField;
            }
            set {
                this.pardakht_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Pardakht_Delete {
            get {
                return this.pardakht_DeleteField;
            }
            set {
                this.pardakht_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Pardakht_Update {
            get {
                return this.pardakht_UpdateField;
            }
            set {
                this.pardakht_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Pardakht_Update_Self {
            get {
                return this.pardakht_Update_SelfField;
            }
            set {
                this.pardakht_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Pardakht_Delete_Self {
            get {
                return this.pardakht_Delete_SelfField;
            }
            set {
                this.pardakht_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Pardakht_Print {
            get {
                return this.pardakht_PrintField;
            }
            set {
                this.pardakht_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Pardakht_Print_Self {
            get {
                return this.pardakht_Print_SelfField;
            }
            set {
                this.pardakht_Print_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Pardakht_Report {
            get {
                return this.pardakht_ReportField;
            }
            set {
                this.pardakht_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Pardakht_ReportSelf {
            get {
                return this.pardakht_ReportSelfField;
            }
            set {
                this.pardakht_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Pardakht_ReportPreviuseDay {
            get {
                return this.pardakht_ReportPreviuseDayField;
            }
            set {
                this.pardakht_ReportPreviuseDayField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class ManualSanadAccess {
        
        private bool manualSanad_InsertField;
        
        private bool manualSanad_DeleteField;
        
        private bool manualSanad_UpdateField;
        
        private bool manualSanad_Update_SelfField;
        
        private bool manualSanad_Delete_SelfField;
        
        private bool manualSanad_PrintField;
        
        private bool manualSanad_Print_SelfField;
        
        private bool manualSanad_ReportField;
        
        private bool manualSanad_ReportSelfField;
        
        private bool manualSanad_Permanent2tempField;
        
        private bool manualSanad_Temp2PermanentField;
        
        private bool manualSanad_AggSanadField;
        
        public ManualSanadAccess() {
            this.manualSanad_InsertField = true;
            this.manualSanad_DeleteField = true;
            this.manualSanad_UpdateField = true;
            this.manualSanad_Update_SelfField = true;
            this.manualSanad_Delete_SelfField = true;
            this.manualSanad_PrintField = true;
            this.manualSanad_Print_SelfField = true;
            this.manualSanad_ReportField = true;
            this.manualSanad_ReportSelfField = true;
            this.manualSanad_Permanent2tempField = true;
            this.manualSanad_Temp2PermanentField = true;
            this.manualSanad_AggSanadField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ManualSanad_Insert {
            get {
                return this.manualSanad_InsertField;
            }
            set {
                this.manualSanad_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ManualSanad_Delete {
            get {
                return this.manualSanad_DeleteField;
            }
            set {
                this.manualSanad_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ManualSanad_Update {
            get {
                return this.manualSanad_UpdateField;
            }
            set {
                this.manualSanad_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ManualSanad_Update_Self {
            get {
                return this.manualSanad_Update_SelfField;
            }
            set {
                this.manualSanad_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ManualSanad_Delete_Self {
            get {
                return this.manualSanad_Delete_SelfField;
            }
            set {
                this.manualSanad_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ManualSanad_Print {
            get {
                return this.manualSanad_PrintField;
            }
            set {
                this.manualSanad_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ManualSanad_Print_Self {
            get {
                return this.manualSanad_Print_SelfField;
            }
            set {
                this.manualSanad_Print_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ManualSanad_Report {
            get {
                return this.manualSanad_ReportField;
            }
            set {
                this.manualSanad_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ManualSanad_ReportSelf {
            get {
                return this.manualSanad_ReportSelfField;
            }
            set {
                this.manualSanad_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool manualSanad_Permanent2temp {
            get {
                return this.manualSanad_Permanent2tempField;
            }
            set {
                this.manualSanad_Permanent2tempField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool manualSanad_Temp2Permanent {
            get {
                return this.manualSanad_Temp2PermanentField;
            }
            set {
                this.manualSanad_Temp2PermanentField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool manualSanad_AggSanad {
            get {
                return this.manualSanad_AggSanadField;
            }
            set {
                this.manualSanad_AggSanadField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class HesabAccess {
        
        private bool hesab_SeeField;
        
        private bool hesab_InsertField;
        
        private bool hesab_DeleteField;
        
        private bool hesab_UpdateField;
        
        private bool hesab_SeeAccountField;
        
        private bool hesab_PrintField;
        
        private bool hesab_KolField;
        
        private bool hesab_MoeinField;
        
        private bool hesab_TafsilField;
        
        public HesabAccess() {
            this.hesab_SeeField = true;
            this.hesab_InsertField = true;
            this.hesab_DeleteField = true;
            this.hesab_UpdateField = true;
            this.hesab_SeeAccountField = true;
            this.hesab_PrintField = true;
            this.hesab_KolField = true;
            this.hesab_MoeinField = true;
            this.hesab_TafsilField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hesab_See {
            get {
                return this.hesab_SeeField;
            }
            set {
                this.hesab_SeeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hesab_Insert {
            get {
                return this.hesab_InsertField;
            }
            set {
                this.hesab_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hesab_Delete {
            get {
                return this.hesab_DeleteField;
            }
            set {
                this.hesab_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hesab_Update {
            get {
                return this.hesab_UpdateField;
            }
            set {
                this.hesab_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hesab_SeeAccount {
            get {
                return this.hesab_SeeAccountField;
            }
            set {
                this.hesab_SeeAccountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hesab_Print {
            get {
                return this.hesab_PrintField;
            }
            set {
                this.hesab_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hesab_Kol {
            get {
                return this.hesab_KolField;
            }
            set {
                this.hesab_KolField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hesab_Moein {
            get {
                return this.hesab_MoeinField;
            }
            set {
                this.hesab_MoeinField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hesab_Tafsil {
            get {
                return this.hesab_TafsilField;
            }
            set {
                this.hesab_TafsilField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class HazineAccess {
        
        private bool hazine_SeeField;
        
        private bool hazine_InsertField;
        
        private bool hazine_DeleteField;
        
        private bool hazine_UpdateField;
        
        private bool hazine_SeeAccountField;
        
        private bool hazine_ReportField;
        
        public HazineAccess() {
            this.hazine_SeeField = true;
            this.hazine_InsertField = true;
            this.hazine_DeleteField = true;
            this.hazine_UpdateField = true;
            this.hazine_SeeAccountField = true;
            this.hazine_ReportField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hazine_See {
            get {
                return this.hazine_SeeField;
            }
            set {
                this.hazine_SeeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hazine_Insert {
            get {
                return this.hazine_InsertField;
            }
            set {
                this.hazine_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hazine_Delete {
            get {
                return this.hazine_DeleteField;
            }
            set {
                this.hazine_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hazine_Update {
            get {
                return this.hazine_UpdateField;
            }
            set {
                this.hazine_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hazine_SeeAccount {
            get {
                return this.hazine_SeeAccountField;
            }
            set {
                this.hazine_SeeAccountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Hazine_Report {
            get {
                return this.hazine_ReportField;
            }
            set {
                this.hazine_ReportField = value;
            }
        }
    }
}
