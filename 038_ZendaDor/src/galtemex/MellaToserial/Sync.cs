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
    public class Sync {
        
        private System.Guid tokenField;
        
        private int hashIdField;
        
        private short depIdField;
        
        private int userIdField;
        
        private short userAccIdField;
        
        private long lkField;
        
        private long imeField;
        
        private System.Guid dbGuidField;
        
        private System.DateTime insertTimeField;
        
        private System.DateTime lastSyncField;
        
        private SyncInformation syncInfoField;
        
        private SyncLog[] listDetsField;
        
        private byte[] hashDataField;
        
        private bool isSignalROnlineField;
        
        public System.Guid Token {
            get {
                return this.tokenField;
            }
            set {
                this.tokenField = value;
            }
        }
        
        public int HashId {
            get {
                return this.hashIdField;
            }
            set {
                this.hashIdField = value;
            }
        }
        
        public short DepId {
            get {
                return this.depIdField;
            }
            set {
                this.depIdField = value;
            }
        }
        
        public int UserId {
            get {
                return this.userIdField;
            }
            set {
                this.userIdField = value;
            }
        }
        
        public short UserAccId {
            get {
                return this.userAccIdField;
            }
            set {
                this.userAccIdField = value;
            }
        }
        
        public long Lk {
            get {
                return this.lkField;
            }
            set {
                this.lkField = value;
            }
        }
        
        public long Ime {
            get {
                return this.imeField;
            }
            set {
                this.imeField = value;
            }
        }
        
        public System.Guid DbGuid {
            get {
                return this.dbGuidField;
            }
            set {
                this.dbGuidField = value;
            }
        }
        
        public System.DateTime InsertTime {
            get {
                return this.insertTimeField;
            }
            set {
                this.insertTimeField = value;
            }
        }
        
        public System.DateTime LastSync {
            get {
                return this.lastSyncField;
            }
            set {
                this.lastSyncField = value;
            }
        }
        
        public SyncInformation SyncInfo {
            get {
                return this.syncInfoField;
            }
            set {
                this.syncInfoField = value;
            }
        }
        
        public SyncLog[] ListDets {
            get {
                return this.listDetsField;
            }
            set {
                this.listDetsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] HashData {
            get {
                return this.hashDataField;
            }
            set {
                this.hashDataField = value;
            }
        }
        
        public bool IsSignalROnline {
            get {
                return this.isSignalROnlineField;
            }
            set {
                this.isSignalROnlineField = value;
            }
        }
    }
}
