using System;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;

namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class WebUserAcc : SerializableOfWebUserAcc {
        
        private WebCashier[] cashierListField;
        
        private string codeField;
        
        private int bankId1Field;
        
        private int bankId2Field;
        
        private int bankId3Field;
        
        private int bankId4Field;
        
        private short idField;
        
        private string nameField;
        
        private string passField;
        
        private string descriptionField;
        
        private bool statusField;
        
        private System.DateTime modifiedField;
        
        private System.Guid guidField;
        
        private int cusIdField;
        
        private int visitorIdField;
        
        private bool allVisitorAccessField;
        
        private bool allBanksAccessField;
        
        private bool allSandoghsAccessField;
        
        private bool allDepotsAccessField;
        
        private short depotIdField;
        
        private int sandoghIdField;
        
        private AccessLevel userAccessField;
        
        private System.Guid sandoghGuidField;
        
        private System.Guid cusGuidField;
        
        private System.Guid depotGuidField;
        
        private System.Guid visitorGuidField;
        
        private System.Guid bankGuid1Field;
        
        private System.Guid bankGuid2Field;
        
        private System.Guid bankGuid3Field;
        
        private System.Guid bankGuid4Field;
        
        private UserSettings settingsField;
        
        public WebUserAcc() {
            this.statusField = true;
        }
        
        public WebCashier[] CashierList {
            get {
                return this.cashierListField;
            }
            set {
                this.cashierListField = value;
            }
        }
        
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        public int BankId1 {
            get {
                return this.bankId1Field;
            }
            set {
                this.bankId1Field = value;
            }
        }
        
        public int BankId2 {
            get {
                return this.bankId2Field;
            }
            set {
                this.bankId2Field = value;
            }
        }
        
        public int BankId3 {
            get {
                return this.bankId3Field;
            }
            set {
                this.bankId3Field = value;
            }
        }
        
        public int BankId4 {
            get {
                return this.bankId4Field;
            }
            set {
                this.bankId4Field = value;
            }
        }
        
        public short Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string Pass {
            get {
                return this.passField;
            }
            set {
                this.passField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        public System.DateTime Modified {
            get {
                return this.modifiedField;
            }
            set {
                this.modifiedField = value;
            }
        }
        
        public System.Guid Guid {
            get {
                return this.guidField;
            }
            set {
                this.guidField = value;
            }
        }
        
        public int CusId {
            get {
                return this.cusIdField;
            }
            set {
                this.cusIdField = value;
            }
        }
        
        public int VisitorId {
            get {
                return this.visitorIdField;
            }
            set {
                this.visitorIdField = value;
            }
        }
        
        public bool AllVisitorAccess {
            get {
                return this.allVisitorAccessField;
            }
            set {
                this.allVisitorAccessField = value;
            }
        }
        
        public bool AllBanksAccess {
            get {
                return this.allBanksAccessField;
            }
            set {
                this.allBanksAccessField = value;
            }
        }
        
        public bool AllSandoghsAccess {
            get {
                return this.allSandoghsAccessField;
            }
            set {
                this.allSandoghsAccessField = value;
            }
        }
        
        public bool AllDepotsAccess {
            get {
                return this.allDepotsAccessField;
            }
            set {
                this.allDepotsAccessField = value;
            }
        }
        
        public short DepotId {
            get {
                return this.depotIdField;
            }
            set {
                this.depotIdField = value;
            }
        }
        
        public int SandoghId {
            get {
                return this.sandoghIdField;
            }
            set {
                this.sandoghIdField = value;
            }
        }
        
        public AccessLevel UserAccess {
            get {
                return this.userAccessField;
            }
            set {
                this.userAccessField = value;
            }
        }
        
        public System.Guid SandoghGuid {
            get {
                return this.sandoghGuidField;
            }
            set {
                this.sandoghGuidField = value;
            }
        }
        
        public System.Guid CusGuid {
            get {
                return this.cusGuidField;
            }
            set {
                this.cusGuidField = value;
            }
        }
        
        public System.Guid DepotGuid {
            get {
                return this.depotGuidField;
            }
            set {
                this.depotGuidField = value;
            }
        }
        
        public System.Guid VisitorGuid {
            get {
                return this.visitorGuidField;
            }
            set {
                this.visitorGuidField = value;
            }
        }
        
        public System.Guid BankGuid1 {
            get {
                return this.bankGuid1Field;
            }
            set {
                this.bankGuid1Field = value;
            }
        }
        
        public System.Guid BankGuid2 {
            get {
                return this.bankGuid2Field;
            }
            set {
                this.bankGuid2Field = value;
            }
        }
        
        public System.Guid BankGuid3 {
            get {
                return this.bankGuid3Field;
            }
            set {
                this.bankGuid3Field = value;
            }
        }
        
        public System.Guid BankGuid4 {
            get {
                return this.bankGuid4Field;
            }
            set {
                this.bankGuid4Field = value;
            }
        }
        
        public UserSettings Settings {
            get {
                return this.settingsField;
            }
            set {
                this.settingsField = value;
            }
        }
    }
}
