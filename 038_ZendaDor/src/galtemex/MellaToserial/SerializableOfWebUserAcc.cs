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
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WebUserAcc))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public class SerializableOfWebUserAcc {
    }
}
