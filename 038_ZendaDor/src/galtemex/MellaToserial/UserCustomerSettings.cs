namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;

    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class UserCustomerSettings {
        
        private bool srchByNameField;
        
        private bool srchByFamilyField;
        
        private bool srchByCodeField;
        
        private CustomerSort customerSortField;
        
        private bool srchByTel1Field;
        
        private bool srchByTel2Field;
        
        private bool srchByMob1Field;
        
        private bool srchByMob2Field;
        
        private bool srchByAdd1Field;
        
        private bool srchByAdd2Field;
        
        private bool srchByFaxField;
        
        private bool srchByZipField;
        
        private bool srchByDecriptionField;
        
        private CustomerSearchOption cusSearchOptionField;
        
        private SearchLocation cusSearchLocationField;

        public bool SrchByName {
            get {
                return this.srchByNameField;
            }
            set {
                this.srchByNameField = value;
            }
        }
        
        public bool SrchByFamily {
            get {
                return this.srchByFamilyField;
            }
            set {
                this.srchByFamilyField = value;
            }
        }
        
        public bool SrchByCode {
            get {
                return this.srchByCodeField;
            }
            set {
                this.srchByCodeField = value;
            }
        }
        
        public CustomerSort CustomerSort {
            get {
                return this.customerSortField;
            }
            set {
                this.customerSortField = value;
            }
        }
        
        public bool SrchByTel1 {
            get {
                return this.srchByTel1Field;
            }
            set {
                this.srchByTel1Field = value;
            }
        }
        
        public bool SrchByTel2 {
            get {
                return this.srchByTel2Field;
            }
            set {
                this.srchByTel2Field = value;
            }
        }
        
        public bool SrchByMob1 {
            get {
                return this.srchByMob1Field;
            }
            set {
                this.srchByMob1Field = value;
            }
        }
        
        public bool SrchByMob2 {
            get {
                return this.srchByMob2Field;
            }
            set {
                this.srchByMob2Field = value;
            }
        }
        
        public bool SrchByAdd1 {
            get {
                return this.srchByAdd1Field;
            }
            set {
                this.srchByAdd1Field = value;
            }
        }
        
        public bool SrchByAdd2 {
            get {
                return this.srchByAdd2Field;
            }
            set {
                this.srchByAdd2Field = value;
            }
        }
        
        public bool SrchByFax {
            get {
                return this.srchByFaxField;
            }
            set {
                this.srchByFaxField = value;
            }
        }
        
        public bool SrchByZip {
            get {
                return this.srchByZipField;
            }
            set {
                this.srchByZipField = value;
            }
        }
        
        public bool SrchByDecription {
            get {
                return this.srchByDecriptionField;
            }
            set {
                this.srchByDecriptionField = value;
            }
        }
        
        public CustomerSearchOption CusSearchOption {
            get {
                return this.cusSearchOptionField;
            }
            set {
                this.cusSearchOptionField = value;
            }
        }
        
        public SearchLocation CusSearchLocation {
            get {
                return this.cusSearchLocationField;
            }
            set {
                this.cusSearchLocationField = value;
            }
        }
    }
}
