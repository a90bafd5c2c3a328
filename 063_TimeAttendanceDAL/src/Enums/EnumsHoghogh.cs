/*
 * Short-backed codes for how work is counted, monthly, daily or hourly, starting at one.
 */
using PacketParser;
using PacketParser.Entities;

namespace TimeAttendanceDAL.Enums
{
    public class EnumsHoghogh
    {
        public enum EnumkarkardSt:
            short
        {
            Monthly=1,
            Daily=2,
            Hourly=3
        }
    }
}
