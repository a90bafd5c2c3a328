/*
 * Tests that share the device file in one collection: the 587 manager's users kept through
 * ConnectionManager, an Ebio punch that cannot be checked being dropped, reading a valid contract
 * from a data reader row, and ending running contracts before copying them into a new year.
 * Dispose clears the environment variable and deletes the temp file after each test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PacketParser.Attendance.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Connection.Class;
using TimeAttendanceDAL.Connection.Interface;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Enroll;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.View.Gharardad;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>
    /// The Ebio terminals' client and the 587 terminal's connection manager over their stand-ins (the device file
    /// ATTENDANCE_DEVICE_FILE, so in DeviceTests' collection), a valid contract's row and the copy of the contracts
    /// into a new year.
    /// </summary>
    [Collection("device file")]
    public class RestTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own empty temp file.
        /// </summary>
        private readonly string _file = Path.GetTempFileName();

        public void Dispose()
        {
            // Clearing the variable keeps later tests in the collection from reading this test's
            // file.
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", null);
            File.Delete(_file);
        }

        [Fact]
        public async Task The587TerminalRegisteredInTheConnectionManagerKeepsTheUsersItIsGiven()
        {
            // GetConnection is static, so a registration outlives this manager instance.
            var manager = new ConnectionManager("ctx");
            var key = new MicroDeviceInfo { Id = 41 };
            manager.Add(new KeyValuePair<MicroDeviceInfo, IDeviceManager>(key, new Device587Manager()));
            var terminal = ConnectionManager.GetConnection(key);

            // Before the device file is set, setting a user fails.
            Assert.True((await terminal.SetUserAsync(3, "Reza")).HasError);

            File.WriteAllLines(_file, new[] { "user;3;Old" });
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", _file);
            var set = await terminal.SetUserAsync(3, "Reza");

            Assert.False(set.HasError);
            Assert.Equal("Reza", await terminal.GetUserAsync(3));
            // The existing line for user 3 is replaced, not appended to.
            Assert.Equal(new[] { "user;3;Reza" }, File.ReadAllLines(_file));
            var replacement = new Device587Manager();
            // Adding a manager under the same key replaces the one already registered.
            manager.Add(new KeyValuePair<MicroDeviceInfo, IDeviceManager>(key, replacement));
            Assert.Same(replacement, ConnectionManager.GetConnection(key));
            // An unknown device id gives null.
            Assert.Null(ConnectionManager.GetConnection(new MicroDeviceInfo { Id = 42 }));
        }

        [Fact]
        public async Task AnEbioPunchFromATerminalThatCannotBeCheckedIsNeitherShownNorAcknowledged()
        {
            // A line whose time does not read is skipped; the punch after it reaches the terminal's check.
            File.WriteAllLines(_file, new[] { "terminal;EC160;1;S100", "log;6;not-a-time;Duty On;FP", "log;5;2026-12-15 08:15:42;Duty On;FP" });
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", _file);
            // SelectedUser is static, so it is saved and restored in finally.
            var user = UserAttendance.SelectedUser;
            UserAttendance.SelectedUser = new UserAttendance("ctx");
            try
            {
                // Clears the shared event messages so that messages left from elsewhere do not end
                // the wait early.
                DeviceEventsEntity.reset();
                var client = EbioClient.GetEbioClient("ebio");
                // The same name returns the same client.
                Assert.Same(client, EbioClient.GetEbioClient("ebio"));

                await client.InitializeAsync(5005);
                // Polls for at most 100 × 100 ms; because no message is expected, the loop runs
                // the full ten seconds.
                for (var i = 0; i < 100 && DeviceEventsEntity.GetEventMessages() == null; i++) await Task.Delay(100);
                await client.DeInitializeAsync();

                // No SQL Server here: the terminal's registration cannot be read, so its punch is
                // refused before it is saved, shown or answered with "UploadedLog".
                Assert.Null(DeviceEventsEntity.GetEventMessages());
                // A "reply;" line would be the terminal's acknowledgement.
                Assert.DoesNotContain(File.ReadAllLines(_file), l => l.StartsWith("reply;"));
            }
            finally
            {
                UserAttendance.SelectedUser = user;
            }
        }

        [Fact]
        public void AValidContractRowIsReadWithItsKindsAndEnrolmentAndANullColumnKeepsItsDefault()
        {
            var row = new Dictionary<string, object>
            {
                ["GharardadId"] = 12, ["GharardadNo"] = "1405", ["PersonId"] = 7, ["ShiftId"] = (short)3,
                ["DateFinishM"] = new DateTime(2027, 3, 20), ["DateStartM"] = new DateTime(2026, 3, 21), ["FullName"] = "Ali Rezaei",
                ["CodeMeli"] = DBNull.Value, ["ShiftName"] = "Morning", ["PackageType"] = (short)2, ["Periodic"] = (short)12,
                ["PackageGuid"] = Guid.Empty, ["ShiftCodingId"] = (short)4, ["Sat"] = true, ["Sun"] = false, ["Mon"] = true,
                ["Tue"] = false, ["Wed"] = true, ["Tur"] = false, ["Fri"] = false, ["H1"] = (short)8, ["M1"] = (short)0,
                ["H2"] = (short)16, ["M2"] = (short)30, ["TajilKh"] = (short)5, ["TajilV"] = (short)0, ["TakhirV"] = (short)10,
                ["JarimeV"] = (short)0, ["TakhirKh"] = (short)0, ["TypeShift"] = (short)TypeShiftEnumType.Normal,
                ["EnrollData"] = Encoding.UTF8.GetBytes("{\"PersonId\":7,\"EnrollNo\":1005,\"DeviceNo\":2}"),
            };
            var table = new DataTable();
            // DBNull has no useful type, so that column is typed as string; every other column
            // takes its value's type.
            foreach (var c in row) table.Columns.Add(c.Key, c.Value is DBNull ? typeof(string) : c.Value.GetType());
            table.Rows.Add(row.Values.ToArray());
            using var dr = table.CreateDataReader();
            // The constructor reads the reader's current row, so the reader is moved onto the only
            // row first.
            dr.Read();

            var contract = new ValidGharardad("ctx", dr);

            Assert.Equal((12, "1405", 7, (short)3, "Ali Rezaei"), (contract.GharardadId, contract.GharardadNo, contract.PersonId, contract.ShiftId, contract.FullName));
            Assert.Null(contract.CodeMeli);
            // PackageType 2 reads as Periodic.
            Assert.Equal((PackageEnumType.Periodic, (short)12, TypeShiftEnumType.Normal), (contract.PackageType, contract.Periodic, contract.TypeShift));
            Assert.Equal((true, false, (short)16, (short)30, (short)10), (contract.Sat, contract.Sun, contract.H2, contract.M2, contract.TakhirV));
            // The EnrollData bytes hold one UTF-8 JSON object, which becomes a one-entry list.
            var enroll = Assert.Single(contract.EnrollDataObj);
            Assert.Equal((7, 1005, (short)2), (enroll.PersonId, enroll.EnrollNo, enroll.DeviceNo));
        }

        [Fact]
        public async Task CopyingTheContractsFirstEndsTheRunningOnesTheDayBeforeTheNewYear()
        {
            // This contract runs past the copy's DateStartM, so it must be ended.
            var running = new GharardadNew { ContextGuid = "ctx", ID = 5, No = "40", DateStartM = new DateTime(2026, 3, 21), DateFinishM = new DateTime(2027, 6, 1) };
            var copy = new ClsCopyGharardad { ContextGuid = "ctx", No = 50, DateStartM = new DateTime(2027, 3, 21), DateFinishM = new DateTime(2028, 3, 19), LstGharardads = new List<GharardadNew> { running } };

            // No database here: the save of the ended contract finds no connection for the context and the copy stops
            // before any new contract.
            await Assert.ThrowsAsync<ArgumentException>(() => copy.CreateNewGharardadAsync(default));

            // The end date is set to the day before the copy's DateStartM before the failing save,
            // so the change stays on the object.
            Assert.Equal(new DateTime(2027, 3, 20), running.DateFinishM);
            // The ended contract keeps its id and number.
            Assert.Equal((5, "40"), (running.ID, running.No));
        }
    }
}
