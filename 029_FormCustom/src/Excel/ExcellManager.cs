/*
 * Extension methods read a DataGridView cell, addressed by a one-based column and a zero-based
 * row, as trimmed text or as a decimal. Any exception is logged and the method returns "" or 0
 * instead of throwing.
 */
using System.Windows.Forms;
using PacketParser;
using Serilog;

namespace FormCustom.Excel
{
    public static class ExcellManager
    {
        public static string EmptyName = Utilities.GetTranslate("<فاقد نام>");
        public static string GetValue(this DataGridView DGrid, int col, int row)
        {
            var value = "";
            try
            {
                // A negative row or a column of zero or less returns "" without touching the grid,
                // and so does an empty cell.
                if (row < 0 || col <= 0)
                {
                    return value;
                }
                // Converts the one-based column to the grid's index, so col 1 reads grid column 0.
                col -= 1;
                if (DGrid[col, row].Value != null)
                {
                    value = Text.FixString(DGrid[col, row].Value.ToString()).Trim();
                }
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "");

            }
            return value;
        }

        public static decimal GetDecimalValue(this DataGridView DGrid, int col, int row)
        {
            try
            {
                // Non-numeric characters are stripped before parsing.
                return Utilities.ParseToDecimal(Text.RemoveNoNumbers(DGrid.GetValue(col, row)));
            }
            catch (System.Exception exception)
            {
                Log.Error(exception, "");
            }
            return 0;

        }

    }
}
