/*
 * Tests frmAddExcel's column mapping and paging on a 60-row sheet, reaching its private fields and
 * methods by reflection (Set here, Call and Private from FrmAddExcelTests). Field and Master are
 * minimal IExcelProperty and IExcellMaster implementations: Master offers two fields, and a
 * field's RowIndex shows which sheet column it is mapped to, with 0 meaning none. LoadGoodsAsync
 * builds the sheet, puts its table collection in the form's _tableCollection and runs
 * LoadDataGridViewAsync, the state both tests start from.
 */
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Excel;
using Xunit;
using static FormCustom.Tests.FrmAddExcelTests;

namespace FormCustom.Tests
{
    /// <summary>frmAddExcel (029): a sheet's columns mapped to the master's fields from the column menu, and rows paged in on scroll.</summary>
    public class ExcelColumnMappingTests
    {
        private class Field : IExcelProperty
        {
            public string PropertyName { get; set; }
            public string PropertyEnName { get; set; }
            public int RowIndex { get; set; }
            /// <summary>
            /// Returns the record unchanged; the tests only watch RowIndex.
            /// </summary>
            public Task<object> SetValueAsync(object record, string value) => Task.FromResult(record);
        }

        private class Master : IExcellMaster
        {
            public List<IExcelProperty> Filds { get; } = new List<IExcelProperty>
            {
                new Field { PropertyName = "نام کالا", PropertyEnName = "Name" },
                new Field { PropertyName = "قیمت", PropertyEnName = "Price" },
            };
            public List<ExcellRecord> Records { get; set; }
        }

        /// <summary>A loaded sheet of 60 goods (Row, Name, Price), as LoadSheets leaves it.</summary>
        private static async Task<frmAddExcel> LoadGoodsAsync(Master master)
        {
            // The table is added to a new DataSet so that sheet.DataSet.Tables below gives a
            // collection the form can hold.
            var sheet = new DataSet().Tables.Add("Goods");
            sheet.Columns.Add("Row");
            sheet.Columns.Add("Name");
            sheet.Columns.Add("Price");
            // 60 rows, more than the first page of 50 the grid shows, so scrolling has rows left
            // to add.
            for (int i = 1; i <= 60; i++)
                sheet.Rows.Add(i, "Item" + i, i * 100);
            var form = new frmAddExcel("test-context", master);
            Set(form, "_tableCollection", sheet.DataSet.Tables);
            // The private loader is called directly and awaited, so the grid is filled before the
            // test reads it.
            await (Task)Call(form, "LoadDataGridViewAsync", "Goods");
            return form;
        }

        [Fact]
        public async Task ColumnMenu_MapsAndUnmapsTheFieldPicked()
        {
            var master = new Master();
            using var form = await LoadGoodsAsync(master);
            var grid = Private<DataGridView>(form, "DGrid");
            // Selects a cell in column 1 (Name); the menu item acts on the current cell's column.
            grid.CurrentCell = grid[1, 0];
            var name = (ToolStripMenuItem)Private<ContextMenuStrip>(form, "CmItems").Items[0];

            name.PerformClick();
            // Mapped: RowIndex 2 for column 1, the header takes the field's name, and the second
            // field stays at 0.
            Assert.Equal(2, master.Filds[0].RowIndex);
            Assert.Equal(0, master.Filds[1].RowIndex);
            Assert.Equal("نام کالا", grid.Columns[1].HeaderText);

            // A second click on the same item unmaps the field, back to 0.
            name.PerformClick();
            Assert.Equal(0, master.Filds[0].RowIndex);
        }

        [Fact]
        public async Task ScrollingPastTheFirstPage_AddsTheNextRecordsValues()
        {
            using var form = await LoadGoodsAsync(new Master());
            var grid = Private<DataGridView>(form, "DGrid");
            // Only the first 50 of the 60 rows are in the grid after loading.
            Assert.Equal(50, grid.RowCount);

            // OnScroll is protected, so it is invoked by reflection with a small-increment scroll
            // to position 40.
            typeof(DataGridView).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new ScrollEventArgs(ScrollEventType.SmallIncrement, 40) });

            Assert.Equal(60, grid.RowCount);
            // Column 0 holds Name, so the Row column is not shown; row 50 is the 51st record, and
            // the last row's price is 60 × 100, held as text.
            Assert.Equal("Item51", grid[0, 50].Value);
            Assert.Equal("6000", grid[1, 59].Value);
        }

        /// <summary>
        /// Writes a private instance field by name; a wrong name makes GetField return null and
        /// fails with a NullReferenceException.
        /// </summary>
        private static void Set(object target, string field, object value)
            => target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }
}
