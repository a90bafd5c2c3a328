/*
 * Imports a person through the helper shared with the person window tests and stores that
 * customer's id as the settings' walk-in list. It then loads the customers settings page, waits
 * for the walk-in grid to fill, and fetches the page back into the same settings object. After the
 * round trip, the id must still be in the list.
 */
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Setting.Setting.Forms;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using Xunit;
using static AccountingUi.Tests.PersonWindowTests;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The walk-in customers list of the customers settings page.</summary>
    public class WalkInCustomerListTests
    {
        [Fact]
        public void Opening_and_saving_the_customers_page_keeps_the_stored_walk_in_customer()
        {
            var (cache, walkIn) = ImportPerson();
            var setting = new AccGlobalSettings();
            setting.Customers.CustomerMotefaregheGuidList = walkIn.Customer.Guid.ToString();

            using var page = new frm18_CustomersSetting(cache.ContextGuid, setting, new UserSettings());
            _ = page.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(page));
            page.Show();
            Run(page.LoadDataAsync(CancellationToken.None));
            var grid = Field<DataGridView>(page, "DGCustomerMotafareghe");
            WaitFor(() => grid.RowCount > 0);
            Run(page.FetchDataAsync(CancellationToken.None));

            // Contains checks a substring, so other ids the page writes into the list do not fail
            // the test.
            Assert.Contains(walkIn.Customer.Guid.ToString(), setting.Customers.CustomerMotefaregheGuidList);
        }
    }
}
