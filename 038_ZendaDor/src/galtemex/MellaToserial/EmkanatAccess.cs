#pragma warning disable 1591

namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public partial class EmkanatAccess {
        
        private bool emkanat_TanzimatField;
        
        private bool emkanat_BackupField;
        
        private bool emkanat_RestoreField;
        
        private bool emkanat_BazsaziField;
        
        private bool emkanat_DateTimeField;
        
        private bool emkanat_SanadSortField;
        
        private bool emkanat_QueryField;
        
        public EmkanatAccess() {
            this.emkanat_TanzimatField = true;
            this.emkanat_BackupField = true;
            this.emkanat_RestoreField = true;
            this.emkanat_BazsaziField = true;
            this.emkanat_DateTimeField = true;
            this.emkanat_SanadSortField = true;
            this.emkanat_QueryField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Emkanat_Tanzimat {
            get {
                return this.emkanat_TanzimatField;
            }
            set {
                this.emkanat_TanzimatField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Emkanat_Backup {
            get {
                return this.emkanat_BackupField;
            }
            set {
                this.emkanat_BackupField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Emkanat_Restore {
            get {
                return this.emkanat_RestoreField;
            }
            set {
                this.emkanat_RestoreField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Emkanat_Bazsazi {
            get {
                return this.emkanat_BazsaziField;
            }
            set {
                this.emkanat_BazsaziField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Emkanat_DateTime {
            get {
                return this.emkanat_DateTimeField;
            }
            set {
                this.emkanat_DateTimeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Emkanat_SanadSort {
            get {
                return this.emkanat_SanadSortField;
            }
            set {
                this.emkanat_SanadSortField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Emkanat_Query {
            get {
                return this.emkanat_QueryField;
            }
            set {
                this.emkanat_QueryField = value;
            }
        }
    }
}

#pragma warning restore 1591
