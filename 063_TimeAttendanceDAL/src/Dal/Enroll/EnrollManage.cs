using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDevices;
using TimeAttendanceDevices.IxvaTec;

namespace TimeAttendanceDAL.Dal.Enroll
{
    /// <summary>
    /// The people's enrolment (finger) data on the context's attendance devices, one manager a context: it
    /// reads a person's entries from each active device that holds the person's code, and writes entries back
    /// to the device they name, through the terminal's SDK class (064's clsSybenix).
    /// </summary>
    public partial class EnrollManage
    {
        private static readonly ConcurrentDictionary<string, EnrollManage> Managers = new ConcurrentDictionary<string, EnrollManage>();

        public string ContextGuid { get; }

        private EnrollManage(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static EnrollManage GetEnrollManage(string contextGuid) => Managers.GetOrAdd(contextGuid, c => new EnrollManage(c));

        /// <summary>
        /// The entries of the people on every active device, each marked with the device and the person whose
        /// code (HardwareCode) it is enrolled under there; a device that does not connect gives none.
        /// </summary>
        public async Task<List<EnrollData>> GetEnrollDataAsync(List<int> personIds, CancellationToken token)
        {
            var ret = new List<EnrollData>();
            var codes = (await HardwareCodeCus.GetAllAsync(ContextGuid, token))
                .Where(c => personIds.Contains(c.PersonId) && int.TryParse(c.HardwareCode, out _)).ToList();
            foreach (var device in (await DeviceInfo.GetAllAsync(ContextGuid, token)).Where(d => d.Status))
            {
                token.ThrowIfCancellationRequested();
                var onDevice = codes.Where(c => c.DeviceId == device.Id).ToDictionary(c => int.Parse(c.HardwareCode), c => c.PersonId);
                if (onDevice.Count == 0) continue;
                var sybenix = Connect(device);
                try
                {
                    if (!sybenix.Conected) continue;
                    foreach (var enroll in sybenix.FuncGetEnrollData(onDevice.Keys.ToList()))
                    {
                        enroll.DeviceId = device.Id;
                        enroll.PersonId = onDevice[enroll.EnrollNo];
                        ret.Add(enroll);
                    }
                }
                finally
                {
                    sybenix.Disconnect();
                }
            }
            return ret;
        }

        /// <summary>Writes each entry to the device it names; one that does not connect is passed over.</summary>
        public async Task PutEnrollDataAsync(List<EnrollData> enrollData, CancellationToken token)
        {
            if (enrollData == null || enrollData.Count == 0) return;
            var devices = await DeviceInfo.GetAllAsync(ContextGuid, token);
            foreach (var group in enrollData.GroupBy(e => e.DeviceId))
            {
                token.ThrowIfCancellationRequested();
                var device = devices.FirstOrDefault(d => d.Id == group.Key && d.Status);
                if (device == null) continue;
                var sybenix = Connect(device);
                try
                {
                    if (sybenix.Conected)
                        sybenix.FuncPutEnrollData(group.ToList());
                }
                finally
                {
                    sybenix.Disconnect();
                }
            }
        }

        private clsSybenix Connect(DeviceInfo device) =>
            new clsSybenix(ContextGuid, device.Id, int.TryParse(device.CommunicationPass, out var password) ? password : 0,
                device.Ip, device.TcpPort, false);
    }
}
