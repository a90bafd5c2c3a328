/*
 * Checks that two placeholder buttons in the settings window add their placeholders to the focused
 * SMS template box. The test opens the window and selects each tab page on the way up from the
 * box, so the box can take focus. It then focuses the box, empties it and clicks the buttons in
 * turn.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Setting;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The settings window's SMS templates: the placeholder buttons beside the due-date messages.</summary>
    public class SmsPlaceholderButtonTests
    {
        [Fact]
        public void The_shop_phone_and_shop_title_buttons_insert_their_own_placeholders()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var window = new FrmSettings(cache.ContextGuid, null);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            var template = (TextBox)window.Controls.Find("TXTCheckM_Payamak", true).Single();
            // A control on a tab page that is not selected is not visible and cannot take focus,
            // so every enclosing tab is selected first.
            for (Control c = template; c != null; c = c.Parent)
                if (c is TabPage page)
                    ((TabControl)page.Parent).SelectedTab = page;
            template.Select();
            WaitFor(() => template.Focused);
            Assert.True(template.Focused);
            // The box is emptied so the expected text is exactly the inserted placeholders.
            template.Text = "";

            ((Button)window.Controls.Find("btnPayamakSarresid_CompanyTel", true).Single()).PerformClick();
            Assert.Equal("[تلفن فروشگاه]", template.Text);
            ((Button)window.Controls.Find("btnPayamakSarresid_CompanyName", true).Single()).PerformClick();
            // The second placeholder follows the first instead of replacing it.
            Assert.Equal("[تلفن فروشگاه][عنوان فروشگاه]", template.Text);
        }
    }
}
