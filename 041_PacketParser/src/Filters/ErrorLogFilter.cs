/*
 * Carries error-log query criteria. All four members are non-nullable, and AndroidIme starts null.
 */
using PacketParser.Entities;

namespace PacketParser.Filters
{
    public class ErrorLogFilter
    {
        public int DepId { get; set; }
        public ENSource Source { get; set; }
        public long LkSerial { get; set; }
        public string AndroidIme { get; set; }
    }
}
