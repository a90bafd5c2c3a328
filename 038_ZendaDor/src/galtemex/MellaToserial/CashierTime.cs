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
    public class CashierTime {
        
        private System.DateTime dTime1Field;
        
        private System.DateTime dTime2Field;
        
        public System.DateTime DTime1 {
            get {
                return this.dTime1Field;
            }
            set {
                this.dTime1Field = value;
            }
        }
        
        public System.DateTime DTime2 {
            get {
                return this.dTime2Field;
            }
            set {
                this.dTime2Field = value;
            }
        }
    }
}
