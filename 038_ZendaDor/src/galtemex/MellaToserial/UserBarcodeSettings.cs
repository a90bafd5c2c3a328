namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;

    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class UserBarcodeSettings {
        
        private bool barcode1Field;
        
        private bool barcode2Field;
        
        private bool barcode3Field;
        
        private string barcodeVoiceSTRField;
        
        private string format1Field;
        
        private string format2Field;
        
        private string format3Field;
        
        private string vazn1Field;
        
        private string vazn2Field;
        
        private string vazn3Field;
        
        private int vahed1Field;
        
        private int vahed2Field;
        
        private int vahed3Field;
        
        private string ctrl1Field;
        
        private string ctrl2Field;
        
        private string ctrl3Field;
        
        private bool barcodeT1Field;
        
        private string formatT1Field;
        
        private string contorolT1Field;
        
        private int mablaghT1Field;
        
        private bool barcodeT2Field;
        
        private string formatT2Field;
        
        private string contorolT2Field;
        
        private int mablaghT2Field;
        
        private bool barcodeT3Field;
        
        private string formatT3Field;
        
        private string contorolT3Field;
        
        private int mablaghT3Field;
        
        private bool barcodeT_SellField;
        
        private string formatT_SellField;
        
        private string contorolT_SellField;
        
        private int mablaghT_SellField;

        public bool Barcode1 {
            get {
                return this.barcode1Field;
            }
            set {
                this.barcode1Field = value;
            }
        }
        
        public bool Barcode2 {
            get {
                return this.barcode2Field;
            }
            set {
                this.barcode2Field = value;
            }
        }
        
        public bool Barcode3 {
            get {
                return this.barcode3Field;
            }
            set {
                this.barcode3Field = value;
            }
        }
        
        public string BarcodeVoiceSTR {
            get {
                return this.barcodeVoiceSTRField;
            }
            set {
                this.barcodeVoiceSTRField = value;
            }
        }
        
        public string Format1 {
            get {
                return this.format1Field;
            }
            set {
                this.format1Field = value;
            }
        }
        
        public string Format2 {
            get {
                return this.format2Field;
            }
            set {
                this.format2Field = value;
            }
        }
        
        public string Format3 {
            get {
                return this.format3Field;
            }
            set {
                this.format3Field = value;
            }
        }
        
        public string Vazn1 {
            get {
                return this.vazn1Field;
            }
            set {
                this.vazn1Field = value;
            }
        }
        
        public string Vazn2 {
            get {
                return this.vazn2Field;
            }
            set {
                this.vazn2Field = value;
            }
        }
        
        public string Vazn3 {
            get {
                return this.vazn3Field;
            }
            set {
                this.vazn3Field = value;
            }
        }
        
        public int Vahed1 {
            get {
                return this.vahed1Field;
            }
            set {
                this.vahed1Field = value;
            }
        }
        
        public int Vahed2 {
            get {
                return this.vahed2Field;
            }
            set {
                this.vahed2Field = value;
            }
        }
        
        public int Vahed3 {
            get {
                return this.vahed3Field;
            }
            set {
                this.vahed3Field = value;
            }
        }
        
        public string Ctrl1 {
            get {
                return this.ctrl1Field;
            }
            set {
                this.ctrl1Field = value;
            }
        }
        
        public string Ctrl2 {
            get {
                return this.ctrl2Field;
            }
            set {
                this.ctrl2Field = value;
            }
        }
        
        public string Ctrl3 {
            get {
                return this.ctrl3Field;
            }
            set {
                this.ctrl3Field = value;
            }
        }
        
        public bool BarcodeT1 {
            get {
                return this.barcodeT1Field;
            }
            set {
                this.barcodeT1Field = value;
            }
        }
        
        public string FormatT1 {
            get {
                return this.formatT1Field;
            }
            set {
                this.formatT1Field = value;
            }
        }
        
        public string ContorolT1 {
            get {
                return this.contorolT1Field;
            }
            set {
                this.contorolT1Field = value;
            }
        }
        
        public int MablaghT1 {
            get {
                return this.mablaghT1Field;
            }
            set {
                this.mablaghT1Field = value;
            }
        }
        
        public bool BarcodeT2 {
            get {
                return this.barcodeT2Field;
            }
            set {
                this.barcodeT2Field = value;
            }
        }
        
        public string FormatT2 {
            get {
                return this.formatT2Field;
            }
            set {
                this.formatT2Field = value;
            }
        }
        
        public string ContorolT2 {
            get {
                return this.contorolT2Field;
            }
            set {
                this.contorolT2Field = value;
            }
        }
        
        public int MablaghT2 {
            get {
                return this.mablaghT2Field;
            }
            set {
                this.mablaghT2Field = value;
            }
        }
        
        public bool BarcodeT3 {
            get {
                return this.barcodeT3Field;
            }
            set {
                this.barcodeT3Field = value;
            }
        }
        
        public string FormatT3 {
            get {
                return this.formatT3Field;
            }
            set {
                this.formatT3Field = value;
            }
        }
        
        public string ContorolT3 {
            get {
                return this.contorolT3Field;
            }
            set {
                this.contorolT3Field = value;
            }
        }
        
        public int MablaghT3 {
            get {
                return this.mablaghT3Field;
            }
            set {
                this.mablaghT3Field = value;
            }
        }
        
        public bool BarcodeT_Sell {
            get {
                return this.barcodeT_SellField;
            }
            set {
                this.barcodeT_SellField = value;
            }
        }
        
        public string FormatT_Sell {
            get {
                return this.formatT_SellField;
            }
            set {
                this.formatT_SellField = value;
            }
        }
        
        public string ContorolT_Sell {
            get {
                return this.contorolT_SellField;
            }
            set {
                this.contorolT_SellField = value;
            }
        }
        
        public int MablaghT_Sell {
            get {
                return this.mablaghT_SellField;
            }
            set {
                this.mablaghT_SellField = value;
            }
        }
    }
}
