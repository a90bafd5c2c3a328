#pragma warning disable 1591

namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public partial class BardashtAccess {
        
        private bool bardasht_SeeField;
        
        private bool bardasht_InsertField;
        
        private bool bardasht_DeleteField;
        
        private bool bardasht_UpdateField;
        
        private bool bardasht_SeeAccountField;
        
        private bool bardasht_ReportField;
        
        public BardashtAccess() {
            this.bardasht_SeeField = true;
            this.bardasht_InsertField = true;
            this.bardasht_DeleteField = true;
            this.bardasht_UpdateField = true;
            this.bardasht_SeeAccountField = true;
            this.bardasht_ReportField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bardasht_See {
            get {
                return this.bardasht_SeeField;
            }
            set {
                this.bardasht_SeeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bardasht_Insert {
            get {
                return this.bardasht_InsertField;
            }
            set {
                this.bardasht_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bardasht_Delete {
            get {
                return this.bardasht_DeleteField;
            }
            set {
                this.bardasht_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bardasht_Update {
            get {
                return this.bardasht_UpdateField;
            }
            set {
                this.bardasht_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bardasht_SeeAccount {
            get {
                return this.bardasht_SeeAccountField;
            }
            set {
                this.bardasht_SeeAccountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Bardasht_Report {
            get {
                return this.bardasht_ReportField;
            }
            set {
                this.bardasht_ReportField = value;
            }
        }
    }
}

#pragma warning restore 1591
