namespace ZendaDor.galtemex.MellaToserial {
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public class UserHesabSettings {

        private bool kolDateSHField;

        private bool kolCodeField;

        private bool moeinDateSHField;

        private bool moeinCodeField;

        public bool KolDateSH {
            get {
                return this.kolDateSHField;
            }
            set {
                this.kolDateSHField = value;
            }
        }

        public bool KolCode {
            get {
                return this.kolCodeField;
            }
            set {
                this.kolCodeField = value;
            }
        }

        public bool MoeinDateSH {
            get {
                return this.moeinDateSHField;
            }
            set {
                this.moeinDateSHField = value;
            }
        }

        public bool MoeinCode {
            get {
                return this.moeinCodeField;
            }
            set {
                this.moeinCodeField = value;
            }
        }
    }
}
