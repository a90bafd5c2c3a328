#pragma warning disable 1591

namespace ZendaDor.galtemex.MellaToserial {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    public class ToolsAccess {
        
        private bool tools_ReportDesignField;
        
        private bool tools_CalculatorField;
        
        private bool tools_NotebookField;
        
        private bool tools_RahnamaField;
        
        private bool tools_SoftwareField;
        
        private bool tools_RasGiriField;
        
        private bool tolls_AboutField;
        
        private bool tools_ActivateField;
        
        private bool tools_TanzimatevijeAsnafField;
        
        private bool tools_AdminPassField;
        
        private bool tools_MaliYearTransferField;
        
        private bool tools_SanadSortField;
        
        private bool tools_LogField;
        
        public ToolsAccess() {
            this.tools_ReportDesignField = true;
            this.tools_CalculatorField = true;
            this.tools_NotebookField = true;
            this.tools_RahnamaField = true;
            this.tools_SoftwareField = true;
            this.tools_RasGiriField = true;
            this.tolls_AboutField = true;
            this.tools_ActivateField = true;
            this.tools_TanzimatevijeAsnafField = true;
            this.tools_AdminPassField = true;
            this.tools_MaliYearTransferField = true;
            this.tools_SanadSortField = true;
            this.tools_LogField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tools_ReportDesign {
            get {
                return this.tools_ReportDesignField;
            }
            set {
                this.tools_ReportDesignField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tools_Calculator {
            get {
                return this.tools_CalculatorField;
            }
            set {
                this.tools_CalculatorField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tools_Notebook {
            get {
                return this.tools_NotebookField;
            }
            set {
                this.tools_NotebookField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tools_Rahnama {
            get {
                return this.tools_RahnamaField;
            }
            set {
                this.tools_RahnamaField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tools_Software {
            get {
                return this.tools_SoftwareField;
            }
            set {
                this.tools_SoftwareField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tools_RasGiri {
            get {
                return this.tools_RasGiriField;
            }
            set {
                this.tools_RasGiriField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tolls_About {
            get {
                return this.tolls_AboutField;
            }
            set {
                this.tolls_AboutField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tools_Activate {
            get {
                return this.tools_ActivateField;
            }
            set {
                this.tools_ActivateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tools_TanzimatevijeAsnaf {
            get {
                return this.tools_TanzimatevijeAsnafField;
            }
            set {
                this.tools_TanzimatevijeAsnafField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tools_AdminPass {
            get {
                return this.tools_AdminPassField;
            }
            set {
                this.tools_AdminPassField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tools_MaliYearTransfer {
            get {
                return this.tools_MaliYearTransferField;
            }
            set {
                this.tools_MaliYearTransferField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tools_SanadSort {
            get {
                return this.tools_SanadSortField;
            }
            set {
                this.tools_SanadSortField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tools_Log {
            get {
                return this.tools_LogField;
            }
            set {
                this.tools_LogField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    public class TolidAccess {
        
        private bool tolid_InsertField;
        
        private bool tolid_DeleteField;
        
        private bool tolid_UpdateField;
        
        private bool tolid_Update_SelfField;
        
        private bool tolid_Delete_SelfField;
        
        private bool tolid_ReportField;
        
        private bool tolid_ReportSelfField;
        
        private bool tolid_Formula_InsertField;
        
        private bool tolid_Formula_DeleteField;
        
        private bool tolid_Formula_UpdateField;
        
        private bool tolid_Formula_ReportField;
        
        private bool editPriceMahsulField;
        
        private bool editPriceMavadField;
        
        public TolidAccess() {
            this.tolid_InsertField = true;
            this.tolid_DeleteField = true;
            this.tolid_UpdateField = true;
            this.tolid_Update_SelfField = true;
            this.tolid_Delete_SelfField = true;
            this.tolid_ReportField = true;
            this.tolid_ReportSelfField = true;
            this.tolid_Formula_InsertField = true;
            this.tolid_Formula_DeleteField = true;
            this.tolid_Formula_UpdateField = true;
            this.tolid_Formula_ReportField = true;
            this.editPriceMahsulField = true;
            this.editPriceMavadField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tolid_Insert {
            get {
                return this.tolid_InsertField;
            }
            set {
                this.tolid_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tolid_Delete {
            get {
                return this.tolid_DeleteField;
            }
            set {
                this.tolid_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tolid_Update {
            get {
                return this.tolid_UpdateField;
            }
            set {
                this.tolid_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tolid_Update_Self {
            get {
                return this.tolid_Update_SelfField;
            }
            set {
                this.tolid_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tolid_Delete_Self {
            get {
                return this.tolid_Delete_SelfField;
            }
            set {
                this.tolid_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tolid_Report {
            get {
                return this.tolid_ReportField;
            }
            set {
                this.tolid_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tolid_ReportSelf {
            get {
                return this.tolid_ReportSelfField;
            }
            set {
                this.tolid_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tolid_Formula_Insert {
            get {
                return this.tolid_Formula_InsertField;
            }
            set {
                this.tolid_Formula_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tolid_Formula_Delete {
            get {
                return this.tolid_Formula_DeleteField;
            }
            set {
                this.tolid_Formula_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tolid_Formula_Update {
            get {
                return this.tolid_Formula_UpdateField;
            }
            set {
                this.tolid_Formula_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Tolid_Formula_Report {
            get {
                return this.tolid_Formula_ReportField;
            }
            set {
                this.tolid_Formula_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EditPriceMahsul {
            get {
                return this.editPriceMahsulField;
            }
            set {
                this.editPriceMahsulField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EditPriceMavad {
            get {
                return this.editPriceMavadField;
            }
            set {
                this.editPriceMavadField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    public class ServicesAccess {
        
        private bool service_SeeField;
        
        private bool service_InsertField;
        
        private bool service_DeleteField;
        
        private bool service_UpdateField;
        
        private bool service_PrintField;
        
        public ServicesAccess() {
            this.service_SeeField = true;
            this.service_InsertField = true;
            this.service_DeleteField = true;
            this.service_UpdateField = true;
            this.service_PrintField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Service_See {
            get {
                return this.service_SeeField;
            }
            set {
                this.service_SeeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Service_Insert {
            get {
                return this.service_InsertField;
            }
            set {
                this.service_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Service_Delete {
            get {
                return this.service_DeleteField;
            }
            set {
                this.service_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Service_Update {
            get {
                return this.service_UpdateField;
            }
            set {
                this.service_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Service_Print {
            get {
                return this.service_PrintField;
            }
            set {
                this.service_PrintField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    public class SellAccess {
        
        private bool sell_InsertField;
        
        private bool sell_DeleteField;
        
        private bool sell_UpdateField;
        
        private bool sell_Update_SelfField;
        
        private bool sell_Delete_SelfField;
        
        private bool sell_PrintField;
        
        private bool sell_Print_SelfField;
        
        private bool sell_ReportField;
        
        private bool sell_ReportSelfField;
        
        private bool sell_ReportPreviuseDayField;
        
        private bool sell_EditPriceField;

        private bool sell_CalcSoodField;
        
        private bool sell_SeeLastMoamelatField;
        
        private bool sell_EditDepoteField;
        
        private bool sell_RestoraniField;
        
        private bool sell_EditDateField;
        
        private bool sell_EditFactorNOField;
        
        private bool sell_CheckAghsatField;
        
        private bool sell_GhestBandiField;
        
        private bool sell_Update_NODateField;
        
        private bool sell_DiscountField;
        
        private bool sell_KerayeField;
        
        private bool sell_EditAghlamDiscountField;
        
        private bool sell_EditTaxField;
        
        private bool sell_EditAvarezField;
        
        private bool editVisitorPercentField;
        
        public SellAccess() {
            this.sell_InsertField = true;
            this.sell_DeleteField = true;
            this.sell_UpdateField = true;
            this.sell_Update_SelfField = true;
            this.sell_Delete_SelfField = true;
            this.sell_PrintField = true;
            this.sell_Print_SelfField = true;
            this.sell_ReportField = true;
            this.sell_ReportSelfField = true;
            this.sell_ReportPreviuseDayField = true;
            this.sell_EditPriceField = true;
            this.sell_CalcSoodField = true;
            this.sell_SeeLastMoamelatField = true;
            this.sell_EditDepoteField = true;
            this.sell_RestoraniField = true;
            this.sell_EditDateField = true;
            this.sell_EditFactorNOField = true;
            this.sell_CheckAghsatField = true;
            this.sell_GhestBandiField = true;
            this.sell_Update_NODateField = true;
            this.sell_DiscountField = true;
            this.sell_KerayeField = true;
            this.sell_EditAghlamDiscountField = true;
            this.sell_EditTaxField = true;
            this.sell_EditAvarezField = true;
            this.editVisitorPercentField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_Insert {
            get {
                return this.sell_InsertField;
            }
            set {
                this.sell_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_Delete {
            get {
                return this.sell_DeleteField;
            }
            set {
                this.sell_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_Update {
            get {
                return this.sell_UpdateField;
            }
            set {
                this.sell_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_Update_Self {
            get {
                return this.sell_Update_SelfField;
            }
            set {
                this.sell_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_Delete_Self {
            get {
                return this.sell_Delete_SelfField;
            }
            set {
                this.sell_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_Print {
            get {
                return this.sell_PrintField;
            }
            set {
                this.sell_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_Print_Self {
            get {
                return this.sell_Print_SelfField;
            }
            set {
                this.sell_Print_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_Report {
            get {
                return this.sell_ReportField;
            }
            set {
                this.sell_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_ReportSelf {
            get {
                return this.sell_ReportSelfField;
            }
            set {
                this.sell_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_ReportPreviuseDay {
            get {
                return this.sell_ReportPreviuseDayField;
            }
            set {
                this.sell_ReportPreviuseDayField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_EditPrice {
            get {
                return this.sell_EditPriceField;
            }
            set {
                this.sell_EditPriceField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_CalcSood {
            get {
                return this.sell_CalcSoodField;
            }
            set {
                this.sell_CalcSoodField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_SeeLastMoamelat {
            get {
                return this.sell_SeeLastMoamelatField;
            }
            set {
                this.sell_SeeLastMoamelatField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_EditDepote {
            get {
                return this.sell_EditDepoteField;
            }
            set {
                this.sell_EditDepoteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_Restorani {
            get {
                return this.sell_RestoraniField;
            }
            set {
                this.sell_RestoraniField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_EditDate {
            get {
                return this.sell_EditDateField;
            }
            set {
                this.sell_EditDateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_EditFactorNO {
            get {
                return this.sell_EditFactorNOField;
            }
            set {
                this.sell_EditFactorNOField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_CheckAghsat {
            get {
                return this.sell_CheckAghsatField;
            }
            set {
                this.sell_CheckAghsatField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_GhestBandi {
            get {
                return this.sell_GhestBandiField;
            }
            set {
                this.sell_GhestBandiField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_Update_NODate {
            get {
                return this.sell_Update_NODateField;
            }
            set {
                this.sell_Update_NODateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_Discount {
            get {
                return this.sell_DiscountField;
            }
            set {
                this.sell_DiscountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_Keraye {
            get {
                return this.sell_KerayeField;
            }
            set {
                this.sell_KerayeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_EditAghlamDiscount {
            get {
                return this.sell_EditAghlamDiscountField;
            }
            set {
                this.sell_EditAghlamDiscountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_EditTax {
            get {
                return this.sell_EditTaxField;
            }
            set {
                this.sell_EditTaxField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sell_EditAvarez {
            get {
                return this.sell_EditAvarezField;
            }
            set {
                this.sell_EditAvarezField = value;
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    public class SandoghAccess {
        
        private bool sandogh_SeeField;
        
        private bool sandogh_InsertField;
        
        private bool sandogh_DeleteField;
        
        private bool sandogh_UpdateField;
        
        private bool sandogh_SeeGardeshField;
        
        private bool sandogh_PrintGardeshField;
        
        private bool sandogh_EnteghalField;
        
        private bool sandogh_SeeMojodiField;
        
        public SandoghAccess() {
            this.sandogh_SeeField = true;
            this.sandogh_InsertField = true;
            this.sandogh_DeleteField = true;
            this.sandogh_UpdateField = true;
            this.sandogh_SeeGardeshField = true;
            this.sandogh_PrintGardeshField = true;
            this.sandogh_EnteghalField = true;
            this.sandogh_SeeMojodiField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sandogh_See {
            get {
                return this.sandogh_SeeField;
            }
            set {
                this.sandogh_SeeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sandogh_Insert {
            get {
                return this.sandogh_InsertField;
            }
            set {
                this.sandogh_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sandogh_Delete {
            get {
                return this.sandogh_DeleteField;
            }
            set {
                this.sandogh_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sandogh_Update {
            get {
                return this.sandogh_UpdateField;
            }
            set {
                this.sandogh_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sandogh_SeeGardesh {
            get {
                return this.sandogh_SeeGardeshField;
            }
            set {
                this.sandogh_SeeGardeshField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sandogh_PrintGardesh {
            get {
                return this.sandogh_PrintGardeshField;
            }
            set {
                this.sandogh_PrintGardeshField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sandogh_Enteghal {
            get {
                return this.sandogh_EnteghalField;
            }
            set {
                this.sandogh_EnteghalField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Sandogh_SeeMojodi {
            get {
                return this.sandogh_SeeMojodiField;
            }
            set {
                this.sandogh_SeeMojodiField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    public class ResidAccess {
        
        private bool resid_InsertField;
        
        private bool resid_DeleteField;
        
        private bool resid_UpdateField;
        
        private bool resid_Update_SelfField;
        
        private bool resid_Delete_SelfField;
        
        private bool resid_PrintField;
        
        private bool resid_Print_SelfField;
        
        private bool resid_ReportField;
        
        private bool resid_ReportSelfField;
        
        private bool resid_TahvilField;
        
        private bool resid_Tahvil_SelfField;
        
        public ResidAccess() {
            this.resid_InsertField = true;
            this.resid_DeleteField = true;
            this.resid_UpdateField = true;
            this.resid_Update_SelfField = true;
            this.resid_Delete_SelfField = true;
            this.resid_PrintField = true;
            this.resid_Print_SelfField = true;
            this.resid_ReportField = true;
            this.resid_ReportSelfField = true;
            this.resid_TahvilField = true;
            this.resid_Tahvil_SelfField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Resid_Insert {
            get {
                return this.resid_InsertField;
            }
            set {
                this.resid_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Resid_Delete {
            get {
                return this.resid_DeleteField;
            }
            set {
                this.resid_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Resid_Update {
            get {
                return this.resid_UpdateField;
            }
            set {
                this.resid_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Resid_Update_Self {
            get {
                return this.resid_Update_SelfField;
            }
            set {
                this.resid_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Resid_Delete_Self {
            get {
                return this.resid_Delete_SelfField;
            }
            set {
                this.resid_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Resid_Print {
            get {
                return this.resid_PrintField;
            }
            set {
                this.resid_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Resid_Print_Self {
            get {
                return this.resid_Print_SelfField;
            }
            set {
                this.resid_Print_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Resid_Report {
            get {
                return this.resid_ReportField;
            }
            set {
                this.resid_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Resid_ReportSelf {
            get {
                return this.resid_ReportSelfField;
            }
            set {
                this.resid_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Resid_Tahvil {
            get {
                return this.resid_TahvilField;
            }
            set {
                this.resid_TahvilField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Resid_Tahvil_Self {
            get {
                return this.resid_Tahvil_SelfField;
            }
            set {
                this.resid_Tahvil_SelfField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    public class ReportsAccess {
        
        private bool report_RozaneField;
        
        private bool report_RoznameField;
        
        private bool report_MoeinField;
        
        private bool report_TarazAzmayeshiField;
        
        private bool report_SodoZianField;
        
        private bool report_TaraznameField;
        
        private bool report_TarazeHesabhaField;
        
        private bool report_AsnadField;
        
        private bool report_KolField;
        
        private bool report_TafsilField;
        
        private bool report_HesabKoliField;
        
        private bool report_Moein2TafsilsField;
        
        private bool report_TajmieTafsiliField;
        
        private bool report_Tafsil2MoeinsField;
        
        private bool report_MoamelatFasliField;
        
        public ReportsAccess() {
            this.report_RozaneField = true;
            this.report_RoznameField = true;
            this.report_MoeinField = true;
            this.report_TarazAzmayeshiField = true;
            this.report_SodoZianField = true;
            this.report_TaraznameField = true;
            this.report_TarazeHesabhaField = true;
            this.report_AsnadField = true;
            this.report_KolField = true;
            this.report_TafsilField = true;
            this.report_HesabKoliField = true;
            this.report_Moein2TafsilsField = true;
            this.report_TajmieTafsiliField = true;
            this.report_Tafsil2MoeinsField = true;
            this.report_MoamelatFasliField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_Rozane {
            get {
                return this.report_RozaneField;
            }
            set {
                this.report_RozaneField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_Rozname {
            get {
                return this.report_RoznameField;
            }
            set {
                this.report_RoznameField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_Moein {
            get {
                return this.report_MoeinField;
            }
            set {
                this.report_MoeinField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_TarazAzmayeshi {
            get {
                return this.report_TarazAzmayeshiField;
            }
            set {
                this.report_TarazAzmayeshiField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_SodoZian {
            get {
                return this.report_SodoZianField;
            }
            set {
                this.report_SodoZianField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_Tarazname {
            get {
                return this.report_TaraznameField;
            }
            set {
                this.report_TaraznameField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_TarazeHesabha {
            get {
                return this.report_TarazeHesabhaField;
            }
            set {
                this.report_TarazeHesabhaField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_Asnad {
            get {
                return this.report_AsnadField;
            }
            set {
                this.report_AsnadField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_Kol {
            get {
                return this.report_KolField;
            }
            set {
                this.report_KolField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_Tafsil {
            get {
                return this.report_TafsilField;
            }
            set {
                this.report_TafsilField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_HesabKoli {
            get {
                return this.report_HesabKoliField;
            }
            set {
                this.report_HesabKoliField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_Moein2Tafsils {
            get {
                return this.report_Moein2TafsilsField;
            }
            set {
                this.report_Moein2TafsilsField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_TajmieTafsili {
            get {
                return this.report_TajmieTafsiliField;
            }
            set {
                this.report_TajmieTafsiliField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_Tafsil2Moeins {
            get {
                return this.report_Tafsil2MoeinsField;
            }
            set {
                this.report_Tafsil2MoeinsField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Report_MoamelatFasli {
            get {
                return this.report_MoamelatFasliField;
            }
            set {
                this.report_MoamelatFasliField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    public class ReceptionAccess {
        
        private bool reception_InsertField;
        
        private bool reception_DeleteField;
        
        private bool reception_UpdateField;
        
        private bool reception_Update_SelfField;
        
        private bool reception_Delete_SelfField;
        
        private bool reception_PrintField;
        
        private bool reception_Print_SelfField;
        
        private bool reception_ReportField;
        
        private bool reception_ReportSelfField;
        
        private bool reception_ReportPreviuseDayField;
        
        private bool reception_Update_NODateField;
        
        public ReceptionAccess() {
            this.reception_InsertField = true;
            this.reception_DeleteField = true;
            this.reception_UpdateField = true;
            this.reception_Update_SelfField = true;
            this.reception_Delete_SelfField = true;
            this.reception_PrintField = true;
            this.reception_Print_SelfField = true;
            this.reception_ReportField = true;
            this.reception_ReportSelfField = true;
            this.reception_ReportPreviuseDayField = true;
            this.reception_Update_NODateField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Reception_Insert {
            get {
                return this.reception_InsertField;
            }
            set {
                this.reception_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Reception_Delete {
            get {
                return this.reception_DeleteField;
            }
            set {
                this.reception_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Reception_Update {
            get {
                return this.reception_UpdateField;
            }
            set {
                this.reception_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Reception_Update_Self {
            get {
                return this.reception_Update_SelfField;
            }
            set {
                this.reception_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Reception_Delete_Self {
            get {
                return this.reception_Delete_SelfField;
            }
            set {
                this.reception_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Reception_Print {
            get {
                return this.reception_PrintField;
            }
            set {
                this.reception_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Reception_Print_Self {
            get {
                return this.reception_Print_SelfField;
            }
            set {
                this.reception_Print_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Reception_Report {
            get {
                return this.reception_ReportField;
            }
            set {
                this.reception_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Reception_ReportSelf {
            get {
                return this.reception_ReportSelfField;
            }
            set {
                this.reception_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Reception_ReportPreviuseDay {
            get {
                return this.reception_ReportPreviuseDayField;
            }
            set {
                this.reception_ReportPreviuseDayField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Reception_Update_NODate {
            get {
                return this.reception_Update_NODateField;
            }
            set {
                this.reception_Update_NODateField = value;
            }
        }
    }
}

#pragma warning restore 1591
