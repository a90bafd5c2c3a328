/*
 * Shows a list of product-attribute error rows in a read-only grid, puts the selected row's
 * message in the red text box, and lets the user open an attribute editor for the selected row
 * with the edit button, F7, Enter or a double-click. The constructor loads rows from the list it
 * is given. After the editor returns OK, rows are fetched again with
 * ProductAttributeErrorViewAsync. Each load runs through LoadDataAsync under a
 * CancellationTokenSource; a new load cancels the previous source and so does Dispose. Results
 * reach the binding source on the UI thread through BeginInvoke once the window handle exists.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Hesab.ErrorForms
{
    public partial class frmProductAttributeError : AccountingBaseForm
    {
        private CancellationTokenSource? _loadDataToken;
        private readonly List<EntitiesForDisplay.ProductAttributeErrorView>? _listError;
        /// <summary>
        /// Set at the start of Dispose. This lets load code see the form as gone before the base
        /// flag is updated.
        /// </summary>
        private bool _isDisposed;
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        public EntitiesForDisplay.ProductAttributeErrorView? SelectedItem { get; private set; }

        /// <summary>
        /// Falls back to Guid.Empty when no row is selected.
        /// </summary>
        public Guid SelectedGuid => SelectedItem?.Guid ?? Guid.Empty;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes Dispose run once. FormClosed calls Dispose(true), and later disposal by
                // the framework would otherwise repeat the work.
                if (_isDisposed) return;
                _isDisposed = true;
                // Cancels before disposing, so a pending load sees the cancellation at its next
                // check and skips its UI update.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                if (disposing) components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }


        private async Task LoadDataAsync(IEnumerable<EntitiesForDisplay.ProductAttributeErrorView>? lst, CancellationToken token = default)
        {
            try
            {
                // The form can close during any await, so this disposed-or-cancelled check is
                // repeated after each await and again inside the UI callback.
                if (IsDisposed || token.IsCancellationRequested) return;

                // A null list means fetch the rows for this context. Only the result's value is
                // kept.
                lst ??= (await EntitiesForDisplay.ProductAttributeErrorView.ProductAttributeErrorViewAsync(ContextGuid, PacketParser.Entities.EnSystem.Accounting, token: token)).value;

                if (IsDisposed || token.IsCancellationRequested) return;
                // The sortable list is built here, off the UI thread, before marshalling.
                var listFroDisplay = lst?.ToSortableBindingList(token: token);

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists.
                // Disposal or the token's timeout ends the wait.
                while (true)
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    if (IsHandleCreated) break;

                    await Task.Delay(100);
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        ProductAttributeErrorViewBindingSource.DataSource = listFroDisplay;

                        // The edit button is enabled only when there is at least one row. A null
                        // or empty list disables it.
                        BTNEdit_Dasti.Enabled = listFroDisplay?.Any() == true;
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public frmProductAttributeError(string contextGuid, List<EntitiesForDisplay.ProductAttributeErrorView>? listKolError) : base(contextGuid)
        {
            try
            {

                InitializeComponent();
                panelEx1.Style.BackColor1.Color = System.Drawing.Color.IndianRed;
                panelEx1.Style.BackColor2.Color = System.Drawing.Color.IndianRed;

                _listError = listKolError;


                _loadDataToken?.Cancel();
                // The source cancels itself after 60000 ms (60 s), which bounds the load including
                // the handle wait.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده ها"), this, LoadDataAsync(listKolError, token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void frmKolError_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void frmKolError_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == System.Windows.Forms.Keys.F7)
                {
                    BTNEdit_Dasti.PerformClick();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void DGTafsil_ErrorView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Enter and F7 both start editing. Setting Handled keeps the grid's default Enter
                // behaviour of moving to the next row.
                if (e.KeyCode == System.Windows.Forms.Keys.Return)
                {
                    e.Handled = true;
                    BTNEdit_Dasti.PerformClick();
                }
                else if (e.KeyCode == System.Windows.Forms.Keys.F7)
                {
                    e.Handled = true;
                    BTNEdit_Dasti.PerformClick();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void BTNEdit_Dasti_Click(object sender, EventArgs e)
        {
            try
            {
                Dgrid.Focus();
                // With no current row, for example on an empty grid, nothing opens.
                if (SelectedItem is null)
                    return;

                var frmProductAttribute = new Products.Variation.frmProductAttributeMain(ContextGuid, SelectedItem.ProductAttribute);
                // The list reloads only if the editor reports OK.
                if (frmProductAttribute.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    return;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                // Passing default makes LoadDataAsync fetch fresh rows instead of reusing the list
                // given to the constructor.
                new Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده ها"), this, LoadDataAsync(default, token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void kolErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Current is null when the list is empty. SelectedItem then becomes null and the
                // error box is cleared.
                SelectedItem = (EntitiesForDisplay.ProductAttributeErrorView)ProductAttributeErrorViewBindingSource.Current;
                LBLError.Text = SelectedItem?.ErrorMessage;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void Dgrid_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.BTNEdit_Dasti.PerformClick();
        }
    }
}
