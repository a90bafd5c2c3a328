using System;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Attendance;
using PacketParser.Attendance.Entities;
using TimeAttendance;
using TimeAttendanceDAL.Dal.Taradod;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>
    /// A device's punch handed to the store the time-attendance window gives the device servers
    /// (DeviceLogOnPersonRepository), and the tally of a month's day statuses.
    /// </summary>
    public class DevicePunchStoreTests
    {
        [Fact]
        public async Task APunchWithoutADeviceSerialIsRefusedAndOneWithASerialReachesTheDeviceLookup()
        {
            IDeviceLogOnPersonRepository store = new DeviceLogOnPersonRepository("ctx");
            var punch = new DeviceLogOnPerson("ctx") { PersonNo = 7, DeviceNo = 1, DateTimeLogM = new DateTime(2026, 12, 15, 8, 1, 0) };

            var refused = await store.SaveAsync(punch);
            punch.DeviceSerial = "D761";
            var looked = await store.SaveAsync(punch);

            Assert.True(refused.HasError);
            Assert.Contains("سریال دستگاه نامشخص است", refused.ErrorMessage);
            // No SQL Server here: the device lookup fails and comes back as an error, not thrown.
            Assert.True(looked.HasError);
            Assert.Equal(0, looked.value.LogonPersonId);
        }

        [Fact]
        public void TheDayStatusesAreCountedPerStatusInFirstSeenOrder()
        {
            TaradodStatus.AddRange(new[] { StatuseTaradodEnumType.VOKHKamel, StatuseTaradodEnumType.None, StatuseTaradodEnumType.VOKHKamel });

            Assert.Equal(new short[] { 2, 1 }, TaradodStatus.Lst.Select(s => s.Count).ToArray());
            Assert.Equal("ورود و خروج کامل(2)  ,  هیچ کدام(1)", TaradodStatus.ListToString());

            TaradodStatus.AddRange(null);
            Assert.Null(TaradodStatus.Lst);
        }
    }
}
