/*
 * Builds one settings object, a person and a punch log, then calls ClsSms.GetTaradodSms once for
 * an entry and once for an exit, checking the numbers, texts and log id of the messages it
 * returns.
 */
using System;
using System.Linq;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Settings;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>The punch SMS that FrmMain starts (ClsSms): which texts go to whom for an entry and an exit.</summary>
    public class SmsTests
    {
        [Fact]
        public void PunchSmsGoesToManagersAndParentWithTheSettingsTexts()
        {
            // Entry goes to managers only and exit to the parent only, so each direction checks
            // one recipient group.
            var payamak = new Payamak
            {
                SendVorodManage = true, PayamakManageVorod = "[PersonName] [Time]", PayamakManageAdminMobs = "09120000001;09120000002",
                SendVorodValed = false, PayamakValedVorod = "parent in",
                SendKhorojValed = true, PayamakValedKhoroj = "[PersonName] out", SendKhorojManage = false, PayamakManageKhoroj = "manager out",
            };
            var person = new Person("ctx") { Name = "Ali", Family = "Rezaei", Mob2 = "09350000003" };
            var log = new LogOnPersonel("ctx", new DateTime(2024, 3, 1, 8, 5, 0)) { Id = 7 };

            // The two admin numbers split at the semicolon give two messages; [PersonName] becomes
            // FullName and [Time] the log's 08:05.
            var entry = ClsSms.GetTaradodSms(payamak, person, log, true);
            Assert.Equal(new[] { "09120000001", "09120000002" }, entry.Select(s => s.Number).ToArray());
            Assert.All(entry, s => Assert.Equal(person.FullName + " 08:05", s.Message));
            Assert.All(entry, s => Assert.Equal(7, s.RefrencedId));

            // Only the parent flag is on for exit, so a single message goes to Mob2.
            var exit = ClsSms.GetTaradodSms(payamak, person, log, false);
            Assert.Equal(person.FullName + " out", Assert.Single(exit).Message);
            Assert.Equal("09350000003", exit[0].Number);
        }
    }
}
