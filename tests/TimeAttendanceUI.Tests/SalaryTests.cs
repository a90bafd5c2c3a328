/*
 * Tests the shift window's form reading and the Sybenix real-time reader, with the reader's device
 * traffic going through a temp file named by the ATTENDANCE_DEVICE_FILE environment variable. Each
 * test sets that variable in the constructor, then runs, and Dispose clears the variable and
 * deletes the file. The pushed-punch test writes a log line, starts the reader and polls the
 * real-time log file. The JSON test calls the reader's event handlers directly and reads the reply
 * lines back from the device file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AxRealSvrOcxTcpLib;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceUI.ObsalorRealTime;
using TimeAttendanceUI.Salary.Shift;
using Xunit;

// The windows of these tests are made on the test threads; Mono's drawing crashes when two threads make them at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The shift window's reading of its inputs, and the Sybenix real-time reader: punches pushed by the terminals (the
    /// device file, ATTENDANCE_DEVICE_FILE) reach the save queue, and JSON punches are acknowledged to the terminal
    /// before they are queued. No SQL Server: the save itself takes its error path.
    /// </summary>
    [Collection("device file")]
    public class SalaryTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own temp file.
        /// </summary>
        private readonly string _file = Path.GetTempFileName();
        private readonly string _context = Guid.NewGuid().ToString();

        public SalaryTests() => Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", _file);

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", null);
            File.Delete(_file);
        }

        [Theory]
        [InlineData("RbOptionalKarkerd", ShiftDet.FriDayType.EkhtiyariAndKarkard, true)]
        [InlineData("RbOptionalNotKarkerd", ShiftDet.FriDayType.EkhtiyariAndAdamKarkard, false)]
        [InlineData("RbMustWork", ShiftDet.FriDayType.Elzami, true)]
        public void ShiftWindowReadsFridayKindAndWholeDays(string radio, ShiftDet.FriDayType kind, bool friday)
        {
            using var frm = new FrmCrtShiftNormal(_context, SystemFonts.DefaultFont);
            ((RadioButton)frm.Controls.Find(radio, true).Single()).Checked = true;
            // Besides the Friday choice, the detail's dates come out as whole days, starting at
            // midnight and finishing at 23:59:59.
            var det = frm.ReadFormData();
            Assert.Equal(kind, det.FriType);
            Assert.Equal(friday, det.Fri);
            Assert.Equal(det.DateStartM.Date, det.DateStartM);
            Assert.Equal(new TimeSpan(23, 59, 59), det.DateFinishM.TimeOfDay);
        }

        [Fact]
        public void PushedPunchReachesTheSaveQueue()
        {
            // One pushed punch line for person 7001 on 12 January 2024 is written before the
            // reader starts.
            File.WriteAllLines(_file, new[] { "log;7001;2024-01-12 09:42:14;1;1" });
            var log = Path.Combine(".", "logRealTimeDevice1.txt");
            // The log is removed first, so only this run's save can write 7001 into it.
            File.Delete(log);
            using var ocx = new AxRealSvrOcxTcp();
            SybenixRealTimeProcess.Start(_context, ocx);
            // The reader's network opens on port 5005 and answers 1.
            Assert.Equal(1, ocx.OpenNetwork(5005));
            // Waits up to 100 × 100 ms, about 10 s, for the save path to log the punch.
            for (var i = 0; i < 100 && !(File.Exists(log) && File.ReadAllText(log).Contains("7001")); i++)
                Thread.Sleep(100);
            var saved = File.ReadAllText(log);
            Assert.Contains("\"personNo\":7001", saved);
            Assert.Contains("NP587_O", saved);
        }

        [Fact]
        public void JsonPunchIsAcknowledgedAndOneWithoutTimeIsNot()
        {
            using var ocx = new AxRealSvrOcxTcp();
            // The door-open event carries a JSON punch with an io_time, so a reply line is written
            // to the device file.
            SybenixRealTimeProcess.AxRealSvrOcxTcp1_OnReceiveGLogTextOnDoorOpen(ocx, new _DRealSvrOcxTcpEvents_OnReceiveGLogTextOnDoorOpenEvent
            {
                astrLogText = "{\"log_id\":1405991117792771,\"user_id\":2,\"verify_mode\":\"fp\",\"io_mode\":\"in\",\"fk_device_id\":27178,\"io_time\":\"20240112094214\"}",
                astrClientIP = "127.0.0.1",
                anClientPort = 5005
            });
            // This image event has no io_time, so no reply is written for it.
            SybenixRealTimeProcess.AxRealSvrOcxTcp1_OnReceiveGLogTextAndImage(ocx, new _DRealSvrOcxTcpEvents_OnReceiveGLogTextAndImageEvent
            {
                astrLogText = "{\"log_id\":9,\"user_id\":3,\"fk_device_id\":1}",
                astrClientIP = "127.0.0.1",
                anClientPort = 5006
            });
            // Replies are the device file's lines that start with reply;, followed by the client's
            // address and port.
            var replies = File.ReadAllLines(_file).Where(l => l.StartsWith("reply;")).ToList();
            var reply = Assert.Single(replies);
            Assert.StartsWith("reply;127.0.0.1:5005;", reply);
            // The reply echoes the punch's log_id as a quoted string.
            Assert.Contains("\"log_id\": \"1405991117792771\"", reply);
            Assert.Contains("\"mode\"", reply);
        }
    }
}
