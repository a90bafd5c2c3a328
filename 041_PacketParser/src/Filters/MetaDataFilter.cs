using PacketParser.Entities;
using System;

namespace PacketParser.Filters
{
    /// <summary>
    /// Filter of meta-data rows. Key and Value default to empty strings, which do not filter; the
    /// nullable members are null when unset.
    /// </summary>
    public class MetaDataFilter
    {
        public string Key { get; set; } = "";
        public string Value { get; set; } = "";
        public Guid? EntityGuid { get; set; }
        public EntityPart? EntityType { get; set; }
        public EnDataType? DataType { get; set; }
    }
}
