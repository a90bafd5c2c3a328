using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace TimeAttendanceDAL.Dal.Device
{
    /// <summary>The device members the real-time readers (049 EbioRealTimeProcess) name.</summary>
    public partial class DeviceInfo
    {
        /// <summary>The device's number as the punches it stores carry it.</summary>
        public short DeviceNo { get; set; }

        /// <summary>The serials that failed the lookup once: refused from then on without another read.</summary>
        public static List<string> spamSerialList = new List<string>();

        /// <summary>
        /// The device a punch came from, first from the devices already found (keyed by serial), else as the
        /// lookup by serial and number finds it; a serial that fails is kept in the spam list.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<DeviceInfo>> CheckAndGetDeviceInfoAsync(string contextGuid,
            List<string> spamSerials, Dictionary<string, DeviceInfo> devices, string serialNumber, short deviceNo, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<DeviceInfo>();
            if (spamSerials?.Contains(serialNumber) == true)
            {
                ret.AddError("the device is not define for you...");
                return ret;
            }
            if (devices != null && devices.TryGetValue(serialNumber, out var known))
            {
                ret.value = known;
                return ret;
            }
            ret = await CheckAndGetDeviceInfoAsync(contextGuid, serialNumber, deviceNo, token);
            if (ret.HasError) spamSerials?.Add(serialNumber);
            else if (devices != null) devices[serialNumber] = ret.value;
            return ret;
        }
    }
}
