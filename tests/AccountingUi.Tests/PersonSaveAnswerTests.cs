/*
 * Checks that answering No to the person window's same-name warning saves nothing and leaves the
 * window open. The test first saves a customer through the Excel import, then fills a new person
 * window with the same name and family in the same group. A timer answers each question box with
 * its cancel button, and after save is clicked the test waits for the save to end before checking
 * the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Customers;
using AccountingUi.Customers.Customers;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The person window's save when the user answers its questions No.</summary>
    public class PersonSaveAnswerTests
    {
        [Fact]
        public void Answering_No_to_the_same_name_warning_keeps_the_person_window_open_and_saves_nothing()
        {
            // The person group and the customer group are set up just as in the kiosk tests,
            // because the new customer needs a group.
            var cache = Run(LocalStore.OpenAsync());
            var tafsilGroup = new TafsilGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "اشخاص", CodeMin = 1, CodeMax = 999, Status = true };
            Assert.False(Run(tafsilGroup.SaveAsync(EnSystem.Global, false, new List<Guid>())).HasError);
            var group = new CusGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "مشتریان", Status = true, TafsilGroupGuid = tafsilGroup.Guid };
            Assert.False(Run(group.SaveAsync(EnSystem.Accounting, false, 0)).HasError);
            var saved = new Excel_Customers(cache.ContextGuid);
            saved.Customer.Name = "علی";
            saved.Customer.Family = "رضایی";
            saved.Customer.GroupGuid = group.Guid;
            // No numbers are saved; only the name and family matter for the warning.
            Assert.False(Run(saved.SaveAsync(new List<TafsilNumberBusiness>(), CancellationToken.None)).HasError);

            using var window = new frmCustomerNewMaster(cache.ContextGuid, null);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            // Reads a private control of the window by its field name.
            T Field<T>(string name) => (T)window.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(window);
            var groups = Field<ComboBox>("cmb_group");
            // The group list fills after the window opens, and setting SelectedValue before the
            // items exist would select nothing.
            WaitFor(() => groups.Items.Count > 0);
            groups.SelectedValue = group.Guid;
            Field<Control>("txt_name").Text = "علی";
            // Name and family match the saved customer's, which is what brings up the warning.
            Field<Control>("TXTFamily").Text = "رضایی";

            var answered = false;
            // This timer is not in a using, so it is disposed by hand once the wait ends.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Every visible question box is answered, since the save may ask more than once;
                // ToList copies the list before closing forms change it.
                foreach (var box in Application.OpenForms.OfType<FrmShowErrorMessage>().Where(f => f.Visible).ToList())
                {
                    answered = true;
                    ((Button)box.CancelButton).PerformClick();
                }
            };
            timer.Start();
            var save = Field<Button>("btn_sabt");
            save.PerformClick();
            // Save enabled again means the save has finished. The wait gives up after 10000 ms.
            WaitFor(() => answered && (save.Enabled || window.IsDisposed), 10000);
            timer.Dispose();

            Assert.True(answered);
            Assert.NotEqual(DialogResult.OK, window.DialogResult);
            Assert.False(window.IsDisposed);
            // The lookup is given the name, the family and the first customer's Guid; a null
            // result is taken to mean no second customer was saved.
            Assert.Null(Run(CusBusiness.GetByNameAsync(cache.ContextGuid, "علی", "رضایی", saved.Customer.Guid)));
        }
    }
}
