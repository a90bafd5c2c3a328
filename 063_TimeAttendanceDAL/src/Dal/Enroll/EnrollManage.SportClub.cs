using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDevices;

namespace TimeAttendanceDAL.Dal.Enroll
{
    public partial class EnrollManage
    {
        private List<EnrollData> _savedEnrollData = new List<EnrollData>();

        /// <summary>Raised when the sport club's pass (save, clear, put) has put the members back on the devices.</summary>
        public event EventNotification OnCompleteOperation;

        /// <summary>
        /// The sport club's gate, after the devices' punches are read (FrmMain's StartSportClub): keeps the enrolment
        /// entries of every person who has a code on a device, so that the devices can be cleared and given back only
        /// the members whose contract is valid today.
        /// </summary>
        public async Task SaveEnrollDataAsync(CancellationToken token = default)
        {
            var personIds = (await HardwareCodeCus.GetAllAsync(ContextGuid, token)).Select(c => c.PersonId).Distinct().ToList();
            var read = await GetEnrollDataAsync(personIds, token);
            if (read.Count > 0)
                _savedEnrollData = read;
        }

        /// <summary>Clears the enrolment entries of every active device; a device that does not connect is passed over.</summary>
        public async Task ClearEnrollOnDeviceAsync(CancellationToken token = default)
        {
            if (_savedEnrollData.Count == 0) return;
            foreach (var device in (await DeviceInfo.GetAllAsync(ContextGuid, token)).Where(d => d.Status))
            {
                token.ThrowIfCancellationRequested();
                var sybenix = Connect(device);
                try
                {
                    if (sybenix.Conected)
                        sybenix.FuncClearEnrollData();
                }
                finally
                {
                    sybenix.Disconnect();
                }
            }
        }

        /// <summary>Puts back on each device the kept entries of the people whose contract on it is valid today.</summary>
        public async Task PutEnrollActivePersonIntoDeviceAsync(CancellationToken token = default)
        {
            var active = new List<EnrollData>();
            foreach (var deviceId in _savedEnrollData.Select(e => e.DeviceId).Distinct())
            {
                var members = (await ValidGharardad.GetValidGharardadsAsync(ContextGuid, DateTime.Now, deviceId, token))
                    .Select(g => g.PersonId).ToList();
                active.AddRange(_savedEnrollData.Where(e => e.DeviceId == deviceId && members.Contains(e.PersonId)));
            }
            await PutEnrollDataAsync(active, token);
            OnCompleteOperation?.Invoke(this, new EventArgsNotify(ContextGuid) { Message = $"{active.Count}" });
        }
    }
}
