using System;

namespace PacketParser.Entities.MetaData
{
    public class PardakhtHavaleMetaData : Serializable<PardakhtHavaleMetaData>
    {
        /// <summary>
        /// Hesab i ke sanad az an dariaft shode ast
        /// </summary>
        public decimal Account { get; set; }
    }
}
