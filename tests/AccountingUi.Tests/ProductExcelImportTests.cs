using System;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.Products.Excel;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The product Excel import of another version (frmProductExcellNew): the choices it makes for a row before any lookup.</summary>
    public class ProductExcelImportTests
    {
        [Fact]
        public void The_import_gives_a_blank_code_no_code_when_told_to_skip_and_keeps_the_rows_unit_for_a_blank_unit_when_updating()
        {
            using var window = new frmProductExcellNew();
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            ((ComboBox)window.Controls.Find("CMBNoCode", true).Single()).SelectedIndex = 0;
            Assert.Equal("", Run(window.GetPrdCodeAsync("")));

            var unit = Guid.NewGuid();
            Assert.Equal(unit, Run(window.GetVahedGuidAsync("  ", unit)));
        }

        [Fact]
        public void A_group_a_row_names_is_made_once_and_found_by_its_name_for_the_next_row()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var window = new frmProductExcellNew { ContextGuid = cache.ContextGuid };
            // The window's work comes back to its own thread, whose messages the waits run (see WindowContext).
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();

            var made = Run(window.GetGroupGuidAsync("ابزار"));
            Assert.NotEqual(Guid.Empty, made);
            Assert.Equal(made, Run(window.GetGroupGuidAsync("ابزار")));
        }
    }
}
