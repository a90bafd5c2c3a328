/*
 * Drives the cheque printer's windows and reads what reaches their report window. A timer polls
 * the open forms for a title prefix, copies the data table behind each tab's grid, and closes the
 * window, while the test thread pumps messages. The preview test also checks that the layout file
 * names only fields the cheque data carries and that the payee is remembered. The bank test goes
 * through the selection form, and the design test opens the designer with sample data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CheckPrint.Tests
{
    /// <summary>
    /// The cheque printer's jobs as its windows run them: Preview in the print-cheque window (FrmCheckStyleSelector) and
    /// Design in the cheque-design window (FRMDesignerMain) reach the report window (the Stimulsoft stand-in's, which
    /// lists the report's variables and data) with the cheque laid out on its layout file.
    /// </summary>
    public class ChequePrintTests
    {
        /// <summary>Clicks the window's button, waits for the report window whose title starts so, reads its tables and closes it.</summary>
        private static (string Title, Dictionary<string, DataTable> Tables) ReportWindowOf(Form window, int button, string mode)
        {
            (string, Dictionary<string, DataTable>) seen = (null, null);
            // A Windows Forms timer ticks in whatever message loop this thread runs, so it still
            // fires if the button click enters its own loop before returning.
            using var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var report = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text.StartsWith(mode));
                // When no form with a title starting with mode exists yet, the handler returns and
                // tries again on the next tick.
                if (report == null) return;
                timer.Stop();
                var tabs = report.Controls.OfType<TabControl>().Single();
                // Keys are tab captions and values are the DataTable bound to each tab's first
                // control, a grid; ToDictionary throws on a repeated caption.
                seen = (report.Text, tabs.TabPages.Cast<TabPage>()
                    .ToDictionary(p => p.Text, p => (DataTable)((DataGridView)p.Controls[0]).DataSource));
                report.Close();
            };
            timer.Start();
            window.Show();
            // Buttons are picked by index in the window's only flow panel: these tests use 1 for
            // Preview and 2 for Design.
            var buttons = window.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().ToList();
            buttons[button].PerformClick();
            var watch = Stopwatch.StartNew();
            while (seen.Item1 == null && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // The window is closed even when nothing was seen, and the assertion after the close
            // then fails the test.
            window.Close();
            Assert.NotNull(seen.Item1);
            return seen;
        }

        private static Dictionary<string, string> Variables(Dictionary<string, DataTable> tables)
            => tables["Variables"].Rows.Cast<DataRow>().ToDictionary(r => (string)r["Name"], r => (string)r["Value"]);

        [Fact]
        public void Preview_ShowsTheChequeOnItsLayoutAndRemembersThePayee()
        {
            var contextGuid = Guid.NewGuid().ToString();
            // The random suffix keeps the remembered-payee check below from matching an entry that
            // was added before this test.
            var payee = "Payee " + Guid.NewGuid().ToString("N").Substring(0, 6);
            using var window = new FrmCheckStyleSelector(contextGuid, 1_500_000m, new DateTime(2026, 12, 15), payee, "0012345678");

            var (title, tables) = ReportWindowOf(window, 1, "Preview");

            Assert.Contains("CHECKPRINT", title);
            var cheque = tables["مشخصات_داده"].Rows.Cast<DataRow>().Single();
            Assert.Equal("1500000", cheque["Price"]);
            Assert.Equal(payee, cheque["DarVajh"]);
            Assert.Equal("0012345678", cheque["NationalCode"]);
            // Only the date part is compared, after DateM, which arrives as text, has been parsed.
            Assert.Equal(new DateTime(2026, 12, 15), DateTime.Parse((string)cheque["DateM"]).Date);

            // The layout file written from the program's resources names only fields the cheque hands over.
            var layout = File.ReadAllText(PrintV6.ReportPath.Create() + @"\CheckPrint.mrt");
            // Collects the distinct field names the layout references on the cheque data source,
            // matching the source name, a dot and then a word.
            var fields = Regex.Matches(layout, @"مشخصات_داده\.(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList();
            // Exactly four distinct fields are expected, and each must be a column of the table
            // the preview received.
            Assert.Equal(4, fields.Count);
            Assert.All(fields, f => Assert.True(tables["مشخصات_داده"].Columns.Contains(f), f));

            Assert.Contains(DAL.DS.DarVajhe, r => r.Name == payee);
        }

        [Fact]
        public void ChequesHandedToABank_ArePreviewedOnTheChequePrinterFromTheSelection()
        {
            var cheques = new List<CheckPrint.Classes.CheckInfo>
            {
                new CheckPrint.Classes.CheckInfo { Number = "123456", DateM = new DateTime(2026, 12, 20), Price = 2_000_000m, DarVajh = "Bank Mellat", NationalCode = "" },
            };
            var bank = new CheckPrint.Classes.BankInfo { Name = "بانک ملت شعبه مرکزی", AccountNumber = "1234" };
            Dictionary<string, DataTable> tables = null;
            bool clicked = false;
            using var owner = new Form();
            owner.Show();
            using var timer = new System.Windows.Forms.Timer { Interval = 50 };
            // Each tick handles one stage. If the preview exists, it copies the preview's tables
            // and closes it. Otherwise it clicks the selection form's second button once. Once
            // tables are held, it stops the timer and closes the selection form.
            timer.Tick += (s, e) =>
            {
                var forms = Application.OpenForms.Cast<Form>().ToList();
                var report = forms.FirstOrDefault(f => f.Text.StartsWith("Preview"));
                var selection = forms.OfType<CheckRPT.Forms.FRMSelect>().FirstOrDefault();
                if (report != null)
                {
                    tables = report.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>()
                        .ToDictionary(p => p.Text, p => (DataTable)((DataGridView)p.Controls[0]).DataSource);
                    report.Close();
                }
                else if (selection != null && !clicked)
                {
                    clicked = true;
                    var preview = selection.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().ElementAt(1);
                    // BeginInvoke posts the click, so the tick returns before the button's work
                    // starts.
                    selection.BeginInvoke(new Action(preview.PerformClick));
                }
                else if (selection != null && tables != null)
                {
                    timer.Stop();
                    selection.Close();
                }
            };
            timer.Start();

            // The tables are asserted as soon as this call returns, so all the timer's stages must
            // run before it returns.
            CheckRPT.Classes.ReportGenerator.PrintCheckVagozar(Guid.NewGuid().ToString(), cheques, bank, bank.Name, owner);

            Assert.NotNull(tables);
            var cheque = tables["مشخصات_داده"].Rows.Cast<DataRow>().Single();
            Assert.Equal("2000000", cheque["Price"]);
            Assert.Equal("Bank Mellat", cheque["DarVajh"]);
        }

        [Fact]
        public void Design_OpensTheLayoutWithASampleChequeAndTheVariables()
        {
            using var window = new FRMDesignerMain(Guid.NewGuid().ToString());

            var (title, tables) = ReportWindowOf(window, 2, "Design");

            Assert.Contains("CHECKPRINT", title);
            // The assertion compares the keys as a sequence, so the variables must appear in
            // exactly this order.
            Assert.Equal(new[] { "DateM", "DateSH", "SanadGuid", "RefrenceId", "SanadType", "Time" }, Variables(tables).Keys);
            Assert.Equal("92500000", tables["مشخصات_داده"].Rows[0]["Price"]);
        }
    }
}
