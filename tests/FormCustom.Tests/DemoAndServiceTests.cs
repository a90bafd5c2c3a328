/*
 * Runs the licence checks with no dongle attached. Demo.IsDemo reports the missing lock,
 * CLSActivation.ApplicationType gives a level for empty serials, FRMDemo's trial button depends on
 * the date stored in the registry record, and CheckActivation_Accounting is driven end to end with
 * a timer answering its modal windows. Tests that change a package's registry record read its
 * stored value first and restore it in finally, or delete the value when the read gave nothing. A
 * last test checks how DataBaseAction reads the sign-in mode from a connection string.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BackUpDLL;
using JALLEDEX;
using PacketParser.Entities;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>The no-dongle start (Demo, its trial window and the tier it gives) and the connection-string check the service installer makes.</summary>
    public class DemoAndServiceTests
    {
        [Fact]
        public void Demo_WithoutADongle_RunsAsDemo()
        {
            // A null first argument means no dongle: the package runs as demo, and the error code
            // and description are left on Demo's static fields.
            var ret = Demo.IsDemo(null, Package.Accounting);
            Assert.True(ret.value);
            Assert.Equal("1", Demo.TinyErrCode);
            Assert.Equal("قفل سخت افزاری پیدا نشد", Demo._tinyErrDesc);
        }

        [Fact]
        public void NetworkLockAnswer_WithNoSerialOnADemoMachine_GivesTheTierTheMainWindowReads()
        {
            // The network path's level goes to FRMMain's access update, which knows the four Foroshgahi/Jame tiers.
            Assert.True(Demo.IsDemo(null, Package.Accounting).value);
            // With all three serials empty, the expected level is ForoshgahiPishrafteh, not none.
            Assert.Equal(Level_Accounting.ForoshgahiPishrafteh, CLSActivation.ApplicationType("", "", "", null).value);
        }

        [Fact]
        public void DemoWindow_OffersTheTrialOnlyWhileItsDaysLast()
        {
            var package = Package.Scale;
            // The stored registry value, kept so the finally block can put it back.
            var saved = RegistryObject.ReadRegistryKey(package).value;
            try
            {
                var record = CLSRegistry.GetRegObject(package).value;
                // SetX12mx gets a date DemoDaysCount + 5 days in the past; with it, FRMDemo is
                // expected to disable BtnDemo.
                record.SetX12mx(DateTime.Now.Date.AddDays(-(Demo.DemoDaysCount + 5)), package);
                using (var expired = new FRMDemo("", package))
                    Assert.False(expired.Controls.Find("BtnDemo", true).Single().Enabled);
                // With today's date instead, the same button is expected to be enabled.
                record.SetX12mx(DateTime.Now.Date, package);
                using (var fresh = new FRMDemo("", package))
                    Assert.True(fresh.Controls.Find("BtnDemo", true).Single().Enabled);
            }
            finally
            {
                // When the read gave "", nothing was stored before, so the value the test created
                // is deleted rather than overwritten.
                if (saved == "")
                    using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Telvebex", true))
                        key?.DeleteValue(package.ToString(), false);
                else
                    RegistryObject.WriteRegistryKey(saved, package);
            }
        }

        /// <summary>
        /// The main window's check with no dongle: the old network lock's window is cancelled, the brand sites
        /// cannot be opened here (no browser), and the trial, taken, gives the advanced level.
        /// </summary>
        [Fact]
        public async Task AccountingCheck_WithoutADongle_OffersTheTrialEvenWhereNoBrowserOpens()
        {
            var package = Package.Accounting;
            var saved = RegistryObject.ReadRegistryKey(package).value;
            // The record is set to today's date with the demo flag off, so the check does not
            // start from the state an earlier test left.
            var record = CLSRegistry.GetRegObject(package).value;
            record.SetX12mx(DateTime.Now.Date, package);
            record.SetIsDemo(false, package);
            // The level is static and shared between tests, so it is reset to NotStart here and
            // again in finally.
            CheckActivation.CheckActivationAccounting = Level_Accounting.NotStart;
            // The check opens modal windows that would block it; this Windows Forms timer ticks on
            // the UI thread every 100 ms, inside their message loop, and closes each modal form it
            // finds.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            var trialOffered = false;
            timer.Tick += (s, e) =>
            {
                foreach (var window in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList())
                {
                    trialOffered |= window is FRMDemo;
                    // FRMDemo is answered OK, which takes the trial; any other modal window is
                    // cancelled.
                    window.DialogResult = window is FRMDemo ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
                }
            };
            try
            {
                using var owner = new FormCustom.Froms.LkManage.LkUiFactory("licence-test");
                // The owner is shown before the check so its windows have a parent, and the timer
                // starts only now.
                owner.Show();
                timer.Start();
                var ret = await CheckActivation.CheckActivation_Accounting(ENSource.Desktop, "licence-test", owner);
                Assert.True(trialOffered);
                // The trial, once taken, gives the advanced retail level.
                Assert.Equal(Level_Accounting.ForoshgahiPishrafteh, ret.value);
            }
            finally
            {
                timer.Dispose();
                CheckActivation.CheckActivationAccounting = Level_Accounting.NotStart;
                // Restores the registry value the same way as the trial window test.
                if (saved == "")
                    using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Telvebex", true))
                        key?.DeleteValue(package.ToString(), false);
                else
                    RegistryObject.WriteRegistryKey(saved, package);
            }
        }

        [Fact]
        public async Task DataBaseAction_TellsTheSignInMode()
        {
            // Integrated Security=True is expected to read as Windows sign-in, while a user ID
            // with a password reads as SQL Server sign-in.
            Assert.Equal(EnSqlAuthenticationMode.WindowsAuthentication,
                await DataBaseAction.Instance.GetSqlAuthenticationModeAsync("Data Source=.;Initial Catalog=A;Integrated Security=True"));
            Assert.Equal(EnSqlAuthenticationMode.SqlServerAuthentication,
                await DataBaseAction.Instance.GetSqlAuthenticationModeAsync("Data Source=.;Initial Catalog=A;User ID=sa;Password=x"));
        }
    }
}
