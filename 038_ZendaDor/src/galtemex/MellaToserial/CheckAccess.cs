#pragma warning disable 1591

namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public partial class CheckAccess {
        
        private bool check_DaryaftaniField;
        
        private bool check_PardakhtaniField;
        
        private bool check_BedehiTalabField;
        
        private bool check_PrintField;
        
        private bool check_PrintDesignField;
        
        private bool check_SeeListField;
        
        private bool check_VaredeA2reInsertField;
        
        private bool check_SadereA2reInsertField;
        
        private bool check_NemodareMahianeField;
        
        private bool check_YadavariField;
        
        private bool check_Vagozari_FormField;
        
        public CheckAccess() {
            this.check_DaryaftaniField = true;
            this.check_PardakhtaniField = true;
            this.check_BedehiTalabField = true;
            this.check_PrintField = true;
            this.check_PrintDesignField = true;
            this.check_SeeListField = true;
            this.check_VaredeA2reInsertField = true;
            this.check_SadereA2reInsertField = true;
            this.check_NemodareMahianeField = true;
            this.check_YadavariField = true;
            this.check_Vagozari_FormField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Check_Daryaftani {
            get {
                return this.check_DaryaftaniField;
            }
            set {
                this.check_DaryaftaniField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Check_Pardakhtani {
            get {
                return this.check_PardakhtaniField;
            }
            set {
                this.check_PardakhtaniField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Check_BedehiTalab {
            get {
                return this.check_BedehiTalabField;
            }
            set {
                this.check_BedehiTalabField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Check_Print {
            get {
                return this.check_PrintField;
            }
            set {
                this.check_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Check_PrintDesign {
            get {
                return this.check_PrintDesignField;
            }
            set {
                this.check_PrintDesignField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Check_SeeList {
            get {
                return this.check_SeeListField;
            }
            set {
                this.check_SeeListField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Check_VaredeA2reInsert {
            get {
                return this.check_VaredeA2reInsertField;
            }
            set {
                this.check_VaredeA2reInsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Check_SadereA2reInsert {
            get {
                return this.check_SadereA2reInsertField;
            }
            set {
                this.check_SadereA2reInsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Check_NemodareMahiane {
            get {
                return this.check_NemodareMahianeField;
            }
            set {
                this.check_NemodareMahianeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Check_Yadavari {
            get {
                return this.check_YadavariField;
            }
            set {
                this.check_YadavariField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Check_Vagozari_Form {
            get {
                return this.check_Vagozari_FormField;
            }
            set {
                this.check_Vagozari_FormField = value;
            }
        }
    }
}

#pragma warning restore 1591
