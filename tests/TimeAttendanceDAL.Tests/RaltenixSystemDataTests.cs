using System;
using System.IO;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>
    /// The Riss terminal's system information (ClsRaltenix.GetSystemData) over the Riss.Devices stand-in, played
    /// through the device file (ATTENDANCE_DEVICE_FILE).
    /// </summary>
    [Collection("device file")]
    public class RaltenixSystemDataTests : IDisposable
    {
        private readonly string _file = Path.GetTempFileName();

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", null);
            File.Delete(_file);
        }

        [Fact]
        public async System.Threading.Tasks.Task WhatTheTerminalDoesNotAnswerIsReportedAsNotReadNotAsTheDataLeftByTheReadBefore()
        {
            // A terminal that holds a punch but answers neither its product code nor its counters.
            File.WriteAllLines(_file, new[] { "log;7;2026-12-15 07:58:00;0;1" });
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", _file);

            var device = new TimeAttendanceDevices.Raltenix.ClsRaltenix("ctx", 2, "0", "127.0.0.1", "5005");
            await device.GetAllAttendanceRecordAsync();
            var info = (await device.GetSystemData()).value;

            Assert.Null(device.Model);
            Assert.Null(info.FirmwareVersion);
            Assert.Equal(-1, info.MangerCount);
            Assert.Equal(-1, info.UserCount);
            Assert.Equal(-1, info.AllManagmentCount);
        }
    }
}
