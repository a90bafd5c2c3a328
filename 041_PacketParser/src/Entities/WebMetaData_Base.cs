using PacketParser.Entities.Interfaces.Accounting;

namespace PacketParser.Entities
{
    /// <summary>
    /// One extra value attached to a record: a key, its value as text and the type the text is read as.
    /// </summary>
    public class WebMetaData_Base : IMetaData_Base
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public EnDataType DataType { get; set; }
    }
}
