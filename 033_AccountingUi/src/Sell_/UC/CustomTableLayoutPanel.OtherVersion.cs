/*
 * Builds a TableLayoutPanel that fills its parent with a transparent, scrollable grid whose column
 * and row counts come from a MenuBusiness object. The constructor copies those counts and then
 * calls CreateTableBase, which replaces the column and row styles with equal-share Percent styles
 * for each count it handles. Errors raised during style setup are logged and rethrown to the
 * constructor, which logs them again and keeps the panel in whatever state it had reached.
 */
using System;
using System.Windows.Forms;
using EntityCache.Business.Global;
using Serilog;

namespace AccountingUi.Sell_.UC
{

    public class CustomTableLayoutPanel : TableLayoutPanel
    {
        public CustomTableLayoutPanel(MenuBusiness menu)
        {
            try
            {
                BackColor = System.Drawing.Color.Transparent;
                Dock = DockStyle.Fill;
                this.AutoScroll = true;

                // ColumnCount and RowCount fix how many cells the grid has; the styles added in
                // CreateTableBase only decide how the space is shared between those cells.
                this.ColumnCount = menu.ColumnCount;
                this.RowCount = menu.RowCount;

                CreateTableBase(menu);

            }
            catch (Exception ex)
            {
                // Every step of construction sits inside this try, including the exception
                // rethrown by CreateTableBase, so constructing the panel never throws; the caller
                // may get a panel with missing styles.
                Log.Error(ex, "");

            }
        }

        private void CreateTableBase(MenuBusiness menu)
        {
            try
            {
                // Clearing first stops styles from an earlier layout from piling up. Column styles
                // are added only for counts 1 to 3; any other count leaves the collection empty.
                this.ColumnStyles.Clear();
                if (menu.ColumnCount == 1)
                {
                    // A single column with weight 1 takes all of the Percent space.
                    this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 1));

                }
                else if (menu.ColumnCount == 2)
                {

                    this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
                    this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));

                }
                else if (menu.ColumnCount == 3)
                {
                    // 33 + 33 + 34 adds up to 100, and the last column takes the extra point left
                    // over by rounding.
                    this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33));
                    this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33));
                    this.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 34));

                }

                // Row styles are added only for counts 1 to 8; any other count leaves this
                // collection empty after the Clear.
                this.RowStyles.Clear();
                if (menu.RowCount == 1)
                {
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 1));

                }
                else if (menu.RowCount == 2)
                {
                    // Row weights are written as fractions of 1, not as parts of 100 like the
                    // columns. Each set adds up to 1, for example 0.5 + 0.5.
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.5f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.5f));
                }
                else if (menu.RowCount == 3)
                {
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.33f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.33f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.34f));
                }
                else if (menu.RowCount == 4)
                {
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.25f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.25f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.25f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.25f));
                }
                else if (menu.RowCount == 5)
                {
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.2f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.2f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.2f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.2f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.2f));
                }
                else if (menu.RowCount == 6)
                {
                    // Five rows at 0.17 make 0.85, so the sixth row gets 0.15 to bring the total
                    // to 1 and ends up slightly shorter than the others.
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.17f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.17f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.17f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.17f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.17f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.15f));
                }
                else if (menu.RowCount == 7)
                {
                    // Six rows at 0.14 make 0.84, which leaves 0.16 for the seventh row, so that
                    // row is slightly taller.
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.14f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.14f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.14f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.14f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.14f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.14f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.16f));
                }
                else if (menu.RowCount == 8)
                {
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    this.RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The rethrow sends the error on to the constructor's catch, so it is logged once
                // here and once there.
                throw;
            }
        }
    }
}
