/*
 * Holds two tests over a fresh local store. The first loads the user window's voucher and stock
 * page for a user whose sell access affects the voucher but not the stock card. It checks that the
 * sell control shows this, flips both flags, and checks that a fetch writes them back into the
 * same user. The second opens the new version pop-up, ticks its don't-show-again box, and raises a
 * click on its close picture. It then polls the stored version setting until that version appears
 * marked as ignored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.AutoUpdate.PopUp;
using AccountingUi.Setting.Setting.UserControls;
using AccountingUi.User.Forms.SubForms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The user window's voucher/stock page and the new-version pop-up, over the year's local cache.</summary>
    public class UserAndUpdateWindowTests
    {
        [Fact]
        public void The_users_voucher_and_stock_page_shows_and_writes_back_what_each_document_kind_affects()
        {
            var cache = Run(LocalStore.OpenAsync());
            var user = new UserAccBusiness(cache.ContextGuid);
            user.UserAccess.Sell.SanadAffective = true;
            user.UserAccess.Sell.KardexAffective = false;
            using var page = new frm12_UserSanadKardexInfo(cache.ContextGuid, user);
            _ = page.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(page));
            page.Show();
            // Run pumps messages while the load runs, so continuations posted through the window
            // context can finish.
            Run(page.LoadDataAsync(CancellationToken.None));
            var sell = page.Controls.Find("ucSellAffective", true).OfType<UcSanadAndKardexAffective>().Single();
            WaitFor(() => sell.SanadAffective);
            Assert.False(sell.Kardexffective);
            Assert.Equal("فروش", sell.Controls.OfType<Label>().Single().Text);

            sell.Kardexffective = true;
            sell.SanadAffective = false;
            // The fetch writes the controls' state into the user object that was passed to the
            // page, which is the object the assertions read.
            Run(page.FetchDataAsync(CancellationToken.None));

            Assert.True(user.UserAccess.Sell.KardexAffective);
            Assert.False(user.UserAccess.Sell.SanadAffective);
        }

        [Fact]
        public void Closing_the_new_version_pop_up_with_dont_show_again_stores_that_version_as_ignored()
        {
            var cache = Run(LocalStore.OpenAsync());
            // Beside the one package whose version the pop-up describes, GetInstance receives an
            // empty package list.
            var popUp = frmNewVersionPopUp.GetInstance(cache.ContextGuid,
                new SoftwarePackage { Version = "6.2.0", CreationDate = new DateTime(2026, 12, 15), Source = ENSource.Accounting },
                new List<SoftwarePackageModel>());
            popUp.Show();
            // The pop-up's handlers come back to its own thread's messages, which the waits below run.
            SynchronizationContext.SetSynchronizationContext(new WindowContext(popUp));
            var description = popUp.Controls.Find("lblDescription", true).Single();
            // The description is filled only after the pop-up shows, so the test waits for the
            // version text before checking the date text.
            WaitFor(() => description.Text.Contains("6.2.0"));
            Assert.Contains("1405/09/24", description.Text);

            ((FormCustom.UC.UcCheckBox)popUp.Controls.Find("chbDontShowAgain", true).Single()).Checked = true;
            var close = popUp.Controls.Find("picClose", true).Single();
            // Reflection calls the protected OnClick, which raises the picture's Click handlers
            // just as a user click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(close, new object[] { EventArgs.Empty });

            // Read (synchronously, as the windows' thread keeps running their messages) until the save has landed.
            PacketParser.Settings.Accounting.VersionUpdateSettings stored = null;
            // Each poll reads and parses the stored setting again, and the null-conditional counts
            // a null parse result as not yet saved.
            WaitFor(() => (stored = PacketParser.Settings.Accounting.VersionUpdateSettings.FromString(
                LocalSettingBusiness.Get(cache.ContextGuid, PacketParser.Settings.Accounting.VersionUpdateSettings.KeyName)))?.Version == "6.2.0");
            Assert.Equal("6.2.0", stored.Version);
            Assert.Equal(EnDialogResult.Ignore, stored.Resault);
        }
    }
}
