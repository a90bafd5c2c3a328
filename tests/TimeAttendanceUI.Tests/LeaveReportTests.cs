/*
 * Tests the leave and report windows that work without SQL Server. It covers the hourly leave list
 * and its total, the report filter's choice and order of inputs, the leave-kind editor's refusal
 * of a blank name, the holiday rule per access tier, and the manual time window's duration. Where
 * a window fills its controls after Show, the test pumps messages in short steps until the
 * expected state appears.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PacketParser.Attendance.Access;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Reports;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceUI.ReportProducer;
using TimeAttendanceUI.Forms.Taradod;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>The leave and report windows' jobs that run without SQL Server.</summary>
    public class LeaveReportTests
    {
        [Fact]
        public void HourlyLeaveListShowsEachLeaveAndTheirTotal()
        {
            // Durations are in minutes: 90 shows as 01:30, and the total of 135 shows as 02:15 at
            // the end of LblSum.
            var leaves = new List<MorakhasiSaati>
            {
                new() { PersonID = 7, DateFrom = new DateTime(2024, 3, 2, 9, 0, 0), Duration = 90 },
                new() { PersonID = 7, DateFrom = new DateTime(2024, 3, 5, 14, 0, 0), Duration = 45 }
            };
            using var frm = new FrmMor_SaatiList("leave-tests", leaves);
            frm.Show();
            var grid = frm.Controls.OfType<DataGridView>().Single();
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal("01:30", grid.Rows[0].Cells["Time"].Value);
            Assert.EndsWith("02:15", frm.Controls.OfType<Label>().Single(l => l.Name == "LblSum").Text);
            // BtnClose must hide the window.
            frm.Controls.OfType<Button>().Single(b => b.Name == "BtnClose").PerformClick();
            Assert.False(frm.Visible);
        }

        /// <summary>Opens the filter window on a report whose details name the given inputs, once its layout ran.</summary>
        private static FrmFilter OpenFilter(params string[] inputs)
        {
            // Each requested input name becomes one report detail whose ParameterName is that
            // name.
            var rpt = new RPTGen("leave-tests") { ID = 3, Title = "گزارش" };
            rpt.SetLstRPTGenDet(inputs.Select(p => new RPTGenDet { ParameterName = p }).ToList());
            var frm = new FrmFilter("leave-tests", rpt, SystemFonts.DefaultFont);
            frm.Show();
            // The loop polls up to 100 times, 20 ms apart, until the first named input becomes
            // visible, showing that the layout has run.
            for (var i = 0; i < 100 && !frm.Controls.Find(inputs[0], true).Single().Visible; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return frm;
        }

        [Fact]
        public void ReportFilterShowsOnlyTheInputsTheReportAsksForInItsOrder()
        {
            // Both inputs show, and the person input sits above the date because it was named
            // first.
            using (var frm = OpenFilter("ucPerson1", "ucDate1"))
            {
                var person = frm.Controls.Find("ucPerson1", true).Single();
                var date = frm.Controls.Find("ucDate1", true).Single();
                Assert.True(person.Visible && date.Visible);
                Assert.True(person.Top < date.Top);
            }
            // With only the date requested, the person input still exists but stays hidden.
            using (var frm = OpenFilter("ucDate1"))
            {
                Assert.True(frm.Controls.Find("ucDate1", true).Single().Visible);
                Assert.False(frm.Controls.Find("ucPerson1", true).Single().Visible);
            }
        }
    
        [Fact]
        public void LeaveKindWindowShowsTheKindAndStoresNoKindWithoutAName()
        {
            // Bimeh is set, so its box is checked, while ChkHoghogh stays unchecked because no
            // matching flag is set.
            var kind = new TypeMorakhasi("leave-tests") { Name = "استعلاجی", Bimeh = true, Maliyat = true };
            using var frm = new DefMorakhasiType("leave-tests", kind);
            frm.Show();
            var name = (TextBox)frm.Controls.Find("TxtName", true).Single();
            Assert.Equal("استعلاجی", name.Text);
            Assert.True(((CheckBox)frm.Controls.Find("ChkBimeh", true).Single()).Checked);
            Assert.False(((CheckBox)frm.Controls.Find("ChkHoghogh", true).Single()).Checked);

            // A name of only spaces must leave the window open and the kind's stored Name
            // unchanged.
            name.Text = "  ";
            ((Button)frm.Controls.Find("BtnAccept", true).Single()).PerformClick();
            Assert.True(frm.Visible);
            Assert.Equal("استعلاجی", kind.Name);
        }
    
        [Fact]
        public void HolidaysAreDefinedOnlyFromTheTiersAboveLevel1AndFree()
        {
            // Each tier is checked with a fresh Vacation and an access object holding just that
            // tier. Level1 and Free are refused, and Level2 is allowed.
            bool Can(Level_Hozor tier) =>
                new Vacation().CanVacationHolidays(new AccessLevelClass(false) { LevelHozor = tier });
            Assert.False(Can(Level_Hozor.Level1));
            Assert.False(Can(Level_Hozor.Free));
            Assert.True(Can(Level_Hozor.Level2));
        }
    
        [Fact]
        public void ManualTimeWindowOpensOnARequestsHoursAndText()
        {
            // The request runs from 8:30 to 10:15, so the minutes box must show 105.
            var person = new TimeAttendanceDAL.Dal.DALNENORPerson.Person("leave-tests");
            using var frm = new TimeAttendanceUI.Forms.Reports.FrmATT_TaradodDet("leave-tests",
                TimeAttendanceUI.Forms.Reports.EN_TypeAtt.Mission, person, new DateTime(2024, 3, 2, 8, 30, 0),
                new DateTime(2024, 3, 2, 10, 15, 0), "جلسه");
            frm.Show();
            // The description is filled after Show, so the test polls until it appears, at most
            // about two seconds.
            for (var i = 0; i < 100 && ((TextBox)frm.Controls.Find("TxtDesc", true).Single()).Text != "جلسه"; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.Equal(105, ((NumericUpDown)frm.Controls.Find("NumMinutes", true).Single()).Value);
            Assert.Equal("جلسه", ((TextBox)frm.Controls.Find("TxtDesc", true).Single()).Text);
        }
    }
}
