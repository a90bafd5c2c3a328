/*
 * Checks the stock balance panel's grid binding and the report key lookup. The panel is built with
 * a list of rows, and the BindingSource under its grid must hold that same list. After
 * AccStockBalances is replaced and LoadToPanel is called, it must hold the new list.
 * ReportManipulation.ReportSource is checked for keys that find report code 1 and for keys that
 * find nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.Report.ReportGenarator.Forms;
using PacketParser.ResponseObject.DataSetObject.Accounting;
using Xunit;

namespace AccountingUi.Tests
{
    /// <summary>The stock balance panel SimpleStuffReceiptIssue3: its grid shows the rows it is given, and the report key it looks up.</summary>
    public class StockReportPanelTests
    {
        [Fact]
        public void The_grid_shows_the_rows_given_and_a_replaced_list_once_loaded_again()
        {
            var rows = new List<StockSum> { new StockSum(), new StockSum() };
            using var panel = new SimpleStuffReceiptIssue3(false, rows, new List<ReportTitleCode>());
            var grid = panel.Controls.OfType<DataGridView>().Single();
            // Same checks the reference, so the grid is bound to the caller's list itself, not to
            // a copy.
            Assert.Same(rows, ((BindingSource)grid.DataSource).DataSource);

            var next = new List<StockSum> { new StockSum() };
            panel.AccStockBalances = next;
            // The check is made after both setting the property and calling LoadToPanel.
            panel.LoadToPanel();
            Assert.Same(next, ((BindingSource)grid.DataSource).DataSource);
        }

        [Fact]
        public void A_report_key_finds_its_report_by_name_number_or_title_and_the_key_below_the_stock_balance_none()
        {
            // The name, the number and the title (with the flag true) must each lead to the report
            // whose code is "1".
            foreach (var found in new[] { ReportManipulation.ReportSource("AccStockBalance", false), ReportManipulation.ReportSource("1", false), ReportManipulation.ReportSource("موجودی کالا", true) })
                Assert.Equal("1", Assert.IsType<ReportTitleCode>(found).ReportCode);
            // The number just below AccStockBalance finds no report.
            Assert.Null(ReportManipulation.ReportSource((StrReport.AccStockBalance - 1).ToString(), false));
            // The key "1", which finds the report with false, finds none with true, so the second
            // argument changes how the key is matched.
            Assert.Null(ReportManipulation.ReportSource("1", true));
        }
    }
}
