/*
 * Builds a transparent, scrolling table layout panel that fills its parent and takes its grid size
 * from a menu's column and row counts. The constructor copies the counts onto the panel and then
 * calls CreateTableBase, which replaces the column and row styles with near-equal percent shares
 * for 1 to 3 columns and 1 to 8 rows. A failure while building the styles is logged and rethrown.
 * The constructor then catches it and logs it again, so creating the panel does not throw but can
 * leave it only partly set up.
 */
using EntityCache.Business.Global;
using Serilog;
using System;
using System.Windows.Forms;

namespace AccountingUi.Sell_.UC
{
    public class CustomTableLayoutPanel : TableLayoutPanel
    {
        /// <summary>
        /// A null menu fails at the first count read and is logged, leaving the panel with only its
        /// color, dock and scroll settings.
        /// </summary>
        public CustomTableLayoutPanel(MenuBusiness menu)
        {
            try
            {
                this.BackColor = System.Drawing.Color.Transparent;
                this.Dock = DockStyle.Fill;
                this.AutoScroll = true;

                ColumnCount = menu.ColumnCount;
                RowCount = menu.RowCount;

                CreateTableBase(menu);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex,"");
            }
        }


        void CreateTableBase(MenuBusiness menu)
        {
            try
            {
                // Both style lists are cleared first, so a second call replaces the earlier styles
                // instead of adding to them. A column count other than 1 to 3, or a row count
                // other than 1 to 8, gets no styles, and those columns or rows keep the panel's
                // default sizing.
                ColumnStyles.Clear();
                if (menu.ColumnCount == 1)
                {
                    ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 1f));
                }
                else if (menu.ColumnCount == 2)
                {
                    ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
                    ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
                }
                else if (menu.ColumnCount == 3)
                {
                    // The three shares add up to 100 (33 + 33 + 34), and the last column takes the
                    // leftover point.
                    ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33f));
                    ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33f));
                    ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 34f));
                }


                RowStyles.Clear();
                if (menu.RowCount == 1)
                {
                    RowStyles.Add(new RowStyle(SizeType.Percent, 1f));
                }
                else if (menu.RowCount == 2)
                {
                    // Row shares are fractions, not whole percentages. Percent-sized rows divide
                    // the space in proportion to each other, so 0.5 and 0.5 split the height
                    // evenly, just as 50 and 50 would.
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.5f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.5f));
                }
                else if (menu.RowCount == 3)
                {
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.33f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.33f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.34f));
                }
                else if (menu.RowCount == 4)
                {
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.25f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.25f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.25f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.25f));
                }
                else if (menu.RowCount == 5)
                {
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.2f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.2f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.2f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.2f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.2f));
                }
                else if (menu.RowCount == 6)
                {
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.17f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.17f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.17f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.17f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.17f));
                    // Five rows at 0.17 plus 0.15 add up to 1.0, so the last row is slightly
                    // shorter than the others.
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.15f));
                }
                else if (menu.RowCount == 7)
                {
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.14f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.14f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.14f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.14f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.14f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.14f));
                    // Six rows at 0.14 plus 0.16 add up to 1.0, so the last row takes the
                    // remainder.
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.16f));
                }
                else if (menu.RowCount == 8)
                {
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                    RowStyles.Add(new RowStyle(SizeType.Percent, 0.125f));
                }
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                // Rethrowing passes the error to the constructor's catch, which logs it a second
                // time.
                throw;
            }

        }
    }
}
