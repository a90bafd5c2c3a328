/*
 * Plain class, not a record, holding a title, data type and default value.
 */
using PacketParser.Entities;

namespace PacketParser.Records.Products
{
    public class ProductSerialSettingRecord
    {
        public string Title { get; set; }

        public EnDataType DataType { get; set; }
        public string DefaultValue { get; set; }
    }
}
