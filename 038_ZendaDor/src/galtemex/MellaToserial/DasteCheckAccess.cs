#pragma warning disable 1591

namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public partial class DasteCheckAccess {
        
        private bool dasteCheck_SeeField;
        
        private bool dasteCheck_InsertField;
        
        private bool dasteCheck_DeleteField;
        
        private bool dasteCheck_UpdateField;
        
        private bool dasteCheck_PrintField;
        
        public DasteCheckAccess() {
            this.dasteCheck_SeeField = true;
            this.dasteCheck_InsertField = true;
            this.dasteCheck_DeleteField = true;
            this.dasteCheck_UpdateField = true;
            this.dasteCheck_PrintField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DasteCheck_See {
            get {
                return this.dasteCheck_SeeField;
            }
            set {
                this.dasteCheck_SeeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DasteCheck_Insert {
            get {
                return this.dasteCheck_InsertField;
            }
            set {
                this.dasteCheck_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DasteCheck_Delete {
            get {
                return this.dasteCheck_DeleteField;
            }
            set {
                this.dasteCheck_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DasteCheck_Update {
            get {
                return this.dasteCheck_UpdateField;
            }
            set {
                this.dasteCheck_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DasteCheck_Print {
            get {
                return this.dasteCheck_PrintField;
            }
            set {
                this.dasteCheck_PrintField = value;
            }
        }
    }
}

#pragma warning restore 1591
