using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TimeAttendanceUI
{
    /// <summary>
    /// The grid set-up the attendance windows run once the program's font is read (049 frmBioWriteDevice): the font on
    /// the grid, its cells and headers, and optionally double buffering, which WinForms keeps non-public.
    /// </summary>
    public static class GridExtensions
    {
        public static void Initialize(this DataGridView grid, Font Font, bool doubleBuffered = false)
        {
            if (grid == null) return;
            if (Font != null)
                grid.Font = grid.DefaultCellStyle.Font = grid.ColumnHeadersDefaultCellStyle.Font = grid.RowHeadersDefaultCellStyle.Font = Font;
            if (doubleBuffered)
                typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(grid, true, null);
        }
    }
}
