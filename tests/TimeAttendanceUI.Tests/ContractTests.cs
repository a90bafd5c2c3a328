/*
 * Tests two contract features without a database: the rule that picks expired contracts, and the
 * club contract wizard's page sequence. The first test builds contracts whose one-year terms end
 * on chosen dates, then checks which contract numbers the expiry rule returns for a fixed "today".
 * The second test drives the wizard through its Next and Back buttons. At each step it checks the
 * current page, that page's input, and which buttons are enabled.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceUI.Forms.Club;
using TimeAttendanceUI.Forms.Gharardads;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>The contract jobs that need no SQL Server: the expired-contract rule and the club wizard.</summary>
    public class ContractTests
    {
        /// <summary>
        /// Only the person, the number and the two dates are set, and the start is always exactly
        /// one year before the given end.
        /// </summary>
        private static GharardadNew Contract(int personId, string no, DateTime end) =>
            new GharardadNew { PersonId = personId, No = no, DateStartM = end.AddYears(-1), DateFinishM = end };

        [Fact]
        public void OnlyAPersonsLastContractCountsAndOnlyOnceItsEndHasPassed()
        {
            // A fixed date keeps the expected result independent of the machine clock.
            var today = new DateTime(2026, 12, 15);
            // Person 1's old contract has ended, but a later one runs six more months, so person 1
            // must not appear. Person 3's contract ends today, which does not count as past. Only
            // persons 2 and 4 are expected.
            var ended = FrmEndedGharardad.Ended(new[]
            {
                Contract(1, "old", today.AddMonths(-6)), Contract(1, "renewed", today.AddMonths(6)),
                Contract(2, "ended", today.AddDays(-1)), Contract(3, "ends today", today),
                Contract(4, "ended long ago", today.AddYears(-1))
            }, today);
            // The expected order puts the contract that ended a year ago before the one that ended
            // yesterday. A null list must give an empty result rather than an exception.
            Assert.Equal(new[] { "ended long ago", "ended" }, ended.Select(q => q.No));
            Assert.Empty(FrmEndedGharardad.Ended(null, today));
        }

        [Fact]
        public void TheClubWizardWalksFromTheTypeToTheHourlyTermAndTheSummaryAndBack()
        {
            using var frm = new FrmClubMain(Guid.NewGuid().ToString(), null);
            frm.Show();
            // Checking the RbtnClockly radio on the first page chooses the branch that makes Next
            // lead to the hourly page.
            var type = Assert.IsType<FrmClubContractType>(frm.CurrentPage);
            ((Form)type).Controls.Find("RbtnClockly", true).OfType<RadioButton>().Single().Checked = true;

            frm.btnNext.PerformClick();
            var hourly = Assert.IsType<FrmClubContractHourly>(frm.CurrentPage);
            ((Form)hourly).Controls.OfType<NumericUpDown>().Single().Value = 40;
            // Next is expected to be enabled once the hourly page's only number box holds 40.
            Assert.True(frm.btnNext.Enabled);

            frm.btnNext.PerformClick();
            var summary = Assert.IsType<FrmClubAccountInfo>(frm.CurrentPage);
            // The summary label must contain the hourly contract word and the hour count entered
            // on the previous page.
            Assert.Contains("ساعتی", summary.LblInfo.Text);
            Assert.Contains("40", summary.LblInfo.Text);
            // On the last page Next is off and Accept is on.
            Assert.False(frm.btnNext.Enabled);
            Assert.True(frm.BtnAccept.Enabled);

            // Back must return to the very same hourly page object, so pages are kept rather than
            // rebuilt, and Accept turns off again.
            frm.btnBack.PerformClick();
            Assert.Same(hourly, frm.CurrentPage);
            Assert.False(frm.BtnAccept.Enabled);
        }
    }
}
