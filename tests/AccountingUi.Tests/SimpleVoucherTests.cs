using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.SanadUi;
using EntityCache.Business.Accounting;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The one-row voucher window's save (F2) over the year's local cache.</summary>
    public class SimpleVoucherTests
    {
        private static FieldInfo Field(string name) => typeof(frmSanadSimple).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

        [Fact]
        public void F2_with_debtor_creditor_and_amount_saves_the_voucher_and_says_so()
        {
            var cache = Run(LocalStore.OpenAsync());
            // The new year's defaults (chart of accounts, cashiers and their users), the first cashier signed in.
            Assert.False(Run(JallaLio.Fendador.AddDefaults.InsertDefaultDataAsync(EnSystem.Fendador, ENSource.ServerBase, cache.ContextGuid,
                new TransferDefault(true) { Sandogh = false, FareOrderCredit = false, PriceLevel = false }, "")).HasError);
            Run(CashierBusiness.SetCurrentCashierAsync(cache.ContextGuid, Run(CashierBusiness.GetAsync(cache.ContextGuid, "1")).Guid));
            // The main window's start connects the cache to the server only where the cashier's exchanges are on; here
            // they are off, so the cache keeps no buffer (its token stands cancelled) and the voucher is saved locally.
            Run(AccountingUi.Setting.EntityCacheConfigCommon.ConnectAsync(cache.ContextGuid));
            Assert.True(cache.BufferCancellationToken.IsCancellationRequested);
            using var window = new frmSanadSimple(cache.ContextGuid, null);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            // The two ledger accounts as the pickers leave them, a description, a day of the defaults' year range
            // (1403/01/01 to 1404/12/29) and 500,000.
            Field("_debtor").SetValue(window, ((Guid, Guid?))(ParentDefaults.MoeinCoding.CLSMoein24, null));
            Field("_creditor").SetValue(window, ((Guid, Guid?))(ParentDefaults.MoeinCoding.CLSMoein25, null));
            ((TextBox)Field("txtDescription").GetValue(window)).Text = "خرید نقدی";
            ((FormCustom.CurrencyTextBox.DateBoxFa)Field("txtDate").GetValue(window)).MiladiDate = new DateTime(2025, 8, 23);
            ((NumericUpDown)Field("txtAmount").GetValue(window)).Value = 500000;

            // Only the window's own messages: other test classes show theirs in the same process meanwhile.
            var shown = new List<string>();
            using var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.OfType<FormCustom.FrmShowErrorMessage>().Where(f => f.Visible && f.Owner == window).ToList())
                {
                    shown.Add(string.Join(" ", box.Controls.OfType<TextBox>().Select(t => t.Text)));
                    box.Close();
                }
            };
            timer.Start();
            var save = (Task)typeof(frmSanadSimple).GetMethod("SaveAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
            Run(save);
            WaitFor(() => shown.Count > 0);
            Assert.Single(shown);
            Assert.True(shown[0].Contains("سند ثبت شد"), shown[0]);
        }
    }
}
