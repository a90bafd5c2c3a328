// Stand-in for the USB licence dongle's library (TINYLib). The dongle is a device that is not on
// this machine: the stand-in always answers "no dongle found" (error code 1) and gives no serial.
namespace TINYLib
{
    /// <summary>The dongle as its callers see it.</summary>
    public interface Tiny
    {
        bool Initialize { get; set; }
        string UserPassWord { get; set; }
        bool ShowTinyInfo { get; set; }
        /// <summary>The dongle's serial; empty when no dongle answers.</summary>
        string SerialNumber { get; }
        /// <summary>0 when the dongle answered; 1 when no dongle was found.</summary>
        int TinyErrCode { get; }
    }

    public class TinyClass : Tiny
    {
        /// <summary>The code the library gives when no dongle is plugged in.</summary>
        public const int DongleNotFound = 1;

        public bool Initialize { get; set; }
        public string UserPassWord { get; set; } = "";
        public bool ShowTinyInfo { get; set; }
        public string SerialNumber => "";
        public int TinyErrCode => DongleNotFound;
    }
}
