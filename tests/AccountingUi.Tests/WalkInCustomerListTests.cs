using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Customers;
using AccountingUi.Setting.Setting.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The walk-in customers list of the customers settings page.</summary>
    public class WalkInCustomerListTests
    {
        [Fact]
        public void Opening_and_saving_the_customers_page_keeps_the_stored_walk_in_customer()
        {
            var cache = Run(LocalStore.OpenAsync());
            var tafsilGroup = new TafsilGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "اشخاص", CodeMin = 1, CodeMax = 999, Status = true };
            Assert.False(Run(tafsilGroup.SaveAsync(EnSystem.Global, false, new List<Guid>())).HasError);
            var group = new CusGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "مشتریان", Status = true, TafsilGroupGuid = tafsilGroup.Guid };
            Assert.False(Run(group.SaveAsync(EnSystem.Accounting, false, 0)).HasError);
            var walkIn = new Excel_Customers(cache.ContextGuid);
            walkIn.Customer.Name = "مشتری";
            walkIn.Customer.Family = "متفرقه";
            walkIn.Customer.GroupGuid = group.Guid;
            Assert.False(Run(walkIn.SaveAsync(new List<TafsilNumberBusiness>(), CancellationToken.None)).HasError);
            var setting = new AccGlobalSettings();
            setting.Customers.CustomerMotefaregheGuidList = walkIn.Customer.Guid.ToString();

            using var page = new frm18_CustomersSetting(cache.ContextGuid, setting, new UserSettings());
            _ = page.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(page));
            page.Show();
            Run(page.LoadDataAsync(CancellationToken.None));
            var grid = (DataGridView)page.GetType().GetField("DGCustomerMotafareghe", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
            WaitFor(() => grid.RowCount > 0);
            Run(page.FetchDataAsync(CancellationToken.None));

            Assert.Contains(walkIn.Customer.Guid.ToString(), setting.Customers.CustomerMotefaregheGuidList);
        }
    }
}
