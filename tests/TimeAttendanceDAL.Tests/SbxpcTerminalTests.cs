using System;
using System.IO;
using System.Linq;
using TimeAttendanceDAL.Dal.Device.DALNENOREbio;
using TimeAttendanceDevices;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>
    /// The SBXPC (Ebio) terminal's download window and the hidden form that hosts its ActiveX control, over the SBXPCLib stand-in, the terminal
    /// being the device file (ATTENDANCE_DEVICE_FILE).
    /// </summary>
    [Collection("device file")]
    public class SbxpcTerminalTests : IDisposable
    {
        private readonly string _file = Path.GetTempFileName();

        public SbxpcTerminalTests()
        {
            File.WriteAllLines(_file, new[] { "log;1001;2026-12-15 08:02:10;0;1", "log;1002;2026-12-15 08:05:00;1;1" });
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", _file);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", null);
            File.Delete(_file);
        }

        [Fact]
        public void TheNewPunchesReadIncludeTheFirstOne()
        {
            using var window = new FrmEbio("ctx", 2);

            var punches = window.GetNewLogOnPublic(false);

            Assert.Equal(new[] { 1001, 1002 }, punches.Select(p => p.PersonNo));
        }

        [Fact]
        public void TheHiddenActivexHostConnectsToTheTerminal()
        {
            using var host = new ActivexFormHidden(2, 0, "127.0.0.1", 5005);

            Assert.True(host.Connect());
        }
    }
}
