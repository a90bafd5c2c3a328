namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;

    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class UserProductSettings {
        
        private bool srchByNameField;
        
        private bool srchByCodeField;
        
        private bool srchByDescriptionField;
        
        private bool srchByTechnical1Field;
        
        private bool srchByTechnical2Field;
        
        private bool srchByTechnical3Field;
        
        private bool srchByTechnical4Field;
        
        private bool srchByTechnical5Field;
        
        private bool srchByTechnical6Field;
        
        private bool srchByTechnical7Field;
        
        private bool srchByTechnical8Field;
        
        private ProductSort productSortField;
        
        private bool priceLevel1Field;
        
        private bool priceLevel2Field;
        
        private bool priceLevel3Field;
        
        private bool priceLevel4Field;
        
        private bool priceLevel5Field;
        
        private bool priceLevel6Field;
        
        private bool priceLevel7Field;
        
        private bool priceLevel8Field;
        
        private ProductSearchOption productSearchOptionField;
        
        private SearchLocation productSearchLocationField;

        public bool SrchByName {
            get {
                return this.srchByNameField;
            }
            set {
                this.srchByNameField = value;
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
        
        public bool SrchByDescription {
            get {
                return this.srchByDescriptionField;
            }
            set {
                this.srchByDescriptionField = value;
            }
        }
        
        public bool SrchByTechnical1 {
            get {
                return this.srchByTechnical1Field;
            }
            set {
                this.srchByTechnical1Field = value;
            }
        }
        
        public bool SrchByTechnical2 {
            get {
                return this.srchByTechnical2Field;
            }
            set {
                this.srchByTechnical2Field = value;
            }
        }
        
        public bool SrchByTechnical3 {
            get {
                return this.srchByTechnical3Field;
            }
            set {
                this.srchByTechnical3Field = value;
            }
        }
        
        public bool SrchByTechnical4 {
            get {
                return this.srchByTechnical4Field;
            }
            set {
                this.srchByTechnical4Field = value;
            }
        }
        
        public bool SrchByTechnical5 {
            get {
                return this.srchByTechnical5Field;
            }
            set {
                this.srchByTechnical5Field = value;
            }
        }
        
        public bool SrchByTechnical6 {
            get {
                return this.srchByTechnical6Field;
            }
            set {
                this.srchByTechnical6Field = value;
            }
        }
        
        public bool SrchByTechnical7 {
            get {
                return this.srchByTechnical7Field;
            }
            set {
                this.srchByTechnical7Field = value;
            }
        }
        
        public bool SrchByTechnical8 {
            get {
                return this.srchByTechnical8Field;
            }
            set {
                this.srchByTechnical8Field = value;
            }
        }
        
        public ProductSort ProductSort {
            get {
                return this.productSortField;
            }
            set {
                this.productSortField = value;
            }
        }
        
        public bool PriceLevel1 {
            get {
                return this.priceLevel1Field;
            }
            set {
                this.priceLevel1Field = value;
            }
        }
        
        public bool PriceLevel2 {
            get {
                return this.priceLevel2Field;
            }
            set {
                this.priceLevel2Field = value;
            }
        }
        
        public bool PriceLevel3 {
            get {
                return this.priceLevel3Field;
            }
            set {
                this.priceLevel3Field = value;
            }
        }
        
        public bool PriceLevel4 {
            get {
                return this.priceLevel4Field;
            }
            set {
                this.priceLevel4Field = value;
            }
        }
        
        public bool PriceLevel5 {
            get {
                return this.priceLevel5Field;
            }
            set {
                this.priceLevel5Field = value;
            }
        }
        
        public bool PriceLevel6 {
            get {
                return this.priceLevel6Field;
            }
            set {
                this.priceLevel6Field = value;
            }
        }
        
        public bool PriceLevel7 {
            get {
                return this.priceLevel7Field;
            }
            set {
                this.priceLevel7Field = value;
            }
        }
        
        public bool PriceLevel8 {
            get {
                return this.priceLevel8Field;
            }
            set {
                this.priceLevel8Field = value;
            }
        }
        
        public ProductSearchOption ProductSearchOption {
            get {
                return this.productSearchOptionField;
            }
            set {
                this.productSearchOptionField = value;
            }
        }
        
        public SearchLocation ProductSearchLocation {
            get {
                return this.productSearchLocationField;
            }
            set {
                this.productSearchLocationField = value;
            }
        }
    }
}
