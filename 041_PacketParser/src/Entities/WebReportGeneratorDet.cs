using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    /// <summary>
    /// One parameter a report layout (MasterGuid) asks for: its name, the kind of filter it is and its
    /// place in the parameter list.
    /// </summary>
    [Serializable]
    public class WebReportGeneratorDet : Serializable<WebReportGeneratorDet>, IReportGeneratorDet
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public Guid MasterGuid { get; set; }
        public string ParameterName { get; set; }
        public EnReportGeneratorFilterType ParameterType { get; set; }
        public short OrderIndex { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
    }
}
