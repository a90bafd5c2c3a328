/*
 * Turns an attendance punch reported by a device into a stored LogOnPersonel entry. SaveAsync
 * first resolves the device from its serial and number. It then maps the device's person number to
 * a PersonId through the hardware-code list, fills the log entry, and saves it under the
 * repository's ContextGuid. Results and errors come back inside a ReturnedSaveFuncInfoWithValue
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Attendance;
using Serilog;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendance
{
    public class DeviceLogOnPersonRepository : IDeviceLogOnPersonRepository
    {
        public string ContextGuid { get; set; }

        /// <summary>
        /// The context guid passed here is handed to every lookup and save this repository makes.
        /// </summary>
        public DeviceLogOnPersonRepository(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<LogOnPersonSaveReqult>> SaveAsync(
            DeviceLogOnPerson item
        )
        {
            ReturnedSaveFuncInfoWithValue<LogOnPersonSaveReqult> ret =
                new ReturnedSaveFuncInfoWithValue<LogOnPersonSaveReqult>();
            ret.value = new LogOnPersonSaveReqult();

            // A punch with no device serial is rejected before any lookup. The returned value is
            // then the empty LogOnPersonSaveReqult, with LogonPersonId never filled.
            if (string.IsNullOrEmpty(item.DeviceSerial))
            {
                ret.AddError(
                    "سریال دستگاه نامشخص است. لذا تردد دریافت شده، نادیده گرفته می شود"
                );
                return ret;
            }
            try
            {
                DeviceInfo di = null;
                // The device number is narrowed to short before lookup.
                ReturnedSaveFuncInfoWithValue<DeviceInfo> ret1 =
                    await DeviceInfo.CheckAndGetDeviceInfoAsync(
                        ContextGuid,
                        item.DeviceSerial,
                        (short)item.DeviceNo
                    );
                // A null result leaves di as null.
                if (ret1 != null)
                    di = ret1.value;

                // The whole hardware-code list is loaded on each call and filtered in memory.
                List<HardwareCodeCus> lstHardwareCodeCus = await HardwareCodeCus.GetAllAsync(
                    ContextGuid
                );
                short deviceId = di?.Id ?? 0;

                HardwareCodeCus? HC = null;
                // SingleOrDefault yields null when nothing matches. It throws when two rows share
                // the same device and code, and the catch below turns that into an error. PersonNo
                // is compared as text, so person number 42 matches HardwareCode "42".
                if (lstHardwareCodeCus != null && lstHardwareCodeCus.Count > 0)
                    HC = lstHardwareCodeCus.SingleOrDefault(p =>
                        p.DeviceId == deviceId && p.HardwareCode == item.PersonNo.ToString()
                    );

                LogOnPersonel ss = new LogOnPersonel(ContextGuid);
                ss.DateTimeLogM = item.FixedDateM;
                // An unmapped person number is saved with PersonId 0.
                ss.PersonId = HC?.PersonId ?? 0;
                ss.DeviceSerial_ = item.DeviceSerial;
                ss.TrafficId = item.IdTraffic;
                ss.PersonNo = item.PersonNo;
                ss.TypeTaradod = TypeTaradodEnumType.Traffic;
                // Device punches are stored as Traffic entries marked Virtual, with Device as
                // their vacation-or-mission kind.
                ss.IsVirtual = SavedTaradodEnumType.Virtual;
                ss.TypeTaradodVacationOrMission = TypeTaradodEnumType.Device;
                ss.DeviceId_ = di.Id;
                // new CancellationToken() can never be cancelled, so the save runs to completion
                // or fails.
                int result = await ss.SaveAsync(
                    "SaveAsync in deviceLogonPersonRepository",
                    new CancellationToken()
                );

                // The integer returned by the save is exposed to the caller as LogonPersonId.
                ret.value.LogonPersonId = result;
            }
            catch (Exception ex)
            {
                // Failures are logged with an empty message and recorded on ret, so the method
                // returns normally instead of throwing.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
    }
}
