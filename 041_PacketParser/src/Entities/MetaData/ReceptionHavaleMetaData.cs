using System;

namespace PacketParser.Entities.MetaData
{
    public class ReceptionHavaleMetaData : Serializable<ReceptionHavaleMetaData>
    {
        /// <summary>
        /// Hesab i ke sanad az an pardakht shode ast
        /// </summary>
        public decimal Account { get; set; }

    }
}
