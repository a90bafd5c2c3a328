/*
 * Tests the received-cheque entry window against a local cache. OpenEntry builds the window for a
 * new cheque with a random debit tafsil Guid, installs a WindowContext, and waits for the year box
 * to leave its starting value before returning the window. One test sets a Shamsi day, month and
 * year and reads the date label. The other saves a cheque with serial 5005, types the same serial
 * into a new entry and presses Insert, and an Application.Idle handler cancels the duplicate list
 * that appears.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Khazane;
using AccountingUi.Khazane.Reception;
using EntityCache.Business;
using EntityCache.Business.Accounting.Khazane.Reception;
using FormCustom.CurrencyTextBox;
using FormCustom.UC;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>Entering a received cheque: its due date and the serial already on another cheque.</summary>
    public class ReceivedChequeEntryTests
    {
        /// <summary>
        /// Finds the single named control of type T anywhere under the window; Single throws if
        /// there is none or more than one.
        /// </summary>
        private static T Find<T>(Control window, string name) => window.Controls.Find(name, true).OfType<T>().Single();

        /// <summary>The entry window for a received cheque, shown once its panel has taken today's date.</summary>
        private static frmReceptionAssuranceCheque OpenEntry(string contextGuid)
        {
            var form = new frmReceptionAssuranceCheque(contextGuid,
                new ReceptionChequeEntezamiBusiness(contextGuid) { DebitTafsilGuid = Guid.NewGuid() }, null);
            _ = form.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            form.Show();
            var year = Find<NumericUpDown>(form, "TXTNaghdiYear");
            // Tests set their own date only after the year has moved off 1387, so the panel's
            // write of today cannot replace it.
            WaitFor(() => year.Value != 1387);
            return form;
        }

        [Fact]
        public void The_due_date_typed_as_a_Shamsi_day_is_the_day_the_label_names()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var form = OpenEntry(cache.ContextGuid);

            // Day 31 of month 2 in 1403 is expected to appear on the label as 31 اردیبهشت 1403.
            Find<NumericUpDown>(form, "TXTNaghdiDay").Value = 31;
            Find<NumericUpDown>(form, "TXTNaghdiMonth").Value = 2;
            Find<NumericUpDown>(form, "TXTNaghdiYear").Value = 1403;

            Assert.Contains("31 اردیبهشت 1403", Find<Label>(form, "LBLNaghdiDate").Text);
        }

        [Fact]
        public void Cancelling_the_list_of_cheques_with_the_same_serial_leaves_the_entry_open_and_unconfirmed()
        {
            var cache = Run(LocalStore.OpenAsync());
            // An earlier cheque with serial 5005 is saved first, so the serial typed into the new
            // entry is a duplicate.
            var earlier = new ReceptionCheckBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Number = "5005", Status = ENUMCheck.Mojod };
            Assert.False(Run(earlier.SaveAsync(EnSystem.Reception)).HasError);
            using var form = OpenEntry(cache.ContextGuid);
            Find<TextBoxFa>(form, "TXTNaghd_Price").Value = 1000000;
            Find<TextBox>(form, "TXTCheck_Number").Text = "5005";

            FRMCheckTekrari asked = null;
            // Runs whenever a message loop goes idle, including the modal list's, and cancels the
            // first visible duplicate list it finds.
            EventHandler cancel = (s, e) =>
            {
                var list = Application.OpenForms.OfType<FRMCheckTekrari>().FirstOrDefault(f => f.Visible);
                if (list == null) return;
                asked = list;
                list.DialogResult = DialogResult.Cancel;
            };
            // Application.Idle is a static event, so the handler is removed in finally to keep it
            // from acting in later tests.
            Application.Idle += cancel;
            try
            {
                Find<UcButtons>(form, "BTNInsert").PerformClick();
                WaitFor(() => asked != null);
            }
            finally
            {
                Application.Idle -= cancel;
            }

            Assert.NotNull(asked);
            // Cancelling the list must neither confirm the entry nor close it.
            Assert.NotEqual(DialogResult.OK, form.DialogResult);
            Assert.True(form.Visible);
        }
    }
}
