using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// An area visitors are assigned to; areas form a tree through ParentGuid and Level, and FullCode
    /// is the code of the area with those of its parents.
    /// </summary>
    [Serializable]
    public class WebVisitorArea : Serializable<WebVisitorArea>, IVisitorArea, IDeliverableEntity
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public short Level { get; set; }
        public string Name { get; set; }
        public Guid? ParentGuid { get; set; }
        public string Description { get; set; }
        public long Code { get; set; }
        public long FullCode { get; set; }
        /// <summary>
        /// The context the record was read in; it is not sent.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string ContextGuid { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
    }
}
