namespace ZendaDor.galtemex.MellaToserial {
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public class CompanySettings {

        private string faxField;

        private string addressField;

        private string webSiteField;

        private string telephoneField;

        private string mobileField;

        private string companyTitleField;

        private string companyZipField;

        private string companyEmailField;

        private string companyInfoField;

        private string companyMeliField;

        private string web_Pages_AboutField;

        private string web_Pages_ContactUSField;

        private float latitudeField;

        private float longitudeField;

        public string Fax {
            get {
                return this.faxField;
            }
            set {
                this.faxField = value;
            }
        }

        public string Address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }

        public string WebSite {
            get {
                return this.webSiteField;
            }
            set {
                this.webSiteField = value;
            }
        }

        public string Telephone {
            get {
                return this.telephoneField;
            }
            set {
                this.telephoneField = value;
            }
        }

        public string Mobile {
            get {
                return this.mobileField;
            }
            set {
                this.mobileField = value;
            }
        }

        public string CompanyTitle {
            get {
                return this.companyTitleField;
            }
            set {
                this.companyTitleField = value;
            }
        }

        public string CompanyZip {
            get {
                return this.companyZipField;
            }
            set {
                this.companyZipField = value;
            }
        }

        public string CompanyEmail {
            get {
                return this.companyEmailField;
            }
            set {
                this.companyEmailField = value;
            }
        }

        public string CompanyInfo {
            get {
                return this.companyInfoField;
            }
            set {
                this.companyInfoField = value;
            }
        }

        public string CompanyMeli {
            get {
                return this.companyMeliField;
            }
            set {
                this.companyMeliField = value;
            }
        }

        public string Web_Pages_About {
            get {
                return this.web_Pages_AboutField;
            }
            set {
                this.web_Pages_AboutField = value;
            }
        }

        public string Web_Pages_ContactUS {
            get {
                return this.web_Pages_ContactUSField;
            }
            set {
                this.web_Pages_ContactUSField = value;
            }
        }

        public float Latitude {
            get {
                return this.latitudeField;
            }
            set {
                this.latitudeField = value;
            }
        }

        public float Longitude {
            get {
                return this.longitudeField;
            }
            set {
                this.longitudeField = value;
            }
        }
    }
}
