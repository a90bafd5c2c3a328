namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;

    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class UserPrintSettings {
        
        private short printWidthField;
        
        private bool isPrintEnableField;
        
        private ENPrintType printerTypeField;
        
        private short orderSellCountPrintField;
        
        private short receptionCountPrintField;
        
        private bool showPreviewField;
        
        private bool showDesignField;
        
        private bool autoPrintAfterAddField;
        
        private bool askWouldYouLikeToPrintField;
        
        private ENFRMPrint fRMPrintField;
        
        private bool autoPrintAfterUpdateField;
        
        private bool askQuestionForPrintField;
        
        private bool printCheckAghsatField;
        
        private string headFontField;
        
        private string bodyFontField;
        
        private string factorTypeField;

        public short PrintWidth {
            get {
                return this.printWidthField;
            }
            set {
                this.printWidthField = value;
            }
        }
        
        public bool IsPrintEnable {
            get {
                return this.isPrintEnableField;
            }
            set {
                this.isPrintEnableField = value;
            }
        }
        
        public ENPrintType PrinterType {
            get {
                return this.printerTypeField;
            }
            set {
                this.printerTypeField = value;
            }
        }
        
        public short OrderSellCountPrint {
            get {
                return this.orderSellCountPrintField;
            }
            set {
                this.orderSellCountPrintField = value;
            }
        }
        
        public short ReceptionCountPrint {
            get {
                return this.receptionCountPrintField;
            }
            set {
                this.receptionCountPrintField = value;
            }
        }
        
        public bool ShowPreview {
            get {
                return this.showPreviewField;
            }
            set {
                this.showPreviewField = value;
            }
        }
        
        public bool ShowDesign {
            get {
                return this.showDesignField;
            }
            set {
                this.showDesignField = value;
            }
        }
        
        public bool AutoPrintAfterAdd {
            get {
                return this.autoPrintAfterAddField;
            }
            set {
                this.autoPrintAfterAddField = value;
            }
        }
        
        public bool AskWouldYouLikeToPrint {
            get {
                return this.askWouldYouLikeToPrintField;
            }
            set {
                this.askWouldYouLikeToPrintField = value;
            }
        }
        
        public ENFRMPrint FRMPrint {
            get {
                return this.fRMPrintField;
            }
            set {
                this.fRMPrintField = value;
            }
        }
        
        public bool AutoPrintAfterUpdate {
            get {
                return this.autoPrintAfterUpdateField;
            }
            set {
                this.autoPrintAfterUpdateField = value;
            }
        }
        
        public bool AskQuestionForPrint {
            get {
                return this.askQuestionForPrintField;
            }
            set {
                this.askQuestionForPrintField = value;
            }
        }
        
        public bool PrintCheckAghsat {
            get {
                return this.printCheckAghsatField;
            }
            set {
                this.printCheckAghsatField = value;
            }
        }
        
        public string HeadFont {
            get {
                return this.headFontField;
            }
            set {
                this.headFontField = value;
            }
        }
        
        public string BodyFont {
            get {
                return this.bodyFontField;
            }
            set {
                this.bodyFontField = value;
            }
        }
        
        public string FactorType {
            get {
                return this.factorTypeField;
            }
            set {
                this.factorTypeField = value;
            }
        }
    }
}
