using System.Drawing;
using System.Windows.Forms;

namespace PayamakUi.Forms.Reports
{
    /// <summary>
    /// The grid set-up the sent report runs after InitializeComponent: the program font on the grid, its cells and its
    /// headers (AccountingUi's FormExtentions does the same for the accounting windows; PayamakUi cannot reference it).
    /// </summary>
    internal static class GridExtensions
    {
        public static void Initialize(this DataGridView grid, Font font)
        {
            if (grid == null || font == null)
                return;
            grid.Font = font;
            grid.DefaultCellStyle.Font = font;
            grid.ColumnHeadersDefaultCellStyle.Font = font;
            grid.RowHeadersDefaultCellStyle.Font = font;
        }
    }
}
