namespace ZendaDor.galtemex.MellaToserial {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BankAccess {
        
        private bool bank_SeeField;
        
        private bool bank_InsertField;
        
        private bool bank_DeleteField;
        
        private bool bank_UpdateField;
        
        private bool bank_SeeGardeshField;
        
        private bool bank_PrintGardeshField;
        
        private bool bank_BardashtVajhField;
        
        private bool bank_VarizVajhField;
        
        private bool bank_VarizSodField;
        
        private bool bank_KasreKarmozdField;
        
        private bool bank_EnteghalField;
        
        private bool bank_SeeMojodiField;
        
        public BankAccess() {
            this.bank_SeeField = true;
            this.bank_InsertField = true;
            this.bank_DeleteField = true;
            this.bank_UpdateField = true;
            this.bank_SeeGardeshField = true;
            this.bank_PrintGardeshField = true;
            this.bank_BardashtVajhField = true;
            this.bank_VarizVajhField = true;
            this.bank_VarizSodField = true;
            this.bank_KasreKarmozdField = true;
            this.bank_EnteghalField = true;
            this.bank_SeeMojodiField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bank_See {
            get {
                return this.bank_SeeField;
            }
            set {
                this.bank_SeeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bank_Insert {
            get {
                return this.bank_InsertField;
            }
            set {
                this.bank_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bank_Delete {
            get {
                return this.bank_DeleteField;
            }
            set {
                this.bank_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bank_Update {
            get {
                return this.bank_UpdateField;
            }
            set {
                this.bank_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bank_SeeGardesh {
            get {
                return this.bank_SeeGardeshField;
            }
            set {
                this.bank_SeeGardeshField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bank_PrintGardesh {
            get {
                return this.bank_PrintGardeshField;
            }
            set {
                this.bank_PrintGardeshField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bank_BardashtVajh {
            get {
                return this.bank_BardashtVajhField;
            }
            set {
                this.bank_BardashtVajhField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bank_VarizVajh {
            get {
                return this.bank_VarizVajhField;
            }
            set {
                this.bank_VarizVajhField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bank_VarizSod {
            get {
                return this.bank_VarizSodField;
            }
            set {
                this.bank_VarizSodField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bank_KasreKarmozd {
            get {
                return this.bank_KasreKarmozdField;
            }
            set {
                this.bank_KasreKarmozdField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bank_Enteghal {
            get {
                return this.bank_EnteghalField;
            }
            set {
                this.bank_EnteghalField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bank_SeeMojodi {
            get {
                return this.bank_SeeMojodiField;
            }
            set {
                this.bank_SeeMojodiField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BackSellAccess {
        
        private bool backSell_InsertField;
        
        private bool backSell_DeleteField;
        
        private bool backSell_UpdateField;
        
        private bool backSell_Update_SelfField;
        
        private bool backSell_Delete_SelfField;
        
        private bool backSell_PrintField;
        
        private bool backSell_Print_SelfField;
        
        private bool backSell_ReportField;
        
        private bool backSell_ReportSelfField;
        
        private bool backSell_ReportPreviuseDayField;
        
        private bool backSell_EditPriceField;
        
        private bool backSell_EditDiscountField;
        
        private bool backSell_EditAghlamDiscountField;
        
        private bool backSell_EditTaxField;
        
        private bool backSell_EditAvarezField;
        
        private bool editVisitorPercentField;
        
        public BackSellAccess() {
            this.backSell_InsertField = true;
            this.backSell_DeleteField = true;
            this.backSell_UpdateField = true;
            this.backSell_Update_SelfField = true;
            this.backSell_Delete_SelfField = true;
            this.backSell_PrintField = true;
            this.backSell_Print_SelfField = true;
            this.backSell_ReportField = true;
            this.backSell_ReportSelfField = true;
            this.backSell_ReportPreviuseDayField = true;
            this.backSell_EditPriceField = true;
            this.backSell_EditDiscountField = true;
            this.backSell_EditAghlamDiscountField = true;
            this.backSell_EditTaxField = true;
            this.backSell_EditAvarezField = true;
            this.editVisitorPercentField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_Insert {
            get {
                return this.backSell_InsertField;
            }
            set {
                this.backSell_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_Delete {
            get {
                return this.backSell_DeleteField;
            }
            set {
                this.backSell_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_Update {
            get {
                return this.backSell_UpdateField;
            }
            set {
                this.backSell_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_Update_Self {
            get {
                return this.backSell_Update_SelfField;
            }
            set {
                this.backSell_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_Delete_Self {
            get {
                return this.backSell_Delete_SelfField;
            }
            set {
                this.backSell_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_Print {
            get {
                return this.backSell_PrintField;
            }
            set {
                this.backSell_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_Print_Self {
            get {
                return this.backSell_Print_SelfField;
            }
            set {
                this.backSell_Print_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_Report {
            get {
                return this.backSell_ReportField;
            }
            set {
                this.backSell_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_ReportSelf {
            get {
                return this.backSell_ReportSelfField;
            }
            set {
                this.backSell_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_ReportPreviuseDay {
            get {
                return this.backSell_ReportPreviuseDayField;
            }
            set {
                this.backSell_ReportPreviuseDayField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_EditPrice {
            get {
                return this.backSell_EditPriceField;
            }
            set {
                this.backSell_EditPriceField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_EditDiscount {
            get {
                return this.backSell_EditDiscountField;
            }
            set {
                this.backSell_EditDiscountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_EditAghlamDiscount {
            get {
                return this.backSell_EditAghlamDiscountField;
            }
            set {
                this.backSell_EditAghlamDiscountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_EditTax {
            get {
                return this.backSell_EditTaxField;
            }
            set {
                this.backSell_EditTaxField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackSell_EditAvarez {
            get {
                return this.backSell_EditAvarezField;
            }
            set {
                this.backSell_EditAvarezField = value;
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BackBuyAccess {
        
        private bool backBuy_InsertField;
        
        private bool backBuy_DeleteField;
        
        private bool backBuy_UpdateField;
        
        private bool backBuy_Update_SelfField;
        
        private bool backBuy_Delete_SelfField;
        
        private bool backBuy_PrintField;
        
        private bool backBuy_Print_SelfField;
        
        private bool backBuy_ReportField;
        
        private bool backBuy_ReportSelfField;
        
        private bool backBuy_ReportPreviuseDayField;
        
        private bool backBuy_EditPriceField;
        
        private bool backBuy_EditDiscountField;
        
        private bool backBuy_EditAghlamDiscountField;
        
        private bool backBuy_EditTaxField;
        
        private bool backBuy_EditAvarezField;
        
        public BackBuyAccess() {
            this.backBuy_InsertField = true;
            this.backBuy_DeleteField = true;
            this.backBuy_UpdateField = true;
            this.backBuy_Update_SelfField = true;
            this.backBuy_Delete_SelfField = true;
            this.backBuy_PrintField = true;
            this.backBuy_Print_SelfField = true;
            this.backBuy_ReportField = true;
            this.backBuy_ReportSelfField = true;
            this.backBuy_ReportPreviuseDayField = true;
            this.backBuy_EditPriceField = true;
            this.backBuy_EditDiscountField = true;
            this.backBuy_EditAghlamDiscountField = true;
            this.backBuy_EditTaxField = true;
            this.backBuy_EditAvarezField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_Insert {
            get {
                return this.backBuy_InsertField;
            }
            set {
                this.backBuy_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_Delete {
            get {
                return this.backBuy_DeleteField;
            }
            set {
                this.backBuy_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_Update {
            get {
                return this.backBuy_UpdateField;
            }
            set {
                this.backBuy_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_Update_Self {
            get {
                return this.backBuy_Update_SelfField;
            }
            set {
                this.backBuy_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_Delete_Self {
            get {
                return this.backBuy_Delete_SelfField;
            }
            set {
                this.backBuy_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_Print {
            get {
                return this.backBuy_PrintField;
            }
            set {
                this.backBuy_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_Print_Self {
            get {
                return this.backBuy_Print_SelfField;
            }
            set {
                this.backBuy_Print_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_Report {
            get {
                return this.backBuy_ReportField;
            }
            set {
                this.backBuy_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_ReportSelf {
            get {
                return this.backBuy_ReportSelfField;
            }
            set {
                this.backBuy_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_ReportPreviuseDay {
            get {
                return this.backBuy_ReportPreviuseDayField;
            }
            set {
                this.backBuy_ReportPreviuseDayField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_EditPrice {
            get {
                return this.backBuy_EditPriceField;
            }
            set {
                this.backBuy_EditPriceField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_EditDiscount {
            get {
                return this.backBuy_EditDiscountField;
            }
            set {
                this.backBuy_EditDiscountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_EditAghlamDiscount {
            get {
                return this.backBuy_EditAghlamDiscountField;
            }
            set {
                this.backBuy_EditAghlamDiscountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_EditTax {
            get {
                return this.backBuy_EditTaxField;
            }
            set {
                this.backBuy_EditTaxField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool BackBuy_EditAvarez {
            get {
                return this.backBuy_EditAvarezField;
            }
            set {
                this.backBuy_EditAvarezField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AnbarGardaniAccess {
        
        private bool anbarGardani_SeeField;
        
        private bool anbarGardani_InsertField;
        
        private bool anbarGardani_DeleteField;
        
        private bool anbarGardani_UpdateField;
        
        private bool anbarGardani_PrintField;
        
        private bool anbarGardani_SeeMojodiField;
        
        private bool anbarGardani_SeeKardexField;
        
        private bool editPriceField;
        
        public AnbarGardaniAccess() {
            this.anbarGardani_SeeField = true;
            this.anbarGardani_InsertField = true;
            this.anbarGardani_DeleteField = true;
            this.anbarGardani_UpdateField = true;
            this.anbarGardani_PrintField = true;
            this.anbarGardani_SeeMojodiField = true;
            this.anbarGardani_SeeKardexField = true;
            this.editPriceField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AnbarGardani_See {
            get {
                return this.anbarGardani_SeeField;
            }
            set {
                this.anbarGardani_SeeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AnbarGardani_Insert {
            get {
                return this.anbarGardani_InsertField;
            }
            set {
                this.anbarGardani_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AnbarGardani_Delete {
            get {
                return this.anbarGardani_DeleteField;
            }
            set {
                this.anbarGardani_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AnbarGardani_Update {
            get {
                return this.anbarGardani_UpdateField;
            }
            set {
                this.anbarGardani_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AnbarGardani_Print {
            get {
                return this.anbarGardani_PrintField;
            }
            set {
                this.anbarGardani_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AnbarGardani_SeeMojodi {
            get {
                return this.anbarGardani_SeeMojodiField;
            }
            set {
                this.anbarGardani_SeeMojodiField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AnbarGardani_SeeKardex {
            get {
                return this.anbarGardani_SeeKardexField;
            }
            set {
                this.anbarGardani_SeeKardexField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EditPrice {
            get {
                return this.editPriceField;
            }
            set {
                this.editPriceField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AmaniVaredeAccess {
        
        private bool amaniVarede_InsertField;
        
        private bool amaniVarede_DeleteField;
        
        private bool amaniVarede_UpdateField;
        
        private bool amaniVarede_Update_SelfField;
        
        private bool amaniVarede_Delete_SelfField;
        
        private bool amaniVarede_PrintField;
        
        private bool amaniVarede_Print_SelfField;
        
        private bool amaniVarede_ReportField;
        
        private bool amaniVarede_ReportSelfField;
        
        private bool amaniVarede_SeePriceField;
        
        private bool editPriceField;
        
        public AmaniVaredeAccess() {
            this.amaniVarede_InsertField = true;
            this.amaniVarede_DeleteField = true;
            this.amaniVarede_UpdateField = true;
            this.amaniVarede_Update_SelfField = true;
            this.amaniVarede_Delete_SelfField = true;
            this.amaniVarede_PrintField = true;
            this.amaniVarede_Print_SelfField = true;
            this.amaniVarede_ReportField = true;
            this.amaniVarede_ReportSelfField = true;
            this.amaniVarede_SeePriceField = true;
            this.editPriceField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniVarede_Insert {
            get {
                return this.amaniVarede_InsertField;
            }
            set {
                this.amaniVarede_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniVarede_Delete {
            get {
                return this.amaniVarede_DeleteField;
            }
            set {
                this.amaniVarede_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniVarede_Update {
            get {
                return this.amaniVarede_UpdateField;
            }
            set {
                this.amaniVarede_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniVarede_Update_Self {
            get {
                return this.amaniVarede_Update_SelfField;
            }
            set {
                this.amaniVarede_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniVarede_Delete_Self {
            get {
                return this.amaniVarede_Delete_SelfField;
            }
            set {
                this.amaniVarede_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniVarede_Print {
            get {
                return this.amaniVarede_PrintField;
            }
            set {
                this.amaniVarede_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniVarede_Print_Self {
            get {
                return this.amaniVarede_Print_SelfField;
            }
            set {
                this.amaniVarede_Print_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniVarede_Report {
            get {
                return this.amaniVarede_ReportField;
            }
            set {
                this.amaniVarede_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniVarede_ReportSelf {
            get {
                return this.amaniVarede_ReportSelfField;
            }
            set {
                this.amaniVarede_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniVarede_SeePrice {
            get {
                return this.amaniVarede_SeePriceField;
            }
            set {
                this.amaniVarede_SeePriceField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EditPrice {
            get {
                return this.editPriceField;
            }
            set {
                this.editPriceField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AmaniSadereAccess {
        
        private bool amaniSadere_InsertField;
        
        private bool amaniSadere_DeleteField;
        
        private bool amaniSadere_UpdateField;
        
        private bool amaniSadere_Update_SelfField;
        
        private bool amaniSadere_Delete_SelfField;
        
        private bool amaniSadere_PrintField;
        
        private bool amaniSadere_Print_SelfField;
        
        private bool amaniSadere_ReportField;
        
        private bool amaniSadere_ReportSelfField;
        
        private bool amaniSadere_SeePriceField;
        
        private bool editPriceField;
        
        public AmaniSadereAccess() {
            this.amaniSadere_InsertField = true;
            this.amaniSadere_DeleteField = true;
            this.amaniSadere_UpdateField = true;
            this.amaniSadere_Update_SelfField = true;
            this.amaniSadere_Delete_SelfField = true;
            this.amaniSadere_PrintField = true;
            this.amaniSadere_Print_SelfField = true;
            this.amaniSadere_ReportField = true;
            this.amaniSadere_ReportSelfField = true;
            this.amaniSadere_SeePriceField = true;
            this.editPriceField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniSadere_Insert {
            get {
                return this.amaniSadere_InsertField;
            }
            set {
                this.amaniSadere_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniSadere_Delete {
            get {
                return this.amaniSadere_DeleteField;
            }
            set {
                this.amaniSadere_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniSadere_Update {
            get {
                return this.amaniSadere_UpdateField;
            }
            set {
                this.amaniSadere_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniSadere_Update_Self {
            get {
                return this.amaniSadere_Update_SelfField;
            }
            set {
                this.amaniSadere_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniSadere_Delete_Self {
            get {
                return this.amaniSadere_Delete_SelfField;
            }
            set {
                this.amaniSadere_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniSadere_Print {
            get {
                return this.amaniSadere_PrintField;
            }
            set {
                this.amaniSadere_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniSadere_Print_Self {
            get {
                return this.amaniSadere_Print_SelfField;
            }
            set {
                this.amaniSadere_Print_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniSadere_Report {
            get {
                return this.amaniSadere_ReportField;
            }
            set {
                this.amaniSadere_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniSadere_ReportSelf {
            get {
                return this.amaniSadere_ReportSelfField;
            }
            set {
                this.amaniSadere_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AmaniSadere_SeePrice {
            get {
                return this.amaniSadere_SeePriceField;
            }
            set {
                this.amaniSadere_SeePriceField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EditPrice {
            get {
                return this.editPriceField;
            }
            set {
                this.editPriceField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AghsatAccess {
        
        private bool aghsat_M_AmaliatField;
        
        private bool aghsat_M_InsertField;
        
        private bool aghsat_M_ReportField;
        
        private bool aghsat_SH_AmaliatField;
        
        private bool aghsat_SH_InsertField;
        
        private bool aghsat_SH_ReportField;
        
        private bool aghsat_SH_GroupField;
        
        private bool aghsat_M_GroupField;
        
        public AghsatAccess() {
            this.aghsat_M_AmaliatField = true;
            this.aghsat_M_InsertField = true;
            this.aghsat_M_ReportField = true;
            this.aghsat_SH_AmaliatField = true;
            this.aghsat_SH_InsertField = true;
            this.aghsat_SH_ReportField = true;
            this.aghsat_SH_GroupField = true;
            this.aghsat_M_GroupField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Aghsat_M_Amaliat {
            get {
                return this.aghsat_M_AmaliatField;
            }
            set {
                this.aghsat_M_AmaliatField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Aghsat_M_Insert {
            get {
                return this.aghsat_M_InsertField;
            }
            set {
                this.aghsat_M_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Aghsat_M_Report {
            get {
                return this.aghsat_M_ReportField;
            }
            set {
                this.aghsat_M_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Aghsat_SH_Amaliat {
            get {
                return this.aghsat_SH_AmaliatField;
            }
            set {
                this.aghsat_SH_AmaliatField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Aghsat_SH_Insert {
            get {
                return this.aghsat_SH_InsertField;
            }
            set {
                this.aghsat_SH_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Aghsat_SH_Report {
            get {
                return this.aghsat_SH_ReportField;
            }
            set {
                this.aghsat_SH_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Aghsat_SH_Group {
            get {
                return this.aghsat_SH_GroupField;
            }
            set {
                this.aghsat_SH_GroupField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Aghsat_M_Group {
            get {
                return this.aghsat_M_GroupField;
            }
            set {
                this.aghsat_M_GroupField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AccessLevel))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.example/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SerializableOfAccessLevel {
    }
}
