/*
 * Builds, for one person, the list of attendance devices on which that person has a hardware code.
 * GetAllDeviceDataAsync loads every device and the person's hardware codes, pairs them by device
 * id, and asks DeviceInfo for the user name stored under that code on each matched device.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Dal.Device
{
    public class DeviceUserInfo
    {
        public int DeviceId { get; set; }
        public string DeviceName { get; set; } = string.Empty;
        public int DeviceUserId { get; set; }
        public string DeviceUserName { get; set; }

        /// <summary>
        /// شماره سخت افزار دستگاه حضوری
        /// </summary>
        public static async Task<string> GetLastHardwareCodeAsync(string contextGuid, int deviceId, CancellationToken token = new CancellationToken())
        {
            try {
                if (deviceId == 0) return null;
                if (token.IsCancellationRequested) return null;
            }
            catch (Exception ex) {
                Log.Error(ex, "");
            }

            return null;
        }

        /// <summary>
        /// لیست دستگاه های حضوری یک پرسنل
        /// </summary>
        public static async Task<List<DeviceUserInfo>> GetAllDeviceDataAsync(string contextGuid, int personId, CancellationToken token = new CancellationToken())
        {

            // Created before the try so that a failure part-way returns the entries added up to
            // that point rather than null.
            List<DeviceUserInfo> ret = new List<DeviceUserInfo>();


            try {
                List<DeviceInfo> devices = await DeviceInfo.GetAllAsync(contextGuid, token);
                List<HardwareCodeCus> hardwareCodeList = await HardwareCodeCus.GetAsync(contextGuid, personId, token);

                foreach (DeviceInfo device in devices) {

                    // SingleOrDefault throws if the person has two codes for the same device; the
                    // catch below logs it and the list built so far is returned.
                    HardwareCodeCus hardwareCode = hardwareCodeList.SingleOrDefault(p => p.DeviceId == device.Id);
                    if (hardwareCode != null) {
                        // The fetched name is stored as DeviceUserName.
                        string devUserName = await DeviceInfo.GetUserNameAsync(contextGuid, device, hardwareCode);
                        // The hardware code must parse as an int; a non-numeric code throws here,
                        // which likewise ends the loop at this device and returns the earlier
                        // entries.
                        ret.Add(new DeviceUserInfo { DeviceId = device.Id, DeviceName = device.DeviceName, DeviceUserId = Int32.Parse(hardwareCode.HardwareCode), DeviceUserName = devUserName });
                    }
                }



            }
            catch (Exception ex) {
                Log.Error(ex, "");
            }
            return ret;
        }

    }


}
