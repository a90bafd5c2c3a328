using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceUI.EbioRealTime;
using TimeAttendanceUI.Forms.Device;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The device windows and the Ebio real-time reader: the terminal is the device file (ATTENDANCE_DEVICE_FILE);
    /// no SQL Server, so a save takes its error path.
    /// </summary>
    [Collection("device file")]
    public class DeviceWindowTests : IDisposable
    {
        private readonly string _file = Path.GetTempFileName();

        public DeviceWindowTests() => Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", _file);

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", null);
            File.Delete(_file);
        }

        /// <summary>A known terminal's punch is acknowledged even when its save fails (so the terminal drops it from
        /// its queue); an unknown serial, once refused, gets no reply.</summary>
        [Fact]
        public void EbioPunchesOfAKnownTerminalAreAcknowledgedAndASpamSerialsAreNot()
        {
            File.WriteAllLines(_file, new[] { "terminal;Sybenix;3;S-KNOWN", "log;5;2026-01-02 08:15:42;Duty On" });
            EbioRealTimeProcess.deviceDictionary2["S-KNOWN"] = new DeviceInfo { Id = 3, DeviceNo = 3, SerialNumberStr = "S-KNOWN" };
            var ports = new List<int> { 47001 };
            EbioRealTimeProcess.Start(Guid.NewGuid().ToString(), ports);
            try
            {
                for (var i = 0; i < 300 && !File.ReadAllLines(_file).Any(l => l.StartsWith("reply;")); i++) Thread.Sleep(100);
                Assert.Contains("reply;1;accepted", File.ReadAllLines(_file));
            }
            finally { EbioRealTimeProcess.Stop(ports); }

            File.WriteAllLines(_file, new[] { "terminal;Sybenix;4;S-SPAM", "log;6;2026-01-02 08:20:00;Duty Off" });
            DeviceInfo.spamSerialList.Add("S-SPAM");
            EbioRealTimeProcess.Start(Guid.NewGuid().ToString(), ports);
            try
            {
                Thread.Sleep(2500);
                Assert.DoesNotContain(File.ReadAllLines(_file), l => l.StartsWith("reply;"));
            }
            finally { EbioRealTimeProcess.Stop(ports); }
        }

        /// <summary>The system-notice list opens from FrmMain's menu with its grid and its select button; with no SQL
        /// Server its load takes the error path and the list stays empty, the window open.</summary>
        [Fact]
        public void NoticeListOpensWithItsGridAndStaysEmptyWithoutItsDatabase()
        {
            using var frm = new FrmEventNotifyList(Guid.NewGuid().ToString(), true, new Font("Tahoma", 8F));
            frm.Show();
            for (var i = 0; i < 30; i++) { Application.DoEvents(); Thread.Sleep(100); }
            var grid = frm.Controls.Find("DGrid", true).OfType<DataGridView>().Single();
            Assert.True(frm.Visible);
            Assert.Equal(0, grid.Rows.Count);
            Assert.True(frm.Controls.Find("BtnSelect", true).Single().Visible);
            frm.Close();
        }
    }
}
