/*
 * Saves two suggested banks, opens FRMBankCheck and waits until its grid shows both. It then sends
 * a click on the second row's check column straight to the window's handler. Only that row should
 * become ticked and light blue, and the first row should stay white.
 */
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Khazane.Reception.BankCheck;
using EntityCache.Business;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The suggested-bank picker of the cheque windows, over two banks of the store.</summary>
    public class BankPickerCheckTests
    {
        [Fact]
        public void A_click_in_the_check_column_checks_that_bank_and_marks_its_row()
        {
            var cache = Run(LocalStore.OpenAsync());
            // The two banks differ only in BankName. Select is lazy, and the ToList call below
            // turns it into a list once, for saving.
            var banks = new[] { "ملت", "صادرات" }.Select(name => new SuggestedBankBusiness(cache.ContextGuid) { BankName = name, ShobeCode = "12", AccountNo = "100" });
            Assert.False(Run(SuggestedBankBusiness.SaveRangeAsync(CancellationToken.None, banks.ToList())).HasError);
            using var form = new FRMBankCheck(cache.ContextGuid);
            _ = form.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            form.Show();
            var grid = form.Controls.Find("DGrid", true).OfType<DataGridView>().Single();
            WaitFor(() => grid.RowCount == 2);
            var check = grid.Columns["DGChecked"].Index;

            // The handler gets the DGChecked column index and row 1, which is the second bank.
            form.DGrid_CellClick(grid, new DataGridViewCellEventArgs(check, 1));

            Assert.Equal(true, grid[check, 1].Value);
            Assert.Equal(Color.LightBlue, grid.Rows[1].DefaultCellStyle.BackColor);
            Assert.Equal(Color.White, grid.Rows[0].DefaultCellStyle.BackColor);
        }
    }
}
