/*
 * Opens the distribution list detail window over an in-memory list and waits for its three loading
 * tasks. It then swaps in two sales as the sales binding source and presses the select-all menu
 * item. Private tasks, controls and the binding source are reached by reflection through Field.
 * The checks are that every sale is marked checked and every row of the sales grid is light blue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Report.TozieeList;
using EntityCache.Business;
using EntityCache.Business.Accounting.TozieList;
using Xunit;

namespace AccountingUi.Tests
{
    /// <summary>The distribution list (لیست توزیع) window, opened on a list made in memory.</summary>
    public class DistributionListTests
    {
        /// <summary>
        /// Reads a private instance field by name; a null from GetField surfaces as a
        /// NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        [Fact]
        public void Select_all_on_the_sales_tab_checks_and_marks_every_sale_of_the_list()
        {
            var cache = WindowWaits.Run(LocalStore.OpenAsync());
            var list = new TozieListBusiness(cache.ContextGuid) { Number = 7, DriverName = "Rahimi", CarNumber = "12 B 345" };
            using var frm = new FRMTozieeList_Detail(cache.ContextGuid, list, null);
            _ = frm.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(frm));
            frm.Show();
            // The window loads the list's sales, receipts and returns (none yet) before it is filled here.
            var loads = new[] { "_loadSellTask", "_loadReceptionTask", "_loadBackSellTask" }
                .Select(load => Field<TaskCompletionSource<bool>>(frm, load).Task).ToList();
            // Pumps messages for at least 20 rounds (about one second) and stops once all three
            // loads have finished, with a cap of 200 rounds, about ten seconds.
            for (var i = 0; i < 200 && (i < 20 || loads.Any(t => !t.IsCompleted)); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // Fails if the cap ran out before a load finished.
            Assert.All(loads, t => Assert.True(t.IsCompleted));
            // Once loaded, the driver box shows the list's driver.
            Assert.Equal("Rahimi", Field<TextBox>(frm, "TXTDriverName").Text);

            var sales = new List<OrderReportBusiness>
            {
                new OrderReportBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Id2 = 1, TotalSum = 1_500_000 },
                new OrderReportBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Id2 = 2, TotalSum = 250_000 },
            };
            // The data source is replaced after the loads have finished, so they cannot overwrite
            // these sales.
            Field<BindingSource>(frm, "SpOrderSellReportBindingSource").DataSource = sales;
            var tabs = Field<DevComponents.DotNetBar.TabControl>(frm, "TC1");
            Assert.Equal(new[] { "فاکتورهای فروش", "اسناد دریافت", "برگشت از فروش", "تسویه" }, tabs.Tabs.Select(t => t.Text));
            // Tab 0 is the sales tab, so select-all acts on the sales.
            Assert.Equal(0, tabs.SelectedTabIndex);

            Field<ToolStripMenuItem>(frm, "CMSelectAll").PerformClick();

            Assert.All(sales, sale => Assert.True(sale.IsChecked));
            var grid = Field<DataGridView>(frm, "DGSell");
            // Marking is checked through each row's default cell background colour.
            Assert.All(grid.Rows.Cast<DataGridViewRow>(), row => Assert.Equal(Color.LightBlue, row.DefaultCellStyle.BackColor));
        }
    }
}
