/*
 * Exercises four pieces of UI on the test thread: the status filter dialog, the group punch
 * dialog, the settlement wizard and the enrolment control. Each is built from in-memory data and
 * driven through its controls, found by type or by name through the Windows helpers. Each is then
 * checked on what it hands back: the checked statuses, the checked persons' codes and time, the
 * page left in place, and the scan event's fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PacketParser.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceUI.Forms.Checkout;
using TimeAttendanceUI.Forms.Reports;
using TimeAttendanceUI.UC;
using Xunit;
using static TimeAttendanceUI.Tests.Windows;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The all-persons day report's status filter and group punch entry, the settlement wizard's first page and the
    /// enrolment control, as the report, the main window and the scan window open them.
    /// </summary>
    public class ReportsAndEnrolTests
    {
        private static readonly string Ctx = Guid.NewGuid().ToString();

        [Fact]
        public void TheStatusFilterStartsFromTheReportsChoiceListsEachStatusOnceAndGivesBackWhatIsChecked()
        {
            // The report's current choice, Gheybat alone, is passed in and must come back checked
            // before anything is changed.
            using var frm = new FrmFilterTaradod(Ctx, new List<StatuseTaradodEnumType> { StatuseTaradodEnumType.Gheybat });
            var list = frm.Controls.OfType<CheckedListBox>().Single();
            var items = list.Items.Cast<object>().ToList();
            // Each item's status is read from its Value property by reflection.
            var values = items.Select(p => (StatuseTaradodEnumType)p.GetType().GetProperty("Value").GetValue(p)).ToList();

            // No status appears twice in the list.
            Assert.Equal(values.Distinct().Count(), values.Count);
            Assert.Equal(new List<StatuseTaradodEnumType> { StatuseTaradodEnumType.Gheybat }, frm.GetStatuseTaradodSelected());
            list.SetItemChecked(values.IndexOf(StatuseTaradodEnumType.VOKHKamel), true);
            // VOKHKamel comes back ahead of Gheybat, even though Gheybat was checked first.
            Assert.Equal(new List<StatuseTaradodEnumType> { StatuseTaradodEnumType.VOKHKamel, StatuseTaradodEnumType.Gheybat }, frm.GetStatuseTaradodSelected());
        }

        [Fact]
        public void TheGroupEntryGivesTheCheckedPersonsCodesAndTheTimeTyped()
        {
            var persons = new List<EditGrouply>
            {
                new EditGrouply { CodeTafsil = 11, FullName = "Ali" }, new EditGrouply { CodeTafsil = 12, FullName = "Reza" },
                new EditGrouply { CodeTafsil = 13, FullName = "Sara" }
            };
            using var frm = new FRMEditTaradodGrouply(Ctx, persons, "1405/09/24");
            frm.Show();
            // Unchecking index 1 drops Reza, code 12, leaving 11 and 13.
            frm.Controls.OfType<CheckedListBox>().Single().SetItemChecked(1, false);
            // 0730 in the masked box becomes 07:30, which is 7 × 60 + 30 = 450 minutes.
            frm.Controls.OfType<MaskedTextBox>().Single().Text = "0730";

            frm.Controls.OfType<Button>().Single().PerformClick();

            Assert.Equal(DialogResult.OK, frm.DialogResult);
            Assert.Equal(new long[] { 11, 13 }, frm.SelectedCodeTafsil);
            Assert.Equal(TimeSpan.FromMinutes(450), TimeSpan.Parse(frm.NewTime));
            // The dialog writes each check state back into the caller's EditGrouply objects.
            Assert.False(persons[1].Checked);
        }

        [Fact]
        public void TheSettlementWizardShowsItsWelcomePageInPlaceAndNoFurtherPageFollows()
        {
            // The page loads after a delay on the window's own thread, as on the program's UI thread.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            using var frm = new FrmCheckoutMain(Ctx, null);
            frm.Show();
            var content = Find<Panel>(frm, "pnlContent");
            // Polls up to 500 times, 20 ms apart (about 10 s), for the delayed page to appear in
            // pnlContent.
            for (var i = 0; i < 500 && content.Controls.Count == 0; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            var page = Assert.IsType<FrmCheckOutWellcome>(content.Controls.Cast<Control>().Single());
            Assert.True(page.Visible);

            // Next on the welcome page leaves the same page in place, with Back and Accept still
            // disabled.
            Find<Button>(frm, "btnNext").PerformClick();
            Application.DoEvents();

            Assert.Same(page, content.Controls.Cast<Control>().Single());
            Assert.False(Find<Button>(frm, "btnBack").Enabled);
            Assert.False(Find<Button>(frm, "BtnAccept").Enabled);
        }

        [Fact]
        public void TheEnrolmentControlScansOnlyOnItsModelAndReportsTheFingerAndCodeOfAScan()
        {
            var scans = new List<ScanEventArgs>();
            // The Hw_9 device is the model on which the control scans, and the NP761 control below
            // it must keep its panel disabled.
            var device = new DeviceInfo(Ctx) { Id = 4, DeviceName = "gate", Model = DeviceModelEnumType.Hw_9, TypeDeviceManufacture = DeviceManufacture.Ebio };
            using var form = new Form();
            // 25 is the hardware code that the scan reports and the button label shows.
            var enroll = new UcEnterEnroll(Ctx, device, new TimeAttendanceDAL.Dal.DALNENORPerson.Person(Ctx), 25);
            var other = new UcEnterEnroll(Ctx, new DeviceInfo(Ctx) { Model = DeviceModelEnumType.NP761 }, null, 1);
            enroll.ScanCompleted += (_, e) => scans.Add(e);
            form.Controls.Add(enroll);
            form.Controls.Add(other);
            form.Show();

            Assert.True(Find<Panel>(enroll, "panel1").Enabled);
            Assert.False(Find<Panel>(other, "panel1").Enabled);
            // BtnFp3 scans finger 3 and raises ScanCompleted once.
            Find<Button>(enroll, "BtnFp3").PerformClick();

            var scan = Assert.Single(scans);
            Assert.Equal((4, 25, EnrollScanType.Finger, 3), (scan.DeviceId, scan.HardwareCode, scan.ScanType, scan.FingerNumber));
            Assert.Contains("کد 25", Find<Button>(enroll, "BtnFp3").Text);
        }
    }
}
