using PacketParser.Entities.Interfaces.Accounting.ProductAttrebutes;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    /// <summary>
    /// One named value of a product attribute (MasterGuid), such as a colour of the attribute
    /// "colour".
    /// </summary>
    [Serializable]
    public class WebProductAttributeValue : Serializable<WebProductAttributeValue>, IProductAttributeValue
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public Guid MasterGuid { get; set; }
        public DateTime Modified { get; set; }
        public string Name { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
    }
}
