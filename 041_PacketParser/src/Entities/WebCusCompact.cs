/*
 * A flat customer record for lists and lookups, serialized through its Serializable base; FullName
 * is its only computed member.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    /// <summary>
    /// A short form of a customer (person) record for lists and lookups: name, code, group, title,
    /// visitor, contact fields and balance.
    /// </summary>
    [Serializable]
    public class WebCusCompact : Serializable<WebCusCompact>, IHasGuid
    {
        /// <summary>
        /// Each constructed object gets a fresh Guid unless a caller or deserializer sets another.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public long Code { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        /// <summary>
        /// Derived, so it is not written to JSON. Name "A" with a null Family gives "A ", which
        /// Trim turns into "A"; both null give an empty string.
        /// </summary>
        [JsonIgnore]
        public string FullName => $"{Name} {Family}".Trim();
        public string Description { get; set; }
        public Guid GroupGuid { get; set; }
        public Guid TafsilGroupGuid { get; set; }
        public Guid TitleGuid { get; set; }
        public Guid VisitorGuid { get; set; }
        public decimal Account { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Zip { get; set; }
        public string Tell1 { get; set; }
        public string PicFace { get; set; }
        public string PicSign { get; set; }
        public bool Special { get; set; }
        public bool IsBazaryab { get; set; }
        public bool IsEtebari { get; set; }
        public bool IsSupervisor { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// The attribute only records true as the default for serializers that honour it; the
        /// initializer is what makes a new object start true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
    }
}
