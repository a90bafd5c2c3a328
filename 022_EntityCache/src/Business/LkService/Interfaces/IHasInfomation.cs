/*
 * Declares settable license details: a short level, three result flags, a software serial string
 * and a long lock serial.
 */
using PacketParser.Entities;

namespace EntityCache.Business.LkService.Interfaces
{
    public interface IHasInfomation
    {
        short Level { get; set; }
        bool TolidResult { get; set; }
        bool SpecialResult { get; set; }
        bool BarcodeResult { get; set; }
        string SoftwareSerial { get; set; }
        long LkSerial { get; set; }
    }
}
