#pragma warning disable 1591

namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public partial class DepotAccess {
        
        private bool depot_SeeField;
        
        private bool depot_InsertField;
        
        private bool depot_DeleteField;
        
        private bool depot_UpdateField;
        
        public DepotAccess() {
            this.depot_SeeField = true;
            this.depot_InsertField = true;
            this.depot_DeleteField = true;
            this.depot_UpdateField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Depot_See {
            get {
                return this.depot_SeeField;
            }
            set {
                this.depot_SeeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Depot_Insert {
            get {
                return this.depot_InsertField;
            }
            set {
                this.depot_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Depot_Delete {
            get {
                return this.depot_DeleteField;
            }
            set {
                this.depot_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Depot_Update {
            get {
                return this.depot_UpdateField;
            }
            set {
                this.depot_UpdateField = value;
            }
        }
    }
}

#pragma warning restore 1591
