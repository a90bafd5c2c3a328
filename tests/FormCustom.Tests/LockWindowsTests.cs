/*
 * Checks three lock service windows. FRMPackages' key handler is called directly.
 * frmLockNotify.GetInstance keeps one window per context name and replaces one that was disposed.
 * frmLockSetting shows a saved LockClientSetting. The settings test changes the shared stored
 * setting, so it restores the earlier one in finally.
 */
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using FormCustom.Froms.LkManage;
using FormCustom.LockService.Class;
using FormCustom.LockService.Forms;
using PacketParser.Entities;
using PayamakUi.Forms.FRMOthers;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>The lock service's windows: its tray window per context, its settings window and the packages window.</summary>
    public class LockWindowsTests
    {
        [Fact]
        public void PackagesWindow_ClosesOnEscapeOnly()
        {
            using var packages = new FRMPackages("packages-test");
            packages.Show();
            // Calling the handler directly avoids sending real key messages; Tab must leave the
            // window open.
            packages.FRMPackages_KeyDown(packages, new KeyEventArgs(Keys.Tab));
            Assert.True(packages.Visible);
            packages.FRMPackages_KeyDown(packages, new KeyEventArgs(Keys.Escape));
            Assert.Equal(DialogResult.Cancel, packages.DialogResult);
            Assert.False(packages.Visible);
        }

        [Fact]
        public void TrayWindow_AClosedContextGetsANewOne_WhileOtherContextsKeepTheirs()
        {
            var first = frmLockNotify.GetInstance("tray-a");
            var other = frmLockNotify.GetInstance("tray-b");
            // Disposing tray-a's window must make the next GetInstance("tray-a") build a new one,
            // while tray-b's window stays registered.
            first.Dispose();
            var renewed = frmLockNotify.GetInstance("tray-a");
            try
            {
                Assert.NotSame(first, renewed);
                Assert.Same(other, frmLockNotify.GetInstance("tray-b"));
            }
            finally
            {
                renewed.Dispose();
                other.Dispose();
            }
        }

        [Fact]
        public void SettingsWindow_ShowsAStoredPortAbove9999_WithTheRestOfTheSetting()
        {
            var saved = LockClientSetting.GetSetting();
            try
            {
                // 12000 only shows if nudPort's Maximum allows it; setting NumericUpDown.Value
                // above Maximum throws.
                LockClientSetting.SetSettingAsync(new LockClientSetting("127.0.0.1", "10.0.0.5", 12000)).Wait();
                // The setting is stored by a task of its own: wait until it reads back.
                for (var i = 0; i < 200 && LockClientSetting.GetSetting()?.Port != 12000; i++)
                    System.Threading.Thread.Sleep(10);

                using var window = new frmLockSetting("lock-setting-test", ENSource.Accounting);
                window.Show();
                var port = (NumericUpDown)window.Controls.Find("nudPort", true).Single();
                var setUpIp = window.Controls.Find("lblSetUpIp", true).Single();
                var watch = Stopwatch.StartNew();
                // "---" is the label's text before the window fills it; pumping messages for up to
                // 10 seconds lets that fill run on this thread.
                while (setUpIp.Text == "---" && watch.ElapsedMilliseconds < 10000)
                    Application.DoEvents();

                Assert.Equal(12000m, port.Value);
                Assert.Equal("10.0.0.5", setUpIp.Text);
                window.Close();
            }
            finally
            {
                LockClientSetting.SetSettingAsync(saved ?? new LockClientSetting()).Wait();
            }
        }
    }
}
