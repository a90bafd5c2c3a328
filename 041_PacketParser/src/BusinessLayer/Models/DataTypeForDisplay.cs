/*
 * Pairs a value with its EnDataType; TypeForDisplay is recomputed from DataType through GetDisplay
 * on each read, and Value starts null.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class DataTypeForDisplay
    {
        public string Value { get; set; }
        public EnDataType DataType { get; set; }
        public string TypeForDisplay { get { return DataType.GetDisplay(); } }

        public DataTypeForDisplay(EnDataType _type)
        {
            DataType = _type;
        }
    }
}
