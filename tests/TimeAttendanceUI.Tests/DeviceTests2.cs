/*
 * Tests device connection and punch download through each maker's terminal class, using a device
 * file named by the ATTENDANCE_DEVICE_FILE environment variable. It also tests the device list and
 * device windows and the password-guarded management tools. Each test instance gets its own
 * temporary file and context string. Because the variable is process-wide, the class belongs to
 * the "device file" xUnit collection so it does not run in parallel with other classes in that
 * collection. Modal windows are driven by WinForms timers that tick inside the dialog's own
 * message loop. Dispose clears the variable and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceUI.Forms.Device;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The device window's jobs: the connection test and the punch download through each maker's terminal class (the
    /// terminal is the device file ATTENDANCE_DEVICE_FILE; no SQL Server, so storing the punches takes its error path),
    /// and the device list and device windows as the main window's menu opens them.
    /// </summary>
    [Collection("device file")]
    public class DeviceTests2 : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates the file empty, so it exists even before any test writes lines
        /// into it.
        /// </summary>
        private readonly string _file = Path.GetTempFileName();
        /// <summary>
        /// A fresh GUID string per instance keeps each test's context keys apart.
        /// </summary>
        private readonly string _context = Guid.NewGuid().ToString();

        public void Dispose()
        {
            // Clearing the variable matters because it is process-wide and would otherwise leak
            // into later tests.
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", null);
            File.Delete(_file);
        }

        /// <summary>
        /// Builds a USB device number 2 for the given maker. Only the maker differs between the
        /// devices the tests build with this helper.
        /// </summary>
        private DeviceInfo Device(DeviceManufacture maker) =>
            new DeviceInfo(_context) { DeviceNo = 2, DeviceName = "d2", TypeDeviceManufacture = maker, TransferMode = TypeConnection.Usb };

        [Fact]
        public async Task TheConnectionTestAnswersOnlyWhenTheDeviceIsThere()
        {
            var device = Device(DeviceManufacture.Sybenix);
            // With the variable unset the connection test fails. The same device succeeds once the
            // variable names an existing file.
            Assert.False((await device.TestConnectionAsync()).value);

            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", _file);
            Assert.True((await device.TestConnectionAsync()).value);
        }

        [Fact]
        public async Task ThePunchesAreReadThroughTheMakersClassAndAnAbsentDeviceIsReported()
        {
            // Each line holds a "log" tag, a user number, a timestamp and two trailing fields
            // separated by semicolons; two such lines must be reported as "2 punches read".
            File.WriteAllLines(_file, new[] { "log;1001;2026-12-15 08:02:10;0;1", "log;1001;2026-12-15 16:31:00;1;1" });
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", _file);
            var sb = new StringBuilder();
            var read = await Device(DeviceManufacture.Sybenix).ReceiveDataAsync(sb, null, CancellationToken.None);
            Assert.Contains("2 punches read", sb.ToString());
            // Reading succeeds but storing the punches fails without the database, so the result
            // still carries an error.
            Assert.True(read.HasError); // the store (SQL Server) is not here

            // An Ebio read with no download window (a null second argument) is treated as absent.
            // It returns an error and raises OnDisconnected exactly once, with
            // NotConnectedToDevice.
            var ebio = Device(DeviceManufacture.Ebio);
            var notices = new List<EventArgsNotify>();
            ebio.OnDisconnected += (s, e) => notices.Add(e);
            var away = await ebio.ReceiveDataAsync(new StringBuilder(), null, CancellationToken.None);
            Assert.True(away.HasError);
            Assert.Equal(NotificationEnum.NotConnectedToDevice, Assert.Single(notices).NotificationEnum);

            // For the NP761Plus maker the read returns information and no error.
            var posting = await Device(DeviceManufacture.Lan_VisibleLight_NP761Plus).ReceiveDataAsync(new StringBuilder(), null, CancellationToken.None);
            Assert.False(posting.HasError);
            Assert.True(posting.HasInformation);
        }

        [Fact]
        public async Task ANewDevicesModelPicksItsMakersClass()
        {
            // Only the model is set here. The maker is taken from it, so DINP395 reads through the
            // Sybenix class, DINP2815 maps to Ebio and NP761P maps to the NP761Plus maker.
            File.WriteAllLines(_file, new[] { "log;1001;2026-12-15 08:02:10;0;1", "log;1001;2026-12-15 16:31:00;1;1" });
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", _file);
            // The device window's NP395 tile: read through the Sybenix class, not as an Ebio with no window.
            var np395 = new DeviceInfo(_context) { DeviceNo = 2, DeviceName = "d2", Model = DeviceModelEnumType.DINP395, TransferMode = TypeConnection.Usb };
            var sb = new StringBuilder();
            await np395.ReceiveDataAsync(sb, null, CancellationToken.None);
            Assert.Contains("2 punches read", sb.ToString());
            Assert.Equal(DeviceManufacture.Ebio, new DeviceInfo(_context) { Model = DeviceModelEnumType.DINP2815 }.TypeDeviceManufacture);
            Assert.Equal(DeviceManufacture.Lan_VisibleLight_NP761Plus, new DeviceInfo(_context) { Model = DeviceModelEnumType.NP761P }.TypeDeviceManufacture);
        }

        [Fact]
        public async Task AnEbioOnTheNetworkIsTestedAndReadFromTheDevice()
        {
            // This is a network Ebio on the loopback address. Its connection test still follows
            // the device file variable: it fails before the variable is set and succeeds after.
            var ebio = new DeviceInfo(_context)
            {
                DeviceNo = 2, DeviceName = "d2", Model = DeviceModelEnumType.DINP2815, TransferMode = TypeConnection.Lan,
                Ip = "127.0.0.1", TcpPort = 5005
            };
            Assert.False((await ebio.TestConnectionAsync()).value);

            File.WriteAllLines(_file, new[] { "log;1001;2026-12-15 08:02:10;0;1", "log;1001;2026-12-15 16:31:00;1;1" });
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", _file);
            Assert.True((await ebio.TestConnectionAsync()).value);

            // The download window, as the device window makes it for a network Ebio: it connects at once.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            // The download window takes the context, device number 2, a 0, the address and the
            // port. It must report Conected right after construction, in under ten seconds.
            using var window = new TimeAttendanceDAL.Dal.Device.DALNENOREbio.FrmEbio(_context, 2, 0, "127.0.0.1", 5005);
            Assert.True(window.Conected);
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10));
            var sb = new StringBuilder();
            // Passing the window makes the read go through it, and both punches must be counted.
            await ebio.ReceiveDataAsync(sb, window, CancellationToken.None);
            // Both punches are read, the first one too.
            Assert.Contains("2 punches read", sb.ToString());
        }

        [Fact]
        public void TheDeviceListOpensAndItsAddButtonOpensTheDeviceWindowLimitedToUsbAtTheEntryTier()
        {
            // SelectedUser is static, so the test saves it and restores it in finally. A fresh
            // UserAttendance is what the assertions treat as the entry tier.
            var user = UserAttendance.SelectedUser;
            UserAttendance.SelectedUser = new UserAttendance(_context);
            try
            {
                using var main = new FrmDeviceMain(_context);
                main.Show();
                // Pumping messages for about a second lets the list's load run. Without the
                // database the grid must stay empty.
                for (var i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(50); }
                Assert.True(main.Visible);
                Assert.Equal(0, main.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<DataGridView>()).Single().Rows.Count);

                FrmDevice opened = null;
                bool? lanEnabled = null, usbChecked = null;
                // The Add click opens the device window, and the asserts after the click need this
                // tick to have run by then. The tick waits for a visible FrmDevice, lets it
                // settle, reads its two connection radios and closes it.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    opened = Application.OpenForms.OfType<FrmDevice>().FirstOrDefault(f => f.Visible);
                    if (opened == null) return;
                    timer.Stop();
                    for (var i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(50); }
                    lanEnabled = opened.Controls.Find("RbtnLan", true).Single().Enabled;
                    usbChecked = ((RadioButton)opened.Controls.Find("RbtnUsb", true).Single()).Checked;
                    opened.Close();
                };
                timer.Start();
                ((Button)main.Controls.Find("BtnAdd", true).Single()).PerformClick();
                Assert.NotNull(opened);
                // At this tier the LAN choice is disabled and USB is preselected.
                Assert.False(lanEnabled);
                Assert.True(usbChecked);
                main.Close();
            }
            finally { UserAttendance.SelectedUser = user; }
        }

        [Fact]
        public void TheSpecialManagementToolsOpenOnlyAfterTheGlobalPassword()
        {
            // The login runs twice. Closing it opens no tools window, while confirming with the
            // global password opens exactly one.
            foreach (var confirm in new[] { false, true })
            {
                using var login = new FrmManagment_Login(_context);
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    if (!login.Visible) return;
                    timer.Stop();
                    // The typed password is the GlobalPass read from ClsSystem for this context.
                    login.Controls.Find("TXTPas", true).Single().Text = TimeAttendanceDAL.Utility.Settings.ClsSystem.GetClsSystem(_context).GlobalPass;
                    if (confirm) ((Button)login.Controls.Find("OK_Button", true).Single()).PerformClick();
                    else login.Close();
                };
                timer.Start();
                login.ShowDialog();
                // One message pass after the dialog returns comes before counting the open
                // FRMManagment windows.
                Application.DoEvents();
                var tools = Application.OpenForms.OfType<FRMManagment>().ToList();
                Assert.Equal(confirm ? 1 : 0, tools.Count);
                // Closing the tools keeps the next loop pass and later tests from counting a
                // leftover window.
                tools.ForEach(f => f.Close());
            }
        }
    }
}
