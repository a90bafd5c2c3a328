using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Aghsat;
using EntityCache;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom.CurrencyTextBox;
using Xunit;
using static AccountingUi.Tests.PersonWindowTests;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The receivable (FRMAghsateM) and payable (FRMAghsateSH) installment windows over the year's local cache.</summary>
    public class InstallmentWindowTests
    {
        /// <summary>Receivable number 5, issued 1404/01/01 and due 1404/04/01, and payable number 5, as the store keeps them.</summary>
        private static ClsCache StoreInstallmentsNumbered5()
        {
            var cache = Run(LocalStore.OpenAsync());
            var received = new AghsatMBusiness(cache.ContextGuid)
            {
                Guid = Guid.NewGuid(), Id2 = 5, Price = 1000000, Date = new DateTime(2025, 3, 21), DateSarResid = new DateTime(2025, 6, 22)
            };
            Assert.False(Run(cache.CacheRepository.AghsatMRepository.SaveAsync(received, 0, CancellationToken.None)).HasError);
            var paid = new AghsatShBusiness(cache.ContextGuid)
            {
                Guid = Guid.NewGuid(), ID2 = 5, Price = 1000000, DateM = new DateTime(2025, 3, 21), DateSarResid = new DateTime(2025, 6, 22)
            };
            Assert.False(Run(cache.CacheRepository.AghsatShRepository.SaveAsync(paid, 0, CancellationToken.None)).HasError);
            return cache;
        }

        private static T Open<T>(T window) where T : Form
        {
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            return window;
        }

        [Fact]
        public void An_installment_opened_for_editing_shows_its_stored_due_date()
        {
            var cache = StoreInstallmentsNumbered5();
            var stored = Run(AghsatMBusiness.GetAsync(cache.ContextGuid, 5));
            using var window = Open(new FRMAghsateM(cache.ContextGuid, stored, null));
            WaitFor(() => Field<TextBox>(window, "TXTNumber").Text == "5");

            Assert.Equal(new DateTime(2025, 6, 22), Field<DateBoxFa>(window, "TXTDateSarresid").MiladiDate.Date);
        }

        [Fact]
        public void Saving_with_a_number_another_installment_holds_offers_the_next_number_and_keeps_the_window_open()
        {
            var cache = StoreInstallmentsNumbered5();
            var warnings = 0;
            using var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.OfType<FormCustom.FrmShowErrorMessage>().Where(f => f.Visible).ToList())
                {
                    warnings++;
                    ((Button)box.AcceptButton).PerformClick();
                }
            };
            timer.Start();
            Form[] windows =
            {
                new FRMAghsateM(cache.ContextGuid, null, null),
                new FRMAghsateSH(cache.ContextGuid, new AghsatShBusiness(cache.ContextGuid), null),
            };
            foreach (var window in windows)
            {
                Open(window);
                var number = Field<TextBox>(window, "TXTNumber");
                WaitFor(() => number.Text == "6");
                // The save's continuations run off the window's thread: the warning is shown through the window's
                // BeginInvoke and waited for with EndInvoke, which Mono (unlike .NET) does not run on the window's own
                // thread. The waits below run the window's messages.
                SynchronizationContext.SetSynchronizationContext(null);
                number.Text = "5";
                Field<Button>(window, "BTNOK").PerformClick();
                WaitFor(() => number.Text == "6");
                // A close with OK would follow the new number; it is given a second.
                WaitFor(() => window.DialogResult == DialogResult.OK, 1000);

                Assert.Equal("6", number.Text);
                Assert.NotEqual(DialogResult.OK, window.DialogResult);
                Assert.True(window.Visible);
                window.Close();
            }
            Assert.Equal(2, warnings);
        }
    }
}
