/*
 * Wires up the product form's keyboard shortcuts, points the grid context-menu items at the form's
 * existing button handlers, and clears and reloads the product grids. The key handler switches on
 * the pressed key. Depending on the key, it toggles sell-price columns, selects a search field,
 * clicks a button, opens a tool, or starts a background load. Background loads share the
 * `_tokenLoadData` source: each new load cancels the one before and gets a fresh 60-second token,
 * so only the latest load keeps running. Escape clears the selected group or the search first, and
 * closes the form only when both are already clear.
 */
using AccountingUi.Products.Variation;
using EntityCache.Business;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Business.Accounting;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Settings.Accounting;

using Telerik.WinControls;

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain
    {
        /// <summary>
        /// An async void event handler, so every exception is caught inside it; a cancelled
        /// background load raises OperationCanceledException, which is ignored.
        /// </summary>
        private async void FrmProductMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F1:
                        if (e.Shift)
                        {
                            DGrid.Columns["DGSell1"].Visible = !DGrid.Columns["DGSell1"].Visible;
                        }
                        else
                        {
                            // Plain F1 swaps `cmbstring` between index 0 and index 3; at any other
                            // index it leaves the selection alone, e.g. index 1 stays 1.
                            if (cmbstring.SelectedIndex == 0)
                            {
                                cmbstring.SelectedIndex = 3;
                            }
                            else if (cmbstring.SelectedIndex == 3)
                            {
                                cmbstring.SelectedIndex = 0;
                            }
                        }

                        break;

                    case Keys.F2:
                        if (e.Shift)
                        {
                            DGrid.Columns["DGSell2"].Visible = !DGrid.Columns["DGSell2"].Visible;
                        }
                        else
                        {
                            // F2, F3 and F4 select search fields 1, 2 and 3, then focus and empty
                            // the search box so typing starts a fresh search.
                            cmbfield.SelectedIndex = 1;
                            this.txtsearch.Focus();
                            this.txtsearch.Text = "";
                        }

                        break;
                    case Keys.F3:
                        cmbfield.SelectedIndex = 2;
                        this.txtsearch.Focus();
                        this.txtsearch.Text = "";
                        break;
                    case Keys.F4:
                        cmbfield.SelectedIndex = 3;
                        this.txtsearch.Focus();
                        this.txtsearch.Text = "";
                        break;
                    case Keys.F5:
                        BTNBUY.PerformClick();
                        break;
                    case Keys.F6:
                        BTNSell.PerformClick();
                        break;
                    case Keys.Insert:
                        BTNInsert.PerformClick();
                        break;
                    case Keys.Delete:
                        // Delete is passed to the delete button only when the search box lacks
                        // focus, so Delete still edits the search text.
                        if (!this.txtsearch.Focused)
                            BTNDelete.PerformClick();
                        break;
                    case Keys.F7:
                        BTNUpdate.PerformClick();
                        break;
                    case Keys.Escape:
                        if (SelectedGroupGuid != Guid.Empty)
                        {
                            // `me` captures the form for the background task, which then runs
                            // `ResetFormAsync` without being awaited.
                            var me = this;
                            DGrid.Focus();
                            // This token comes from a source that is not stored in
                            // `_tokenLoadData`, so a later load does not cancel it; it only
                            // expires after 60 seconds.
                            CancellationToken token = new CancellationTokenSource(60 * 1000).Token;
                            _ = Task.Run(() => me.ResetFormAsync(token));

                            SelectedGroupGuid = Guid.Empty;

                            // Moves the group grid back to its first row, but only when the
                            // current row is not already first and the first row's name cell holds
                            // a value.
                            if (DGGroup.CurrentRow.Index != 0 && DGGroup[this.DGGroup_Name.Index, 0].Value != null)
                            {
                                DGGroup.CurrentCell = this.DGGroup[DGGroup_Name.Index, 0];
                            }
                        }
                        else {
                            // With no group selected, the first Escape clears a non-empty search
                            // by resetting the form, and the next Escape closes the form with
                            // DialogResult.Cancel.
                            if (!string.IsNullOrEmpty(txtsearch.Text)) {
                                CancellationToken token = new CancellationTokenSource(60 * 1000).Token;
                                _ = Task.Run(() => ResetFormAsync(token));
                            } else {
                                this.DialogResult = DialogResult.Cancel;
                                this.Close();
                            }
                        }
                        break;
                    case Keys.P:
                        if (e.Control)
                            this.BTNPrint.PerformClick();
                        break;
                    case Keys.F11:
                        // Handled and SuppressKeyPress are set before the await, because once the
                        // handler yields the key has already been processed.
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                        await DisplayKardexAsync();
                        break;
                    case Keys.F12:
                        AccountingUi.Setting.ApllicationSettings.Calc.show(ContextGuid, this);
                        break;
                    case Keys.F10:
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                        // The current cashier's user is fetched through two chained awaits, one
                        // for the cashier and one for its user.
                        EntityCache.Business.Accounting.UserAccBusiness user = await (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(this.ContextGuid)).GetUserAsync();
                        // The report panel toggles only when the user's sell access grants
                        // `Sell_SeeLastMoamelat`; a null anywhere in the chain, or false, hides
                        // the panel instead.
                        this.PNLReport.Visible = user?.UserAccess?.Sell?.Sell_SeeLastMoamelat == true ? !this.PNLReport.Visible : false;
                        break;
                    case Keys.F8:
                        // F8 limits the compact list to rows whose QT is above zero; F9 outside
                        // the search box removes that filter again.
                        this.productCompactBusinessBindingSource.Filter = "QT >0";
                        break;
                    case Keys.F9:
                        if (this.txtsearch.Focused)
                        {
                            // F9 inside the search box switches to searching technical info,
                            // cancels any running load, and stores a new 60-second source before
                            // starting the load.
                            _searchOnTechnicalInfo = true;
                            _tokenLoadData?.Cancel();
                            _tokenLoadData = new CancellationTokenSource(60 * 1000);
                            var token = _tokenLoadData.Token;
                            _ = Task.Run(() => LoadDataByTechnicalAsync(token));
                        }
                        else
                        {
                            this.productCompactBusinessBindingSource.Filter = "";
                        }
                        break;
                    case Keys.S:
                        if (e.Control)
                        {
                            // Ctrl+S flips the form's Status flag.
                            this.Status = !this.Status;
                        }

                        break;
                    default:
                        // Printable keys are letters, top-row and numpad digits, several OEM
                        // punctuation keys, and numpad plus.
                        if ((e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z) ||
                            e.KeyCode == Keys.OemSemicolon ||
                            (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) ||
                            (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9) ||
                            e.KeyCode == Keys.OemCloseBrackets ||
                            e.KeyCode == Keys.Oemcomma ||
                            e.KeyCode == Keys.OemOpenBrackets ||
                            e.KeyCode == Keys.OemQuotes ||
                            e.KeyCode == Keys.OemPipe ||
                            e.KeyCode == Keys.Oemtilde ||
                            e.KeyCode == Keys.Add)
                        {
                            // Typing jumps to the search box only when neither grid nor the
                            // quantity control has the user's attention, so keys meant for them
                            // are not redirected.
                            if (!DGrid.Focused && !DGGroup.Focused &&
                                !UcprD_Grid_QT1.Visible &&
                                this.txtsearch.Focused == false)
                            {
                                this.txtsearch.Focus();
                            }
                        }
                        break;
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Logs the exception together with the line number found by GetLineNumber.
                Serilog.Log.Error(ex, $"#Line_{GetLineNumber(ex)}");
            }
        }

        #region Grid

        /// <summary>
        /// Empties both binding sources: the full product source gets a null data source and the
        /// compact source an empty list, so the grid shows no rows until the load fills it. When a
        /// product is selected, it loads that product in the background and returns without
        /// awaiting the load.
        /// </summary>
        private async Task LoadGridAsync()
        {
            ProductBusinessBindingSource.DisposeDataSources();
            // ResetBindings(false) tells bound controls that the list changed but not its schema.
            ProductBusinessBindingSource.ResetBindings(false);
            ProductBusinessBindingSource.AllowNew = false;
            ProductBusinessBindingSource.DataSource = null;

            productCompactBusinessBindingSource.DisposeDataSources();
            productCompactBusinessBindingSource.ResetBindings(false);
            productCompactBusinessBindingSource.AllowNew = false;
            productCompactBusinessBindingSource.DataSource = new List<ProductCompactBusiness>();

            if (_selectedGuid != Guid.Empty)
            {
                // Cancels any earlier load so its results cannot arrive after this one.
                _tokenLoadData?.Cancel();
                _tokenLoadData = new CancellationTokenSource(60 * 1000);
                var token = _tokenLoadData.Token;
                _ = Task.Run(() => LoadDataByIdAsync(this, token));
            }
        }

        #endregion

        #region ContextMenu

        /// <summary>
        /// Insert goes through PerformClick; the other menu items call the button handlers directly
        /// with the menu's own sender and arguments.
        /// </summary>
        private async void mnuInsert_Click(object sender, EventArgs e)
        {
            BTNInsert?.PerformClick();
        }

        private async void mnuDelete_Click(object sender, EventArgs e)
        {
            // Awaiting the async button handler keeps its exceptions inside this event handler's
            // context.
            await this.BTNDelete_ClickAsync(sender, e);
        }

        private async void mnuUpdate_Click(object sender, EventArgs e)
        {
            await this.BTNUpdate_ClickAsync(sender, e);
        }

        private void mnuConvert_Click(object sender, EventArgs e)
        {
            this.BTNConvert_Click(sender, e);
        }

        private async void mnuDeleteAllAsync_Click(object sender, EventArgs e)
        {
            await this.mnuDeleteAll_ClickAsync(sender, e);
        }

        private async void mnuAttribute_ClickAsync(object sender, EventArgs e)
        {
            await this.BTNVariation_ClickAsync(sender, e);
        }

        private void mnuWorkShop_Click(object sender, EventArgs e)
        {
            this.BTNWorkShop_Click(sender, e);
        }

        private void mnuSubHesab_Click(object sender, EventArgs e)
        {
            this.BTNSubHesab_Click(sender, e);
        }

        private void mnuSpecification_Click(object sender, EventArgs e)
        {
            this.BTNSpecification_Click(sender, e);
        }

        /// <summary>
        /// گردش کالا
        /// </summary>
        private void mnuFlowProduct_Click(object sender, EventArgs e)
        {
            try
            {
                // Shows a message and stops when the quantity grid has no rows.
                if (this.UcprD_Grid_QT1.DGrid.RowCount == 0)
                {
                    MessageBox.Show("کالایی انتخاب نشده است");
                    return;
                }
                // The current row's DGGuid value is compared as text with Guid.Empty, so a row
                // holding the empty guid opens nothing.
                if (this.UcprD_Grid_QT1.DGrid.CurrentRow.Cells["DGGuid"].Value.ToString() != default(System.Guid).ToString())
                {
                    Guid ProductGuid = new Guid(this.UcprD_Grid_QT1.DGrid.CurrentRow.Cells["DGGuid"].Value.ToString());
                    // Opens the product-flow form without blocking, as an MDI child of the main
                    // window, passing the product guid and the form's `system`.
                    var fmFlow = new PresentationUi.FlowProudct.FmFlow(ProductGuid, this.system) { MdiParent = FormMain.GetInstance() };
                    fmFlow.Show();
                }
            }
            catch (Exception exception)
            {
                // Any failure while reading the row or opening the form is logged along with its
                // line number.
                Serilog.Log.Error(exception, string.Format("#Line_{0}", (this.GetLineNumber(exception))));
            }
        }

        #endregion
    }
}
