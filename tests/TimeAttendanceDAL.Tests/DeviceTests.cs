/*
 * Reads punches from terminal classes whose data comes from the file named by the
 * ATTENDANCE_DEVICE_FILE environment variable. Each test writes semicolon-separated lines into a
 * fresh temp file, points the variable at it, builds a terminal and checks the person, device
 * number, time and IO mode of each punch. Some tests also check the lines the terminal writes
 * back. The variable is process-wide, so the "device file" collection keeps classes that set it
 * from running in parallel. Dispose clears the variable and deletes the file after every test.
 */
using System;
using System.IO;
using System.Linq;
using TimeAttendanceDevices.IxvaTec;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>
    /// 064's FK terminal class over the FKAttendDLL stand-in: the punches it reads come from the device file
    /// (ATTENDANCE_DEVICE_FILE), one class so the process-wide setting is not shared between parallel tests.
    /// </summary>
    [Collection("device file")]
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// Path.GetTempFileName creates an empty file with a unique name, so each test instance has
        /// its own file.
        /// </summary>
        private readonly string _file = Path.GetTempFileName();

        public void Dispose()
        {
            // Clearing the variable matters because the last test relies on no device file being
            // set.
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", null);
            File.Delete(_file);
        }

        [Fact]
        public void PunchesAreReadFromTheDeviceAsTheProgramStoresThem()
        {
            // The "#" line is ignored: three lines give two punches.
            File.WriteAllLines(_file, new[]
            {
                "# two punches of person 1001",
                "log;1001;2026-12-15 08:02:10;0;1",
                "log;1001;2026-12-15 16:31:00;1;1",
            });
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", _file);

            // The second constructor argument, 3, is the device number that every punch carries.
            var device = new clsSybenix("ctx", 3, 0, "127.0.0.1", 5005, false);
            var punches = device.GetAllLogOnPublic();

            Assert.Equal(2, punches.Count);
            Assert.All(punches, p => Assert.Equal(1001, p.PersonNo));
            Assert.All(punches, p => Assert.Equal(3, p.DeviceNo));
            Assert.Equal(new[] { new DateTime(2026, 12, 15, 8, 2, 10), new DateTime(2026, 12, 15, 16, 31, 0) },
                punches.Select(p => p.DateTimeLogM));
            Assert.Equal(new[] { 0, 1 }, punches.Select(p => p.IoMode));
            // FixedDateM drops the seconds: 08:02:10 becomes 08:02:00.
            Assert.Equal(new DateTime(2026, 12, 15, 8, 2, 0), punches[0].FixedDateM);
        }

        [Fact]
        public async System.Threading.Tasks.Task TheRaltenixTerminalReadsThePunchesAndKeepsTheSettingItWrites()
        {
            // The file holds a product-code setting and one punch.
            File.WriteAllLines(_file, new[] { "setting;ProductCode;ZD2910", "log;7;2026-12-15 07:58:00;0;1" });
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", _file);

            var device = new TimeAttendanceDevices.Raltenix.ClsRaltenix("ctx", 2, "0", "127.0.0.1", "5005");
            var read = await device.GetAllAttendanceRecordAsync();

            var punch = Assert.Single(read.value);
            Assert.Equal(7, punch.PersonNo);
            Assert.Equal(new DateTime(2026, 12, 15, 7, 58, 0), punch.DateTimeLogM);
            // The terminal writes its own LogFilteringSameAttemptTerm setting of 0 into the file,
            // next to the lines it was given.
            Assert.Contains("setting;LogFilteringSameAttemptTerm;0", File.ReadAllLines(_file));
        }

        [Fact]
        public void TheEbioTerminalsPunchesBecomeRecordsOfTheirPersonAndDeviceAndItsClockIsSet()
        {
            File.WriteAllLines(_file, new[]
            {
                "log;1;2026-12-14 00:00:00;0;0",
                "log;1001;2026-12-15 08:02:10;1;1",
                "log;1002;2026-12-15 08:05:00;2;1",
            });
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", _file);

            // Here the device number 4 is the second constructor argument.
            var punches = new TimeAttendanceDAL.Dal.Device.DALNENOREbio.EbioClass("ctx", 4, 0, "127.0.0.1", 5005).GetGLogData();

            // Every punch is read, the terminal's first one too.
            Assert.Equal(new[] { 1, 1001, 1002 }, punches.Select(p => p.PersonNo));
            Assert.All(punches, p => Assert.Equal(4, p.DeviceNo));
            // IdTraffic is each punch's zero-based position in the read: 0, 1, 2.
            Assert.Equal(new long[] { 0, 1, 2 }, punches.Select(p => p.IdTraffic));
            Assert.Equal(new DateTime(2026, 12, 15, 8, 5, 0), punches[2].FixedDateM);
            // A line starting with "time;" is what the terminal writes when its clock is set.
            Assert.Contains(File.ReadAllLines(_file), l => l.StartsWith("time;"));
        }

        [Fact]
        public void WithNoDeviceTheTerminalIsNotConnectedAndGivesNoPunches()
        {
            // No device file is set here, because every Dispose clears the variable, so the
            // terminal does not connect.
            var device = new clsSybenix("ctx", 3, 0, "127.0.0.1", 5005, false);

            Assert.False(device.Conected);
            // With no connection the list is empty, not null.
            Assert.Empty(device.GetAllLogOnPublic());
        }
    }
}
