/*
 * Defines the per-status permission shape, a status id, a display name and five action flags that
 * start true; ResidSanadStatusAccess inherits it unchanged.
 */
using System.ComponentModel;

namespace PacketParser.Access.SanadStatusAccess
{
    public class ResidSanadStatusAccess : BaseSanadStatusAccess
    {
       
    }

    public class BaseSanadStatusAccess
    {
        public int    StatusId           { get; set; }
        /// <summary>
        /// Newtonsoft.Json skips this property, so it is left out of serialized output and stays
        /// null after deserialization unless code sets it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string StatusName         { get; set; }
        [DefaultValue(true)]
        public bool   Add                { get; set; } = true;
        [DefaultValue(true)]
        public bool   Edit               { get; set; } = true;
        [DefaultValue(true)]
        public bool   Show               { get; set; } = true;
        [DefaultValue(true)]
        public bool   Delete             { get; set; } = true;
        [DefaultValue(true)]
        public bool   ChangeStatus       { get; set; } = true;
    }
}
