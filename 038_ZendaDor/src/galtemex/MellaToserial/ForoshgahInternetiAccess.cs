#pragma warning disable 1591

namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public partial class ForoshgahInternetiAccess {
        
        private bool foroshgahInterneti_DarbareMaField;
        
        private bool foroshgahInterneti_TamasBaMAField;
        
        private bool foroshgahInterneti_KalahayeVizheField;
        
        private bool foroshgahInterneti_AkhbarField;
        
        private bool foroshgahInterneti_MaghalatField;
        
        private bool foroshgahInterneti_EtelayieField;
        
        private bool foroshgahInterneti_TasavirField;
        
        private bool foroshgahInterneti_PeyvandHaField;
        
        private bool foroshgahInterneti_TamasBaMA2Field;
        
        private bool foroshgahInterneti_NamayandegiField;
        
        private bool foroshgahInterneti_EstekhdamiField;
        
        private bool foroshgahInterneti_ShekayatField;
        
        private bool foroshgahInterneti_ErsalMojadadField;
        
        public ForoshgahInternetiAccess() {
            this.foroshgahInterneti_DarbareMaField = true;
            this.foroshgahInterneti_TamasBaMAField = true;
            this.foroshgahInterneti_KalahayeVizheField = true;
            this.foroshgahInterneti_AkhbarField = true;
            this.foroshgahInterneti_MaghalatField = true;
            this.foroshgahInterneti_EtelayieField = true;
            this.foroshgahInterneti_TasavirField = true;
            this.foroshgahInterneti_PeyvandHaField = true;
            this.foroshgahInterneti_TamasBaMA2Field = true;
            this.foroshgahInterneti_NamayandegiField = true;
            this.foroshgahInterneti_EstekhdamiField = true;
            this.foroshgahInterneti_ShekayatField = true;
            this.foroshgahInterneti_ErsalMojadadField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ForoshgahInterneti_DarbareMa {
            get {
                return this.foroshgahInterneti_DarbareMaField;
            }
            set {
                this.foroshgahInterneti_DarbareMaField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ForoshgahInterneti_TamasBaMA {
            get {
                return this.foroshgahInterneti_TamasBaMAField;
            }
            set {
                this.foroshgahInterneti_TamasBaMAField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ForoshgahInterneti_KalahayeVizhe {
            get {
                return this.foroshgahInterneti_KalahayeVizheField;
            }
            set {
                this.foroshgahInterneti_KalahayeVizheField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ForoshgahInterneti_Akhbar {
            get {
                return this.foroshgahInterneti_AkhbarField;
            }
            set {
                this.foroshgahInterneti_AkhbarField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ForoshgahInterneti_Maghalat {
            get {
                return this.foroshgahInterneti_MaghalatField;
            }
            set {
                this.foroshgahInterneti_MaghalatField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ForoshgahInterneti_Etelayie {
            get {
                return this.foroshgahInterneti_EtelayieField;
            }
            set {
                this.foroshgahInterneti_EtelayieField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ForoshgahInterneti_Tasavir {
            get {
                return this.foroshgahInterneti_TasavirField;
            }
            set {
                this.foroshgahInterneti_TasavirField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ForoshgahInterneti_PeyvandHa {
            get {
                return this.foroshgahInterneti_PeyvandHaField;
            }
            set {
                this.foroshgahInterneti_PeyvandHaField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ForoshgahInterneti_TamasBaMA2 {
            get {
                return this.foroshgahInterneti_TamasBaMA2Field;
            }
            set {
                this.foroshgahInterneti_TamasBaMA2Field = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ForoshgahInterneti_Namayandegi {
            get {
                return this.foroshgahInterneti_NamayandegiField;
            }
            set {
                this.foroshgahInterneti_NamayandegiField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ForoshgahInterneti_Estekhdami {
            get {
                return this.foroshgahInterneti_EstekhdamiField;
            }
            set {
                this.foroshgahInterneti_EstekhdamiField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ForoshgahInterneti_Shekayat {
            get {
                return this.foroshgahInterneti_ShekayatField;
            }
            set {
                this.foroshgahInterneti_ShekayatField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ForoshgahInterneti_ErsalMojadad {
            get {
                return this.foroshgahInterneti_ErsalMojadadField;
            }
            set {
                this.foroshgahInterneti_ErsalMojadadField = value;
            }
        }
    }
}

#pragma warning restore 1591
