/*
 * Drives the contract, pay slip, seniority pay, club, deduction, shift coding and person windows
 * as a user would. It reads their private controls and fields by name through Field and hands Pump
 * the condition to wait for. A modal dialog blocks the click that opens it, so each such test
 * first starts a 50 ms Windows Forms timer. Its Tick runs inside the dialog's message loop, finds
 * the dialog in Application.OpenForms, stops itself, then fills and accepts or closes the dialog,
 * after which the click returns. Tests whose windows resume async work on their own thread install
 * a WindowsFormsSynchronizationContext before creating the window.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceUI.Forms.Club;
using TimeAttendanceUI.Forms.Gharardads;
using TimeAttendanceUI.Forms.Person;
using TimeAttendanceUI.Salary.Forms;
using TimeAttendanceUI.Salary.Shift;
using Xunit;
using static TimeAttendanceUI.Tests.Windows;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The jobs of the contract, club, pay, shift and person windows that run without SQL Server: a new contract's formula
    /// line and salary tab, a contract's account line, a seniority base pay's checks, a pay slip's edited line, the club's
    /// daily term, an agreed deduction's instalments, a shift coding's entry and exit windows and kinds, a person's code
    /// and portal password. The modal windows are played by a timer inside their own message loop.
    /// </summary>
    public class ContractJobTests
    {
        /// <summary>
        /// A fresh context key for each run of this class, shared by all its tests.
        /// </summary>
        private static readonly string Ctx = Guid.NewGuid().ToString();

        /// <summary>
        /// Every control under c, depth first, with each child followed by all of its descendants;
        /// used to gather all of a dialog's text.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> All(Control c) =>
            c.Controls.Cast<Control>().SelectMany(q => new[] { q }.Concat(All(q)));

        [Fact]
        public void AFormulaLineTypedIntoANewContractStandsInItsGridOutsideTheTotals()
        {
            // The totals are worked out after a delay on the window's own thread, as on the program's UI thread.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // A new contract, as the contract list's Add opens it, at a monthly pay.
            var contract = GharardadNew.FactoryAsync(Ctx, 0).Result;
            // SalaryType 1 is the monthly pay the test describes, and 110,000,000 is what the
            // total label must show.
            contract.SalaryType = 1;
            contract.SalaryPrice = 110_000_000;
            using var frm = new FrmGharardad(Ctx, SystemFonts.DefaultFont, contract);
            frm.Show();
            // Started before the click, so it is already ticking when the modal formula dialog's
            // own loop takes over.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // On early ticks the dialog may not exist yet or not be shown; those ticks return
                // and try again.
                var dialog = Application.OpenForms.OfType<FrmFormula>().FirstOrDefault();
                if (dialog == null || !dialog.Visible) return;
                // Stopped before filling, so a later tick cannot act on the same dialog twice.
                timer.Stop();
                // The dialog's text boxes in control order: the first takes the line's name and
                // the second its formula, which refers to a named value in brackets.
                var boxes = dialog.Controls.OfType<TextBox>().ToList();
                boxes[0].Text = "پاداش";
                boxes[1].Text = "[حقوق]*0.1";
                dialog.BtnAccept.PerformClick();
            };
            timer.Start();
            // No housing or grocery allowance: their amounts are read from SQL Server.
            Field<DevComponents.DotNetBar.Controls.CheckBoxX>(frm, "ChbMaskan").Checked = Field<DevComponents.DotNetBar.Controls.CheckBoxX>(frm, "chBxKLhoarBar").Checked = false;
            Field<DevComponents.DotNetBar.TabControl>(frm, "tabControl1").SelectedTabIndex = 3; // the benefits and deductions
            Field<Button>(frm, "btnKosoratFormula").PerformClick();
            var grid = Field<DataGridView>(frm, "DGrid");
            // Waits for the new row and for the pay total, which is worked out after a delay, to
            // appear.
            Pump(() => grid.Rows.Count > 0 && Field<Control>(frm, "LblSumHogh").Text == "110,000,000");

            // The contract's one detail line holds HesabId -1, the typed formula and TypeAccount
            // 1, and the grid shows the same id and name.
            var line = Assert.Single(contract.ListGharardadDet);
            Assert.Equal((-1, "[حقوق]*0.1", (short)1), (line.HesabId, line.Formula, line.TypeAccount));
            Assert.Equal(new object[] { "-1", "پاداش" }, new[] { grid["DGHesabID", 0].Value, grid["DGName", 0].Value });
            // Pay plus benefits equals the pay alone and the benefits read 0, so the formula line
            // is not summed.
            Assert.Equal("110,000,000", Field<Control>(frm, "LblSumHoghMazaya").Text);
            Assert.Equal("0", Field<Control>(frm, "LblSumMazaya").Text);
            frm.Close();
        }

        [Fact]
        public void AContractsAccountLineTakesTheTypedAmountAndItsTaxAndInsuranceLinesStayLocked()
        {
            // An account line with HesabId 12 and TypeAccount 2, starting at 1000.
            var line = new GharardadDetNew(Ctx) { HesabId = 12, Name = "وام", TypeAccount = 2, nValue = 1000 };
            using var frm = new FrmGharardadDet(Ctx, line);
            frm.Show();
            Application.DoEvents();
            // The box shows the amount with thousands separators, so they are stripped before
            // comparing.
            Assert.Equal("1000", Field<Control>(frm, "TXTAccount").Text.Replace(",", ""));
            Field<Control>(frm, "TXTAccount").Text = "2500000";
            Field<DevComponents.DotNetBar.Controls.CheckBoxX>(frm, "ChBxIsDecreese").Checked = true;
            // Accepting writes the typed amount and the decrease tick back into this same line
            // object and closes with OK.
            Field<Button>(frm, "BtnAccept").PerformClick();
            Assert.Equal(DialogResult.OK, frm.DialogResult);
            Assert.Equal((2_500_000m, true), (line.nValue, line.IsDecrease));

            // This window is never shown, yet its amount box is already disabled for HesabId 5.
            using var insurance = new FrmGharardadDet(Ctx, new GharardadDetNew(Ctx) { HesabId = 5, TypeAccount = 2 });
            Assert.False(Field<Control>(insurance, "TXTAccount").Enabled);
        }

        [Fact]
        public void APaySlipsEditedAdditionTakesTheTypedAmountIntoTheTotal()
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // A slip with a single addition line (TypeAccount 1) whose credit is 1,000,000.
            var fish = new TimeAttendanceDAL.Dal.Salary.Fish(Ctx)
            {
                St = 1, KarkerdPrice = 150_000_000m, CountDaysOfMonth = 30,
                DateStartM = new DateTime(2024, 9, 22), DateEndM = new DateTime(2024, 10, 21)
            };
            fish.ListFishDet = new System.Collections.Generic.List<TimeAttendanceDAL.Dal.Salary.FishDetJson>
            {
                new TimeAttendanceDAL.Dal.Salary.FishDetJson(Ctx) { HesabId = 20, Name = "پاداش", TypeAccount = 1, Credit = 1_000_000, TmpValue = 1_000_000 }
            };
            using var frm = new FrmFishHoghogh(Ctx, fish, SystemFonts.DefaultFont, false);
            frm.Show();
            Application.DoEvents();
            // Plays the modal account editor that BtnEditMazaya opens, typing 2,500,000 and
            // accepting.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<FrmAccountEdit>().FirstOrDefault();
                if (dialog == null || !dialog.Visible) return;
                timer.Stop();
                Field<Control>(dialog, "TXTAccount").Text = "2500000";
                Field<Button>(dialog, "BtnAccept").PerformClick();
            };
            timer.Start();
            Field<Button>(frm, "BtnEditMazaya").PerformClick();
            // With one addition line, the additions total equals its credit, so it must become
            // 2500000; the second argument gives this wait a larger limit than the others.
            Pump(() => Field<Control>(frm, "TXTKolMazaya").Text.Replace(",", "") == "2500000", 10000);
            // The edited amount lands in the slip line's Credit.
            Assert.Equal(2_500_000m, fish.ListFishDet.Single().Credit);
            Assert.Equal("2500000", Field<Control>(frm, "TXTKolMazaya").Text.Replace(",", ""));
            frm.Close();
        }

        [Fact]
        public void ASeniorityBasePayIsRefusedWithoutItsGroupBeforeAnySave()
        {
            using var frm = new FrmBaseYearsSalary(Ctx);
            frm.Show();
            Application.DoEvents();
            // The year and price are filled in, but no group is picked.
            Field<NumericUpDown>(frm, "NumYear").Value = 3;
            Field<Control>(frm, "TxtPrice").Text = "500000";
            string shown = null;
            var timer = new Timer { Interval = 50 };
            // Collects every text in the error dialog and then closes it so the accept click can
            // return.
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<FormCustom.FrmShowErrorMessage>().FirstOrDefault();
                if (dialog == null || !dialog.Visible) return;
                timer.Stop();
                shown = string.Join(" ", All(dialog).Select(c => c.Text));
                dialog.Close();
            };
            timer.Start();
            Field<Button>(frm, "BtnAccept").PerformClick();
            Pump(() => shown != null);
            Assert.Contains("مشخص کردن گروه الزامی است", shown);
            // The window stays open with no DialogResult, so nothing was accepted.
            Assert.True(frm.Visible);
            Assert.Equal(DialogResult.None, frm.DialogResult);

            // Its group button opens the seniority groups' list to pick one from.
            var picker = "";
            // A second timer for the group list that BtnMoreGroup opens; it only records the
            // list's title and closes it.
            timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var list = Application.OpenForms.OfType<FrmGroupSanavatList>().FirstOrDefault();
                if (list == null || !list.Visible) return;
                timer.Stop();
                picker = list.Text;
                list.Close();
            };
            timer.Start();
            Field<Button>(frm, "BtnMoreGroup").PerformClick();
            Pump(() => picker != "");
            Assert.NotEqual("", picker);
            frm.Close();
        }

        [Fact]
        public void ANewContractsSalaryTabOffersTheLabourLawAmounts()
        {
            var contract = GharardadNew.FactoryAsync(Ctx, 0).Result;
            using var frm = new FrmGharardad(Ctx, SystemFonts.DefaultFont, contract);
            frm.Show();
            Application.DoEvents();
            string asked = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The question box is found as an instance of plain Form, not a subclass, which
                // tells it apart from the contract window. Setting its DialogResult to No ends its
                // modal loop.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType() == typeof(Form) && f.Visible);
                if (box == null) return;
                timer.Stop();
                asked = string.Join(" ", All(box).Select(c => c.Text));
                box.DialogResult = DialogResult.No;
            };
            timer.Start();
            // Selecting the salary tab is what raises the question.
            Field<DevComponents.DotNetBar.TabControl>(frm, "tabControl1").SelectedTabIndex = 1; // the salary
            Pump(() => asked != null);
            Assert.Contains("طبق قانون کار", asked);
            // Declining leaves the salary price at the new contract's 0.
            Assert.Equal(0, contract.SalaryPrice);
            frm.Close();
        }

        [Fact]
        public void APersonsCodeTakesOnlyDigits()
        {
            using var frm = new FrmPersonel(Ctx, new TimeAttendanceDAL.Dal.DALNENORPerson.Person(Ctx), SystemFonts.DefaultFont, false);
            frm.Show();
            Application.DoEvents();
            var code = Field<Control>(frm, "numCodePersonel");
            // Calls the protected OnKeyDown through reflection so the control's own key handling
            // runs; a key counts as refused when SuppressKeyPress ends up set.
            bool Refused(Keys key)
            {
                var e = new KeyEventArgs(key);
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(code, new object[] { e });
                return e.SuppressKeyPress;
            }
            Assert.True(Refused(Keys.A));
            // Ctrl+V is refused as well, so text cannot come in by pasting.
            Assert.True(Refused(Keys.Control | Keys.V));
            // Top-row digits, keypad digits and Backspace pass.
            Assert.False(Refused(Keys.D7) || Refused(Keys.NumPad3) || Refused(Keys.Back));
            frm.Close();
        }

        [Fact]
        public void TheClubsDailyTermTakesTheTickedDaysAndTheSummaryNamesThem()
        {
            using var frm = new FrmClubMain(Ctx, null);
            frm.Show();
            ((Form)frm.CurrentPage).Controls.Find("RbtnDaily", true).OfType<RadioButton>().Single().Checked = true;
            // Choosing daily and pressing Next moves the wizard to the daily term page.
            frm.btnNext.PerformClick();
            var daily = Assert.IsType<FrmClubContractDaily>(frm.CurrentPage);
            foreach (var day in new[] { "ChkSat", "ChkWed" })
                daily.Controls.Find(day, true).OfType<CheckBox>().Single().Checked = true;

            // Next builds the summary from the chosen term and the ticked Saturday and Wednesday
            // boxes, listed in week order.
            frm.btnNext.PerformClick();
            var summary = Assert.IsType<FrmClubAccountInfo>(frm.CurrentPage);
            Assert.Contains("روزهای خاص", summary.LblInfo.Text);
            Assert.EndsWith("روزها: شنبه، چهارشنبه", summary.LblInfo.Text);
        }

        [Fact]
        public void AnAgreedDeductionsInstalmentCountAndMonthlyInstalmentFollowEachOther()
        {
            // A new, empty deduction.
            using var frm = new FrmAgreedDeduction(Ctx, SystemFonts.DefaultFont, new TimeAttendanceDAL.Dal.Salary.AgreedDeduction(Ctx));
            frm.Show();
            Application.DoEvents();
            Field<Control>(frm, "TxtAmountPayable").Text = "1000";
            Field<Control>(frm, "TxtMonthlyInstallment").Text = "300";
            // 1000 at 300 a month needs 4 instalments: three of 300 leave 100 for a fourth, so the
            // count rounds up.
            Assert.Equal("4", Field<Control>(frm, "TxtInstallmentNo").Text);
            Field<Control>(frm, "TxtInstallmentNo").Text = "3";
            // Typing 3 instalments sets the monthly amount from them: 1000/3 is 333.33, rounded up
            // to 334.
            Assert.Equal("334", Field<Control>(frm, "TxtMonthlyInstallment").Text);
            frm.Close();
        }

        [Fact]
        public void TheShiftCodingShowsTheEntryAndExitWindowsAroundTheTypedTimes()
        {
            using var frm = new FrmShiftCodeingNormal(Ctx);
            frm.Show();
            Application.DoEvents();
            void Set(string box, int value) => Field<NumericUpDown>(frm, box).Value = value;
            // Entry is at 7:00 with 10 minutes allowed early and 15 late; exit is at 16:30 with 5
            // early and 40 late.
            Set("Hour1", 7); Set("Min1", 0); Set("TajilV", 10); Set("TakhirV", 15);
            Set("Hour2", 16); Set("Min2", 30); Set("TajilKh", 5); Set("TakhirKh", 40);
            // Each window runs from the typed time less its early allowance to the typed time plus
            // its late one: 6:50-7:15 for entry and 16:25-17:10 for exit, shown without a leading
            // zero.
            Assert.Equal(new[] { "6:50", "7:15", "16:25", "17:10" },
                new[] { "TimeVorod1", "timeVorod2", "TimeKhoroj1", "TimeKhoroj2" }.Select(n => Field<Control>(frm, n).Text));
            frm.Close();
        }

        [Fact]
        public void ANewShiftCodingIsSavedWithEveryChoiceOfItsWindow()
        {
            using var frm = new FrmShiftCodeingNormal(Ctx);
            frm.Show();
            // The coding object appears only after the window is shown, so the test waits for it
            // before keeping a reference.
            Pump(() => Field<TimeAttendanceDAL.Dal.DALNENORShift.ShiftCodeing>(frm, "_clsShiftCodeing") != null);
            var coding = Field<TimeAttendanceDAL.Dal.DALNENORShift.ShiftCodeing>(frm, "_clsShiftCodeing");
            // A validation message, if any, is answered with its close box.
            var timer = new Timer { Interval = 50 };
            // Each tick closes any other visible form, so a validation message cannot leave the
            // save click hanging.
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != frm && f.Visible).ToList().ForEach(f => f.Close());
            timer.Start();
            Field<NumericUpDown>(frm, "Hour1").Value = 7;
            Field<NumericUpDown>(frm, "Hour2").Value = 16;
            // Ticking the separation box should make the save set ShiftSeparation to
            // ApplyMergeInCalcParsing.
            Field<DevComponents.DotNetBar.Controls.CheckBoxX>(frm, "ChBxShiftSeparation").Checked = true;
            Field<DevComponents.DotNetBar.ButtonX>(frm, "BtnAccept").PerformClick();
            Pump(() => coding.ShiftSeparation == PacketParser.Entities.Attendance.ShiftSeparationEnumType.ApplyMergeInCalcParsing, 2000);
            timer.Stop();
            // The saved choices land in the same object the window held, and a normal coding keeps
            // TypeShift Normal.
            Assert.Equal(PacketParser.Entities.Attendance.ShiftSeparationEnumType.ApplyMergeInCalcParsing, coding.ShiftSeparation);
            Assert.Equal(PacketParser.Entities.Attendance.TypeShiftEnumType.Normal, coding.TypeShift);
            frm.Close();
        }

        [Fact]
        public void TheShiftKindChosenShowsOnlyItsPanels()
        {
            using var frm = new FrmShiftCodeing(Ctx);
            frm.Show();
            Application.DoEvents();
            bool Shown(string panel) => Field<Control>(frm, panel).Visible;
            // Each shift kind shows its own panel and hides the others; among these three kinds,
            // PnlNextDay shows only for the normal one.
            Field<RadioButton>(frm, "RBShenavarShift").Checked = true;
            Assert.True(Shown("grpPanelShenavar"));
            Assert.False(Shown("grpPanelNormal1"));
            Field<RadioButton>(frm, "RBSurcease").Checked = true;
            Assert.True(Shown("grpPanelSurcease"));
            Assert.False(Shown("grpPanelShenavar") || Shown("PnlNextDay"));
            Field<RadioButton>(frm, "RBNormalShift").Checked = true;
            Assert.True(Shown("grpPanelNormal1") && Shown("PnlNextDay"));
            Assert.False(Shown("grpPanelSurcease"));
            frm.Close();
        }

        [Fact]
        public void APersonsPortalPasswordIsKeptAsItsSaltedHash()
        {
            // A Guid is set because it is the salt of the hash checked below.
            var person = new TimeAttendanceDAL.Dal.DALNENORPerson.Person(Ctx) { Guid = Guid.NewGuid() };
            using var frm = new FrmPersonel(Ctx, person, SystemFonts.DefaultFont, false);
            frm.Show();
            Application.DoEvents();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<frmHashedPassword>().FirstOrDefault();
                if (dialog == null || !dialog.Visible) return;
                timer.Stop();
                // Both text boxes get the same password, and the dialog's single button confirms
                // it.
                foreach (var box in dialog.Controls.OfType<TextBox>()) box.Text = "s3cret";
                dialog.Controls.OfType<Button>().Single().PerformClick();
            };
            timer.Start();
            Field<DevComponents.DotNetBar.TabControl>(frm, "tabControl1").SelectedTabIndex = 1; // the portal's tab
            Field<Button>(frm, "btnSetPassword").PerformClick();
            Pump(() => person.HashPassword != null);
            // The expected value is CashierBusiness.CalcHashedPassword over the password and the
            // person's Guid. The person keeps the raw bytes, and the password box shows them as
            // Base64.
            var hash = EntityCache.Business.Accounting.CashierBusiness.CalcHashedPassword("s3cret", person.Guid);
            Assert.Equal(hash, person.HashPassword);
            Assert.Equal(Convert.ToBase64String(hash), Field<Control>(frm, "TxtPassword").Text);
            frm.Close();
        }
    }
}
