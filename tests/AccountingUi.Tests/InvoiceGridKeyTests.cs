using System.Windows.Forms;
using AccountingUi.factor;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The lines grid of the invoice window (ClsFactorGrid), as its keys reach it.</summary>
    public class InvoiceGridKeyTests
    {
        [Fact]
        public void An_arrow_key_is_taken_from_the_grid_before_the_settings_are_read()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var grid = new ClsFactorGrid { ContextGuid = cache.ContextGuid };
            var right = new KeyEventArgs(Keys.Right);

            grid.Dgrid_KeyDown(grid, right);

            Assert.True(right.Handled);
        }
    }
}
