/*
 * Drives the person windows against a local cache opened by each test, every test starting from a
 * person that ImportPerson saves through the Excel import. Window tests create the window's
 * handle, install a WindowContext over it as the thread's synchronization context and show it, so
 * the window's asynchronous loads resume on this thread while WaitFor polls for their results.
 * Controls are reached by name through Controls.Find, or through Field's reflection when they are
 * private fields. Modal dialogs and error boxes are answered by WinForms timers, which tick inside
 * the dialogs' own message loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Customers;
using AccountingUi.Customers.Customers;
using AccountingUi.Sell_.Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The person windows over the year's local cache: the Excel import, the caller-ID action and the quick entry.</summary>
    public class PersonWindowTests
    {
        /// <summary>A saved person "علی رضایی" with mobile 9121234567 and phone 2188776655, as the Excel import stores one.</summary>
        internal static (ClsCache cache, Excel_Customers import) ImportPerson()
        {
            // Each call opens its own cache, and its ContextGuid is passed to every business
            // object so they all write into that store.
            var cache = Run(LocalStore.OpenAsync());
            // A tafsil group with status on and a code range of 1 to 999 is saved first, because
            // the customer group below points at it through TafsilGroupGuid.
            var tafsilGroup = new TafsilGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "اشخاص", CodeMin = 1, CodeMax = 999, Status = true };
            // Any save error stops the test here rather than at a later, less telling assertion.
            Assert.False(Run(tafsilGroup.SaveAsync(EnSystem.Global, false, new List<Guid>())).HasError);
            // The customer group is saved under the accounting system, and the imported person is
            // placed in it through GroupGuid.
            var group = new CusGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "مشتریان", Status = true, TafsilGroupGuid = tafsilGroup.Guid };
            Assert.False(Run(group.SaveAsync(EnSystem.Accounting, false, 0)).HasError);
            // Only name, family, address and group are set; the person's Guid is left to the save,
            // and the first test checks that it was given one.
            var import = new Excel_Customers(cache.ContextGuid);
            import.Customer.Name = "علی";
            import.Customer.Family = "رضایی";
            import.Customer.Address1 = "تهران";
            import.Customer.GroupGuid = group.Guid;
            // Two numbers in ordinal order, each with equal original and calculated values; later
            // tests look the person up by the first of them.
            var numbers = new List<TafsilNumberBusiness>
            {
                new TafsilNumberBusiness(cache.ContextGuid) { Title = "همراه", OriginalNumber = 9121234567, CalcedNumber = 9121234567, Ordinal = 1 },
                new TafsilNumberBusiness(cache.ContextGuid) { Title = "ثابت", OriginalNumber = 2188776655, CalcedNumber = 2188776655, Ordinal = 2 },
            };
            // The numbers are handed to the save rather than set on the person, and a failed
            // result's message is passed to the assertion.
            var saved = Run(import.SaveAsync(numbers, CancellationToken.None));
            Assert.False(saved.HasError, saved.GetErrorMessage());
            // The cache is returned with the import so callers reach the saved person through
            // import.Customer.
            return (cache, import);
        }

        /// <summary>
        /// Builds the access object that frmCustomerNumberAction takes, with a new AccessLevel and
        /// an empty list of active packages.
        /// </summary>
        private static AccountingDal.Access.Accounting.clsPrimaryAccess Access() => new AccountingDal.Access.Accounting.clsPrimaryAccess(
            new AccountingDal.Access.MenuAccessConfig { UserAccess = new PacketParser.Access.AccessLevel(), ActivePackages = new List<PacketParser.Entities.Package>() });

        [Fact]
        public void The_Excel_import_saves_its_person_under_a_new_Guid_with_the_rows_numbers_and_reports_a_person_without_a_name()
        {
            var (cache, import) = ImportPerson();
            Assert.NotEqual(Guid.Empty, import.Customer.Guid);
            var numbers = Run(TafsilNumberBusiness.GetAsync(cache.ContextGuid, import.Customer.Guid));
            // Sorting the stored numbers descending puts 9121234567 before 2188776655, so the
            // check does not depend on the order the store returns them in.
            Assert.Equal(new long[] { 9121234567, 2188776655 }, numbers.Select(q => q.OriginalNumber).OrderByDescending(q => q));

            // A new import whose person has no name is saved with no numbers; the save must return
            // an error whose message contains the name prompt.
            var nameless = new Excel_Customers(cache.ContextGuid);
            var res = Run(nameless.SaveAsync(new List<TafsilNumberBusiness>(), CancellationToken.None));
            Assert.True(res.HasError);
            Assert.Contains("نام مشتری را وارد نمایید", res.GetErrorMessage());
        }

        [Fact]
        public void The_caller_ID_action_shows_the_person_of_a_known_number_for_editing_and_offers_adding_an_unknown_one()
        {
            var (cache, _) = ImportPerson();
            // The number is given with a leading zero while the mobile was stored without one, so
            // the test expects the window to match 09121234567 to the person stored under
            // 9121234567.
            using (var known = new frmCustomerNumberAction(cache.ContextGuid, null, "09121234567", Access()))
            {
                // Forces the handle into existence before the context over the window is installed
                // and the window is shown.
                _ = known.Handle;
                SynchronizationContext.SetSynchronizationContext(new WindowContext(known));
                known.Show();
                var name = known.Controls.Find("lblName", true).Single();
                // The label is filled asynchronously after Show, so the test polls until the full
                // name appears before asserting.
                WaitFor(() => name.Text == "علی رضایی");
                Assert.Equal("علی رضایی", name.Text);
                Assert.Equal("تهران", known.Controls.Find("lblAddress", true).Single().Text);
                // For a known number, editing is enabled and adding is disabled.
                Assert.True(known.Controls.Find("btnEdit", true).Single().Enabled);
                Assert.False(known.Controls.Find("btnAddNew", true).Single().Enabled);
            }
            // A number no person has: the window is expected to disable editing, enable adding and
            // leave the name label at ---.
            using (var unknown = new frmCustomerNumberAction(cache.ContextGuid, null, "09350000000", Access()))
            {
                _ = unknown.Handle;
                SynchronizationContext.SetSynchronizationContext(new WindowContext(unknown));
                unknown.Show();
                var edit = unknown.Controls.Find("btnEdit", true).Single();
                // The wait is on the Edit button turning off rather than on the name, because for
                // an unknown number the name label shows only ---.
                WaitFor(() => !edit.Enabled);
                Assert.False(edit.Enabled);
                Assert.True(unknown.Controls.Find("btnAddNew", true).Single().Enabled);
                Assert.Equal("---", unknown.Controls.Find("lblName", true).Single().Text);
            }
        }

        [Fact]
        public void The_calendars_recipient_choice_opens_the_person_list_with_the_earlier_recipients_checked_and_returns_the_checked_ones()
        {
            var (cache, import) = ImportPerson();
            // The owner form gives the list dialog a parent and hosts the WindowContext under
            // which GetCustomerGuidListAsync runs.
            using var owner = new Form();
            _ = owner.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(owner));
            owner.Show();
            // The list is a modal dialog: a timer of its loop presses Select once the persons are listed.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            // Set inside the tick and asserted only after the dialog has closed.
            var checkedShown = false;
            // Bounds the wait: once 10 seconds have passed with the list open, the tick stops the
            // timer and closes the list, so a list that never fills cannot hold the modal loop
            // forever.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            timer.Tick += (s, e) =>
            {
                // On early ticks the list or its grid may not exist yet; the null-conditional
                // lookups let the tick return and try again.
                var list = Application.OpenForms.OfType<FrmCustomerMainNew>().FirstOrDefault();
                var grid = list?.Controls.Find("DGrid", true).OfType<DataGridView>().FirstOrDefault();
                if (list != null && watch.ElapsedMilliseconds > 10000)
                {
                    timer.Stop();
                    list.Close();
                }
                // An empty grid means the persons are not listed yet; the tick returns and checks
                // again 200 ms later.
                if (grid == null || grid.Rows.Count == 0)
                    return;
                // Stopping first keeps a later tick from pressing Select a second time while the
                // dialog closes.
                timer.Stop();
                // Each listed row's DGChecked cell must hold true for the earlier recipients to
                // count as shown checked.
                checkedShown = grid.Rows.Cast<DataGridViewRow>().All(r => true.Equals(r.Cells["DGChecked"].Value));
                ((FormCustom.UC.UcButtons)list.Controls.Find("BTNSelect", true).Single()).PerformClick();
            };
            // Started before the call, because the call does not return until the modal list has
            // closed.
            timer.Start();
            // The earlier recipients are the imported person and a random Guid that matches no
            // person.
            var chosen = Run(new AccountingUi.Assistance.CalendarAggregator().GetCustomerGuidListAsync(cache.ContextGuid,
                new List<Guid> { import.Customer.Guid, Guid.NewGuid() }, owner, CancellationToken.None));
            timer.Dispose();

            // A recipient no longer in the list drops out: the choice is what the list had checked.
            Assert.True(checkedShown);
            Assert.Equal(new[] { import.Customer.Guid }, chosen);
        }

        [Fact]
        public void Typing_a_family_in_the_quick_entry_shows_the_person_already_saved_under_that_name()
        {
            var (cache, _) = ImportPerson();
            using var quick = new frmCustomerQuick(cache.ContextGuid);
            _ = quick.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(quick));
            // The user types once the window's load has ended: its busy box goes, after the load has written the
            // (empty) name and family of the new person, and the focus moves to the code.
            var loaded = new TaskCompletionSource<bool>();
            // Removal of the pnlWaiter panel marks the end of the load; TrySetResult also
            // tolerates the event arriving more than once.
            quick.ControlRemoved += (s, e) => { if (e.Control.Name == "pnlWaiter") loaded.TrySetResult(true); };
            quick.Show();
            // Blocks until the load has ended, so the name typed next is not overwritten by the
            // empty values the load writes.
            Run(loaded.Task);
            // The panel that lists persons already saved under the typed name.
            var panel = quick.Controls.Find("UcName_Family1", true).OfType<AccountingUi.Customers.Customers.UC.UCName_Family>().Single();
            quick.Controls.Find("txt_name", true).Single().Text = "علی";
            // The panel follows what the user types: the family box reacts only while it has the focus.
            var family = quick.Controls.Find("TXTFamily", true).Single();
            // Activating the window first lets Focus move the focus to the family box, and the
            // wait confirms that it did.
            quick.Activate();
            family.Focus();
            WaitFor(() => family.Focused);
            family.Text = "رضایی";
            // The matching person is expected as a label with name and family joined by a space.
            WaitFor(() => panel.Visible && panel.Controls.OfType<Label>().Any(q => q.Text == "علی رضایی"));
            Assert.True(panel.Visible);
            Assert.Contains(panel.Controls.OfType<Label>(), q => q.Text == "علی رضایی");

            // Clearing the family is expected to hide the panel again.
            family.Text = "";
            WaitFor(() => !panel.Visible);
            Assert.False(panel.Visible);
        }

        [Fact]
        public void The_person_window_opens_a_saved_person_with_its_name_address_and_numbers()
        {
            var (cache, import) = ImportPerson();
            // The person is reloaded from the store rather than taken from the import object, so
            // the window shows what was saved.
            var person = Run(CusBusiness.GetAsync(cache.ContextGuid, import.Customer.Guid));
            using var window = new FrmCustomerNew(cache.ContextGuid, person);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            var grid = window.Controls.Find("DGrid", true).OfType<DataGridView>().Single();
            // The address and the numbers grid fill asynchronously; both are awaited, with the
            // grid needing at least the two saved numbers.
            WaitFor(() => window.Controls.Find("txt_address_work", true).Single().Text == "تهران" && grid.Rows.Count >= 2);
            Assert.Equal("علی", window.Controls.Find("txt_name", true).Single().Text);
            Assert.Equal("رضایی", window.Controls.Find("TXTFamily", true).Single().Text);
            // The RBHaghighi choice is expected to be checked for the imported person.
            Assert.True(((RadioButton)window.Controls.Find("RBHaghighi", true).Single()).Checked);
            // The number cell is compared as text through ToString, and a cell whose value is null
            // is passed over by ?..
            Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => "9121234567".Equals(r.Cells["dg_Number"].Value?.ToString()));
        }

        /// <summary>
        /// Reads a private instance field of the window by reflection; a missing name makes
        /// GetField return null, so GetValue throws, and a field of another type fails the cast.
        /// </summary>
        internal static T Field<T>(Form window, string name) => (T)window.GetType()
            .GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(window);

        [Fact]
        public void A_mobile_typed_in_the_person_windows_numbers_is_saved_with_the_new_person()
        {
            var (cache, import) = ImportPerson();
            // Opened with null for a new person.
            using var window = new frmCustomerNewMaster(cache.ContextGuid, null);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            var group = Field<ComboBox>(window, "cmb_group");
            // The group combo fills asynchronously; once it has items, its selection is set to the
            // group that ImportPerson saved.
            WaitFor(() => group.Items.Count > 0);
            group.SelectedValue = import.Customer.GroupGuid;
            Field<Control>(window, "txt_name").Text = "مریم";
            Field<Control>(window, "TXTFamily").Text = "احمدی";
            var numbers = Field<Control>(window, "ucNumbers").Controls.OfType<DataGridView>().Single();
            // The number goes into cell 1 of the first row; BeginEdit(true) opens its editing
            // control, whose text is then set.
            numbers.CurrentCell = numbers.Rows[0].Cells[1];
            numbers.BeginEdit(true);
            numbers.EditingControl.Text = "09121234567";

            // Each error box is recorded as its title and the text of its text boxes, and the
            // record becomes the failure message if the number was not stored.
            var shown = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Every visible error box is read and then closed through its accept button, so
                // the save's flow can continue past it.
                foreach (var box in Application.OpenForms.OfType<FormCustom.FrmShowErrorMessage>().Where(f => f.Visible).ToList())
                {
                    shown.Add(box.Text + ": " + string.Join(" ", box.Controls.OfType<TextBox>().Select(t => t.Text)));
                    ((Button)box.AcceptButton).PerformClick();
                }
            };
            timer.Start();
            Field<Button>(window, "btn_sabt").PerformClick();
            var saved = new List<TafsilNumberBusiness>();
            // Polls the store for up to 10000 ms for numbers under the Guid the window gave the
            // new person.
            WaitFor(() => (saved = Run(TafsilNumberBusiness.GetAsync(cache.ContextGuid, window.Str.Guid))).Count > 0, 10000);
            // The save goes on to the group's account (none here, so it ends in an error box): its end is
            // awaited, or its box would show in the next test's window.
            WaitFor(() => window.DialogResult == DialogResult.OK || shown.Count > 0, 10000);
            timer.Dispose();
            // Exactly one number must be stored for the new person.
            Assert.True(saved.Count == 1, string.Join("\n", shown));
            // The typed 09121234567 is expected to be stored as 9121234567.
            Assert.Equal(9121234567, saved[0].OriginalNumber);
        }
    }
}
