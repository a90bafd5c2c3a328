/*
 * Event handlers of the product list form react to filter chip clicks, combo box focus, the Excel
 * edit menu and grid events. Several handlers share CancellationTokenSource fields: each cancels
 * the previous source, makes a new one with a timeout, and hands its token to background work. A
 * later call of the same kind therefore signals earlier work to stop. Changes to the shared filter
 * object are followed by a UI filter refresh and a data reload. The grid's row handler waits
 * briefly before redrawing for the selected row.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal;
using EntityCache.Filters;
using FormCustom;
using FormCustom.UC;
using FormCustom.Waiting;
using PacketParser.Entities;

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain : AccountingBaseForm
    {
        /// <summary>
        /// Clears one criterion of the shared filter according to the clicked chip's control name,
        /// then restarts the filter UI refresh and the data load. A name with no matching case
        /// still triggers both restarts.
        /// </summary>
        private void Uc_OnClick(object sender, EventArgs e)
        {
            try
            {
                var name = ((UcFilterDetails)sender).Name;
                // A chip without a name cannot be matched, so nothing is cleared or reloaded.
                if (string.IsNullOrEmpty(name))
                {
                    return;
                }

                switch (name)
                {
                    case "Uc_Status":
                        filter.Status = null;
                        break;
                    case "Uc_HasAmount":
                        filter.HasAmount = null;
                        break;
                    case "Uc_UnderOrderPoint":
                        filter.UnderOrderPoint = null;
                        break;
                    case "Uc_IsTax":
                        filter.IsTax = null;
                        break;
                    case "Uc_CreationDate":
                        filter.CreationDate = null;
                        break;
                    // The number suffixes do not follow the order of the cases: Uc_0 is
                    // SimpleProduct, Uc_1 Service, Uc_2 CompositeProduct and Uc_3 Variation. For
                    // example, clicking Uc_3 removes only Variation. A null KindList is left as it
                    // is.
                    case "Uc_0":
                        filter.KindList?.Remove(EnProductKind.SimpleProduct);
                        break;
                    case "Uc_3":
                        filter.KindList?.Remove(EnProductKind.Variation);
                        break;
                    case "Uc_1":
                        filter.KindList?.Remove(EnProductKind.Service);
                        break;
                    case "Uc_2":
                        filter.KindList?.Remove(EnProductKind.CompositeProduct);
                        break;
                    case "Uc_HasMultiVahed":
                        filter.HasMultiVahed = null;
                        break;
                }

                // The UI refresh gets a 6 second timeout while the load gets 60 seconds. The token
                // is copied to a local so the lambda keeps this source's token even if a later
                // click replaces the field.
                _setUiFilterToken?.Cancel();
                _setUiFilterToken = new CancellationTokenSource(millisecondsDelay: 6000);
                var setUiToken = _setUiFilterToken.Token;
                _ = Task.Run((() => SetFilterUiAsync(setUiToken)));

                _tokenLoadData.Cancel();
                _tokenLoadData = new CancellationTokenSource(millisecondsDelay: 60000);
                var token = _tokenLoadData.Token;
                // The load task starts immediately and is passed to Waiter together with a
                // translated message and this form.
                new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری اطلاعات..."), this, Task.Run((() => LoadDataAsync(token))), false, EnWaiterType.None, null, "Uc_OnClick", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Products\Product\FRMProductMain.cs");
            }
            catch (Exception Ex)
            {
                Serilog.Log.Error(Ex, "");
            }
        }

        private void Cmb_Leave(object sender, EventArgs e)
        {
            try
            {
                var cmb = (ComboBox)sender;
                cmb.BackColor = Color.White;
            }
            catch (Exception Ex)
            {
                Serilog.Log.Error(Ex, "");
            }
        }

        private void Cmb_Enter(object sender, EventArgs e)
        {
            try
            {
                var cmb = (ComboBox)sender;
                cmb.BackColor = Color.White;
            }
            catch (Exception Ex)
            {
                Serilog.Log.Error(Ex, "");
            }
        }

        private async void mnuEditExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu item acts only while the matching context menu entry for adding from
                // Excel is enabled.
                if (!CMExcel_Add.Enabled)
                {
                    return;
                }

                var frm = new Excel.FRMProducts_AddExcel(ContextGuid, false, _prdType);
                Utilities.CheckVisibility(this);
                // ShowDialog blocks until the import form closes, so the reload below runs after
                // any changes made there.
                frm.ShowDialog(this);

                txtsearch.Text = "";

                // داده ها بازیافت گردند
                _tokenLoadData?.Cancel();
                _tokenLoadData = new CancellationTokenSource(millisecondsDelay: 60000);
                var token = _tokenLoadData.Token;
                // Groups are awaited first with the same token, and only after they load does the
                // product data load start. The label refresh then runs on its own token.
                await LoadGroupsAsync(Guid.Empty, token);
                new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری اطلاعات..."), this, Task.Run((() => LoadDataAsync(token))), false, EnWaiterType.None, null, "mnuEditExcel_Click", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Products\Product\FRMProductMain.cs");

                _tokenShowLables?.Cancel();
                _tokenShowLables = new CancellationTokenSource(millisecondsDelay: 60000);
                var rfToken = _tokenShowLables.Token;
                _ = Task.Run((() => RefreshFormAsync(rfToken)));
            }
            catch (Exception Ex)
            {
                Serilog.Log.Error(Ex, "");
            }
        }

        /// <summary>
        /// When subscribed, an empty handler keeps the grid from showing its default data error
        /// dialog.
        /// </summary>
        private void DGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void DGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // If the cell's format provider also acts as a custom formatter, it produces the
                // display value itself, and FormattingApplied stops the grid from formatting the
                // value again. Otherwise the grid's default formatting applies.
                var formatter = e.CellStyle.FormatProvider as ICustomFormatter;

                if (formatter != null)
                {
                    e.Value = formatter.Format(e.CellStyle.Format, e.Value, e.CellStyle.FormatProvider);
                    e.FormattingApplied = true;
                }
            }
            catch (Exception Ex)
            {
                Serilog.Log.Error(Ex, "");
            }
        }

        private async void DGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (DGrid.CurrentRow == null)
                {
                    return;
                }

                // Debounces row changes: each entry replaces the token and waits 50 ms. When rows
                // 3, 4 and 5 are entered quickly, the first two waits see their canceled tokens
                // and return, and only the call for row 5 continues.
                _redrawUcToken?.Cancel();
                _redrawUcToken = new CancellationTokenSource(millisecondsDelay: 60000);
                var redToken = _redrawUcToken.Token;

                await Task.Delay(50);

                if (IsDisposed || redToken.IsCancellationRequested)
                {
                    return;
                }

                // _lastRowIndex is updated before the comparison, so re-entering the same row
                // returns without a redraw.
                var lastIndex = _lastRowIndex;
                _lastRowIndex = DGrid.CurrentRow.Index;
                if (lastIndex == _lastRowIndex)
                {
                    return;
                }

                if (IsDisposed || redToken.IsCancellationRequested)
                {
                    return;
                }

                // The lambda reads the row index from the field when it runs rather than capturing
                // it at this point.
                _ = Task.Run((() => RedrawUcAsync(_lastRowIndex, redToken)));
            }
            catch (Exception Ex)
            {
                Serilog.Log.Error(Ex, "");
            }
        }
    }
}
