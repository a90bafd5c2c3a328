using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Entities;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Asks a biometric device to disconnect, and carries the device's answer back in Result.
    /// </summary>
    public class BioMetricDisconnectEventArgs : BaseEventArgs
    {
        public MicroDeviceInfo DeviceInfo { get; set; }
        /// <summary>
        /// Null on the request; set on the response.
        /// </summary>
        public ReturnedSaveFuncInfo Result { get; set; }

        public BioMetricDisconnectEventArgs() { }

        public BioMetricDisconnectEventArgs(MicroDeviceInfo deviceInfo)
        {
            DeviceInfo = deviceInfo;
        }

        public BioMetricDisconnectEventArgs(MicroDeviceInfo deviceInfo, ReturnedSaveFuncInfo result)
        {
            DeviceInfo = deviceInfo;
            Result = result;
        }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
