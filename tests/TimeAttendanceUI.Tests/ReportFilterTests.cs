/*
 * Opens the report filter for person 7 and a day in May 2024. It checks that the filter lays out
 * three inputs in its flow panel, the date input first and the person panel second. Accepting it
 * must return the person both as PersonId and as a one-item PersonIds list, along with a month
 * range that encloses the day.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TimeAttendanceDAL.Settings;
using TimeAttendanceUI.Forms.Reports;
using TimeAttendanceUI.ReportProducer.UC;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>The main window's report filter, as a report window opens it for a person's month.</summary>
    public class ReportFilterTests
    {
        [Fact]
        public void FilterShowsTheNamedInputsInTheirOrderAndOnOkGivesTheMonthAndThePerson()
        {
            var date = new DateTime(2024, 5, 10);
            using var frm = new FrmFilter("filter-tests", new TimeAttendanceSettings(), 7, date, false, false, -2,
                false, -1, true, 1, true, 0, false, -4, false, -5);
            frm.Show();
            var inputs = frm.Controls.OfType<FlowLayoutPanel>().Single().Controls.Cast<Control>().ToList();
            Assert.Equal(3, inputs.Count);
            Assert.IsType<UCDate>(inputs[0]);
            Assert.Equal("[شخص]", Assert.IsType<UCPanel>(inputs[1]).HeaderText);

            frm.AcceptButton.PerformClick();

            Assert.Equal(DialogResult.OK, frm.DialogResult);
            Assert.Equal(7, frm.PersonId);
            Assert.Equal(new[] { 7 }, frm.PersonIds);
            Assert.True(frm.DateM1 < date && date < frm.DateM2);
            // A month of 29 to 31 days, ending at its last second, gives a span a little under
            // that count, which falls inside 28 to 32 whichever month holds the tenth of May.
            Assert.InRange((frm.DateM2 - frm.DateM1).TotalDays, 28, 32);
        }
    }
}
