using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDevices;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public partial class LogOnPersonel
    {
        /// <summary>
        /// The real-time readers' save (049's Ebio and Sybenix readers): the punches a terminal pushed are stored as the
        /// device readers store them (SaveTaradodAsync); the caller and its system are noted in the report sb.
        /// </summary>
        public static async Task<SaveLogonPersonelResult> SaveTaradodsNewAsync(string contextGuid, string caller, EnSystem system,
            StringBuilder sb, List<DeviceLogOnPerson> logs, CancellationToken token, DeviceInfo device)
        {
            sb?.AppendLine($"{DateTime.Now} {caller} ({system}): {logs.Count} punch(es), device {device?.Id}");
            var records = logs.Select(l => new RecordAllDevice(contextGuid, l.PersonNo, l.DeviceNo,
                int.TryParse(l.VerifyMode, out var verify) ? verify : 0, (short)l.IoMode, 0, l.DateTimeLogM, l.Guid)
            { DeviceSerial = l.DeviceSerial }).ToList();
            var (count, _) = await new LogOnPersonel(contextGuid, DateTime.Now).SaveTaradodAsync(records, token);
            var ret = new SaveLogonPersonelResult { CountSavedLogs = count };
            if (device != null) ret.deviceIds.Add(device.Id);
            return ret;
        }
    }
}
