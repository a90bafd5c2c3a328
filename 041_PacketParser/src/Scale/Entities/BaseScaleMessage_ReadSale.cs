/*
 * A request to read sales from a scale, carrying memory id, date, count, priority and scale id.
 */
using PacketParser.Scale.Entities.Interfaces;
using Serilog;
using System;

namespace PacketParser.Scale.Entities
{
    public class BaseScaleMessage_ReadSale : IScaleMessage_ReadSale
    {
        public int Id { get; set; }

        public short Count { get; set; }

        public DateTime DateM { get; set; }

        public int MemId { get; set; }

        public short Priority { get; set; }

        public int ScaleId { get; set; }

        public BaseScaleMessage_ReadSale() { }

        /// <summary>
        /// The other fields are assigned before scaleNo is parsed as a short, so a null,
        /// non-numeric or out-of-range scaleNo is only logged: ScaleId stays 0 while MemId, DateM,
        /// Priority and Count keep their values.
        /// </summary>
        public BaseScaleMessage_ReadSale(int memId, DateTime dateM, short count, string scaleNo, short priority, int x)
        {
            try
            {
                MemId = memId;
                DateM = dateM;
                Priority = priority;
                Count = count;
                ScaleId = short.Parse(scaleNo);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
    }
}
