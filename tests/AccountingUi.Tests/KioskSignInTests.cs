/*
 * Checks the kiosk's sign-in windows and its order window against a fresh local cache. Each test
 * opens its own cache and saves its data through the business classes, so no test shares state
 * with another. It then opens a window with Open, drives it by clicking, typing or setting text,
 * and waits with WaitFor until the window's DialogResult, a label or a panel changes, since the
 * windows reach their results in async handlers. SaveCustomer supplies the one customer, holding a
 * mobile number, a user name and a password, that the sign-ins look up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Customers;
using AccountingUi.Kiosk.DarkMode.Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The kiosk's sign-in screen and its two sign-in windows over the year's local cache.</summary>
    public class KioskSignInTests
    {
        /// <summary>
        /// Single throws when the name matches no control or several anywhere in the tree, so a
        /// renamed or duplicated control fails the test here rather than later.
        /// </summary>
        private static T Find<T>(Control window, string name) where T : Control => (T)window.Controls.Find(name, true).Single();

        /// <summary>
        /// Shows the window with its handlers' continuations sent to its own thread, whose messages the waits run: its
        /// controls' handles are made first, as making one installs Mono's context again.
        /// </summary>
        private static void Open(Form window)
        {
            // Reading Handle creates the native window, and the recursion does this depth first
            // for every child.
            void MakeHandles(Control control)
            {
                _ = control.Handle;
                foreach (Control child in control.Controls) MakeHandles(child);
            }
            MakeHandles(window);
            // This is set after every handle exists, so it is the context in force when Show
            // raises the window's load and its awaits capture it.
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
        }

        /// <summary>
        /// Label has no PerformClick, so the protected OnClick is called through reflection. It
        /// raises Click on this thread just as a user's click would.
        /// </summary>
        private static void Click(Control label) => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(label, new object[] { EventArgs.Empty });

        /// <summary>A customer "علی رضایی" with mobile 9121234567, user name "ali" and password "1234", saved as the Excel import saves one.</summary>
        private static (ClsCache cache, Guid customer) SaveCustomer()
        {
            // Run waits on this thread for the cache, so every business object below works against
            // the same ContextGuid.
            var cache = Run(LocalStore.OpenAsync());
            // The person group, with codes 1 to 999, is saved first because the customer group
            // below points to it through TafsilGroupGuid.
            var tafsilGroup = new TafsilGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "اشخاص", CodeMin = 1, CodeMax = 999, Status = true };
            Assert.False(Run(tafsilGroup.SaveAsync(EnSystem.Global, false, new List<Guid>())).HasError);
            var group = new CusGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "مشتریان", Status = true, TafsilGroupGuid = tafsilGroup.Guid };
            Assert.False(Run(group.SaveAsync(EnSystem.Accounting, false, 0)).HasError);
            var import = new Excel_Customers(cache.ContextGuid);
            import.Customer.Name = "علی";
            import.Customer.Family = "رضایی";
            import.Customer.GroupGuid = group.Guid;
            import.Customer.User = "ali";
            import.Customer.Password = "1234";
            // The mobile number is stored without its leading zero. The keypad test types
            // 09121234567 and still expects this customer, so the lookup has to match the two
            // forms.
            var numbers = new List<TafsilNumberBusiness> { new TafsilNumberBusiness(cache.ContextGuid) { Title = "همراه", OriginalNumber = 9121234567, CalcedNumber = 9121234567, Ordinal = 1 } };
            var saved = Run(import.SaveAsync(numbers, CancellationToken.None));
            // The save's own error text becomes the assertion message.
            Assert.False(saved.HasError, saved.GetErrorMessage());
            // The customer's Guid is read after the save, and the tests compare the window's
            // CustomerGuid with it.
            return (cache, import.Customer.Guid);
        }

        /// <summary>
        /// The same window class is run twice: once with the saved number, once with a number no
        /// customer has.
        /// </summary>
        [Fact]
        public void The_mobile_sign_in_finds_the_customer_of_a_number_typed_on_its_keypad_and_refuses_an_unknown_number()
        {
            var (cache, customer) = SaveCustomer();
            // Each digit clicks the one keypad button whose text is that digit, so the number
            // reaches txtNumber the way a user's taps put it there.
            void Type(Form window, string number)
            {
                foreach (var digit in number)
                    Find<TableLayoutPanel>(window, "pnlKeys").Controls.OfType<Button>().Single(b => b.Text == digit.ToString()).PerformClick();
            }

            using (var known = new frmKioskLoginWithNumber(cache.ContextGuid, AuthenticationType.Mobile))
            {
                Open(known);
                Type(known, "09121234567");
                Assert.Equal("09121234567", Find<TextBox>(known, "txtNumber").Text);
                Click(Find<Label>(known, "lblOk"));
                // The lookup finishes asynchronously on the window's thread, so the test waits for
                // OK before asserting.
                WaitFor(() => known.DialogResult == DialogResult.OK);
                Assert.Equal(DialogResult.OK, known.DialogResult);
                Assert.Equal(customer, known.CustomerGuid);
            }
            // 09350000000 belongs to no saved customer.
            using (var unknown = new frmKioskLoginWithNumber(cache.ContextGuid, AuthenticationType.Mobile))
            {
                Open(unknown);
                Type(unknown, "09350000000");
                var message = Find<Label>(unknown, "lblMessage");
                Click(Find<Label>(unknown, "lblOk"));
                // A refused number leaves DialogResult at None, so the wait is on the message
                // label being filled instead.
                WaitFor(() => message.Text != "");
                Assert.Contains("یافت نشد", message.Text);
                Assert.Equal(DialogResult.None, unknown.DialogResult);
                // CustomerGuid stays Guid.Empty when no customer is found.
                Assert.Equal(Guid.Empty, unknown.CustomerGuid);
            }
        }

        /// <summary>
        /// Both passwords are tried in one window, which checks that a refusal leaves the window
        /// usable for a second try.
        /// </summary>
        [Fact]
        public void The_user_name_sign_in_accepts_the_customers_password_and_refuses_a_wrong_one()
        {
            var (cache, customer) = SaveCustomer();
            using var window = new frmKioskLoginWithPassword(cache.ContextGuid, AuthenticationType.UserName);
            Open(window);
            var password = Find<TextBox>(window, "txtPassword");
            var message = Find<Label>(window, "lblMessage");
            Find<TextBox>(window, "txtUserName").Text = "ali";
            // 4321 is not the saved password 1234.
            password.Text = "4321";
            Click(Find<Label>(window, "lblOk"));
            WaitFor(() => message.Text != "");
            Assert.Equal("اطلاعات ورود صحیح نمی باشد", message.Text);
            // A refusal empties the password box and keeps the window open.
            Assert.Equal("", password.Text);
            Assert.Equal(DialogResult.None, window.DialogResult);

            password.Text = "1234";
            Click(Find<Label>(window, "lblOk"));
            WaitFor(() => window.DialogResult == DialogResult.OK);
            Assert.Equal(customer, window.CustomerGuid);
        }

        /// <summary>
        /// The card is linked to the customer by CusGuid and carries its own password, separate
        /// from the customer's.
        /// </summary>
        [Fact]
        public void The_card_sign_in_accepts_an_active_cards_password_and_refuses_a_blocked_card()
        {
            var (cache, customer) = SaveCustomer();
            // Status is not set here, and with that state the first sign-in below is expected to
            // succeed.
            var card = new EntityCache.Business.Customers.CusCardBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), CusGuid = customer, CardName = "طلایی", CardNo = "6037991122334455", Pass = "9876" };
            Assert.False(Run(card.SaveAsync(EnSystem.Accounting)).HasError);
            // Each call opens a fresh window and waits for either result, because the second call
            // is expected to fail.
            DialogResult SignIn()
            {
                using var window = new frmKioskLoginWithPassword(cache.ContextGuid, AuthenticationType.Card);
                Open(window);
                Assert.Equal("[شماره کارت]", Find<Label>(window, "lblUserName").Text);
                Find<TextBox>(window, "txtUserName").Text = "6037991122334455";
                Find<TextBox>(window, "txtPassword").Text = "9876";
                var message = Find<Label>(window, "lblMessage");
                Click(Find<Label>(window, "lblOk"));
                WaitFor(() => window.DialogResult == DialogResult.OK || message.Text != "");
                // CustomerGuid is the customer only on OK, and Guid.Empty otherwise.
                Assert.Equal(window.DialogResult == DialogResult.OK ? customer : Guid.Empty, window.CustomerGuid);
                return window.DialogResult;
            }
            Assert.Equal(DialogResult.OK, SignIn());

            // Saving the same card again with Status false blocks it, and the same number and
            // password are then refused.
            card.Status = false;
            Assert.False(Run(card.SaveAsync(EnSystem.Accounting)).HasError);
            Assert.Equal(DialogResult.None, SignIn());
        }

        [Fact]
        public void The_sign_in_screen_greys_out_and_disables_each_method_the_kiosk_settings_turn_off()
        {
            var cache = Run(LocalStore.OpenAsync());
            // Only card and mobile are turned off; the code and user-name methods keep the
            // settings' defaults.
            var setting = new KioskSettings { AuthorizeByCard = false, AuthorizeByMobile = false };
            Assert.False(Run(LocalSettingBusiness.SetKioskSettingsAsync(cache.ContextGuid, setting)).HasError);
            using var window = new frmKioskSelectAuthentication(cache.ContextGuid, null);
            Open(window);
            var card = Find<DevComponents.DotNetBar.PanelEx>(window, "pnlCardMaster");
            // The settings are applied after the window opens, so the test waits until the card
            // panel turns off.
            WaitFor(() => !card.Enabled);
            Assert.False(card.Enabled);
            Assert.Equal(System.Drawing.Color.Gray, card.Style.BackColor1.Color);
            Assert.False(Find<Control>(window, "pnlMobileMaster").Enabled);
            // The code and user-name panels stay enabled because their settings were left on.
            Assert.True(Find<Control>(window, "pnlCodeMaster").Enabled);
            Assert.True(Find<Control>(window, "pnlUserNameMaster").Enabled);
            Assert.False(window.IsScaleOrder);
        }

        [Fact]
        public void The_order_window_opens_a_new_order_on_the_signed_in_customers_account_under_the_kiosks_menu_title()
        {
            var (cache, customer) = SaveCustomer();
            // The kiosk settings are saved before the window opens, so its load reads this menu
            // title.
            Assert.False(Run(LocalSettingBusiness.SetKioskSettingsAsync(cache.ContextGuid, new KioskSettings { MenuTitle = "صبحانه" })).HasError);
            using var window = new frmKioskOrder(cache.ContextGuid, customer, null, false);
            Open(window);
            var sum = Find<Label>(window, "lblSum");
            // An empty lblSum means the load has not yet filled the window.
            WaitFor(() => sum.Text != "");
            Assert.Equal("صبحانه", Find<Label>(window, "lblTitle").Text);
            Assert.Equal(customer, window.Order.TafsilGuid);
            // A new order has no lines, so its sum shows 0.
            Assert.Equal("0", sum.Text);
        }
    }
}
