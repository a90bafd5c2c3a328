using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace AccountingUi
{
    /// <summary>
    /// Grid set-up the forms run right after InitializeComponent: the application font on the grid,
    /// its cells and its headers; optionally double buffering, which WinForms keeps non-public, right-to-left,
    /// and a grid the user may edit (columns that are read-only stay so).
    /// </summary>
    public static class FormExtentions
    {
        public static void Initialize(this DataGridView grid, Font font, bool doubleBuffered = false, bool rightToLeft = false, bool isEditable = false)
        {
            if (grid == null)
                return;
            if (font != null)
            {
                grid.Font = font;
                grid.DefaultCellStyle.Font = font;
                grid.ColumnHeadersDefaultCellStyle.Font = font;
                grid.RowHeadersDefaultCellStyle.Font = font;
            }

            if (doubleBuffered)
                typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(grid, true, null);
            if (rightToLeft)
                grid.RightToLeft = RightToLeft.Yes;
            if (isEditable)
                grid.ReadOnly = false;
        }
    }
}
