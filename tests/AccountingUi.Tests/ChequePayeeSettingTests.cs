/*
 * Opens the cheque print settings page over user settings whose stored payee is fixed text, then
 * loads it and checks that the text reaches the payee box. The test switches to the dynamic-payee
 * radio button and fetches the page back into the settings. The stored fixed payee must then be an
 * empty string.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Setting.Setting.Forms;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The cheque print settings page: the payee written on the cheque.</summary>
    public class ChequePayeeSettingTests
    {
        [Fact]
        public void Choosing_the_payee_by_account_party_over_a_stored_fixed_payee_saves_it()
        {
            var cache = Run(LocalStore.OpenAsync());
            var cashier = new UserSettings();
            cashier.Checks.DarVajhe = "حامل";
            using var page = new frm07_ChequePrint(cache.ContextGuid, new AccGlobalSettings(), cashier);
            _ = page.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(page));
            page.Show();
            // LoadDataAsync fills the page from the settings, and the wait below confirms that the
            // fixed payee reached txtDarVajh.
            Run(page.LoadDataAsync(CancellationToken.None));
            var payee = (TextBox)page.Controls.Find("txtDarVajh", true).Single();
            WaitFor(() => payee.Text == "حامل");

            ((RadioButton)page.Controls.Find("rbtnDynamicDarVajh", true).Single()).Checked = true;
            // FetchDataAsync writes the page's choices back into cashier.Checks, which the
            // assertion then reads.
            Run(page.FetchDataAsync(CancellationToken.None));

            Assert.Equal("", cashier.Checks.DarVajhe);
        }
    }
}
