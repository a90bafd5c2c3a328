/*
 * Hosts the event handlers and helpers of the order-line grid control: searching rows, changing
 * quantities and check marks from cell clicks, opening the price, quantity, product and cost
 * dialogs, and printing serial barcodes. The binding source's current item becomes Current, which
 * most handlers read and then change through its async setters. Entering a cell cancels the
 * previous change token and raises the change events with a fresh one. Sorting writes the visible
 * row order back into each line's Ordinal. Dispose cancels and releases every token source the
 * control holds and runs only once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Products.Product;
using AccountingUi.Sell_.Forms;
using EntityCache;
using EntityCache.Business;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using Serilog;
using static PacketParser.Utilities;

namespace AccountingUi.factor
{
    public partial class ClsFactorGrid : UserControl, ISupportInitialize, IHasContext, INpDisposable
    {
        public string ContextGuid { get; set; }

        /// <summary>
        /// Built again from ContextGuid on each read, so it follows any later change to
        /// ContextGuid.
        /// </summary>
        public string ConnectionString => PacketParser.Extensions.GetSqlConnectionString(ContextGuid);

        /// <summary>
        /// True once this partial's Dispose has run, even before the base control reports disposal.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Searches code and name cells for a case-sensitive substring, starting just after the
        /// current row and wrapping around. With 3 rows and the current row at 1, it checks rows 2,
        /// 0, then 1. The code cell is checked before the name cell. If nothing matches, the
        /// selection stays where it was.
        /// </summary>
        internal void Search(string searchString)
        {
            try
            {
                // Without a current row there is no starting point, so the search does nothing.
                if (Dgrid.CurrentRow == null)
                    return;

                int cell = Dgrid.CurrentRow.Index;
                for (int i = 0; i <= Dgrid.RowCount - 1; i++)
                {
                    cell++;

                    if (cell == Dgrid.RowCount)
                        cell = 0;

                    if (Dgrid[DgCode.Index, cell].Value?.ToString().Contains(searchString) ?? false)
                    {
                        Dgrid.CurrentCell = Dgrid[DgCode.Index, cell];
                        return;
                    }

                    if (Dgrid[DgName.Index, cell].Value?.ToString().Contains(searchString) ?? false)
                    {
                        Dgrid.CurrentCell = Dgrid[DgName.Index, cell];
                        return;
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void SetParentFocus()
        {
            try
            {
                Form? frm = this.FindForm();
                if (frm == null)
                {
                    return;
                }

                if (frm.GetType() == typeof(FRMSell))
                {
                    ((FRMSell)frm).SetTextFocus();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task SelectProductOrServiceAsync()
        {
            try
            {
                // The settings give the flags the product form needs and the price flag used when
                // a product is picked.
                AccGlobalSettings s = await LocalSettingBusiness.GetSettingAsync(ContextGuid,default, "");

                // The control may have been disposed while the settings were loading.
                if (IsDisposed)
                    return;

                if (Current is null)
                    return;

                var pnaleVivices = s.Factors.ViewPRDForm;
                var InsertPRDQT = s.Factors.InsertPRDQT;
                // The current line's Code is passed in so the product form can open on that
                // product.
                var frm = new FrmProductMain(ContextGuid, EnProductType.None, Access, _order, Guid.Empty,"", Current.Code, InsertPRDQT, pnaleVivices);
                this.CheckVisibility();

                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The line changes only when the user confirms with OK.
                    await Current.SetProductGuidAsync(EnSystem.Accounting, frm.SelectedGuid, s.Sells.AddOriginalPriceToOrder, "");
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void Dgrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Row index -1 is the header row.
                if (e.RowIndex == -1) return;

                if (Dgrid.CurrentRow is null) return;
                if (this.Current is null) return;

                if (e.ColumnIndex == DgIncreaseImage.Index)
                {
                    await this.Current.SetQuantityAsync(EnSystem.Accounting, this.Current.Quantity + 1, default, "");
                    return;
                }

                // Decreasing to exactly zero removes the line by disposing it. Any other result,
                // negative values included, keeps the line.
                if (e.ColumnIndex == DgDecreaseImage.Index)
                {
                    await this.Current.SetQuantityAsync(EnSystem.Accounting, this.Current.Quantity - 1, default, "");

                    if (this.Current.Quantity != 0)
                        return;

                    Current?.Dispose();
                    return;
                }

                if (e.ColumnIndex == DgDeleteImage.Index)
                {
                    Current?.Dispose();
                    return;
                }

                // Toggles the check mark and shows it as a light blue row, or a white row when
                // cleared.
                if (e.ColumnIndex == DgIsChecked.Index)
                {
                    Current.IsChecked = !Current.IsChecked;
                    if (Current.IsChecked)
                    {
                        Dgrid.Rows[CurrentRow.Index].DefaultCellStyle.BackColor = Color.LightBlue;
                        return;
                    }


                    Dgrid.Rows[CurrentRow.Index].DefaultCellStyle.BackColor = Color.White;
                    return;
                }


                // The price and quantity dialogs open only in full-row selection mode. In a store
                // invoice, focus goes back to the sell form's text box afterwards.
                if (SelectionMode == DataGridViewSelectionMode.FullRowSelect)
                {
                    if (e.ColumnIndex == DgPrice.Index)
                    {
                        var frmPrice = new FrmPrice(ContextGuid, Current, "");
                        frmPrice.ShowDialog(this);

                        if (_isStoreInvoice)
                        {
                            SetParentFocus();
                        }
                    }
                    else if (e.ColumnIndex == DgQuantity.Index)
                    {
                        var frmQuantity = new FrmQuantity(ContextGuid, Current, "");
                        frmQuantity.ShowDialog(this);

                        if (_isStoreInvoice)
                        {
                            SetParentFocus();
                        }
                    }

                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void mnuHazine_Click(object? sender, EventArgs e)
        {
            await HazineKharidAsync();
        }

        private void mnuShowIsChecked_Click(object sender, EventArgs e)
        {
            try
            {
                // Flipping Checked raises CheckedChanged, which does the actual work.
                mnuShowIsChecked.Checked = !mnuShowIsChecked.Checked;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void mnuShowIsChecked_CheckedChanged(object? sender, EventArgs e)
        {
            try
            {
                // The check column and its saved setting apply only to store invoices.
                if (!_isStoreInvoice)
                    return;

                DgIsChecked.Visible = mnuShowIsChecked.Checked;


                AccGlobalSettings s = await LocalSettingBusiness.GetSettingAsync(ContextGuid, default, "");
                // The settings are saved only when the stored value differs from the menu state.
                if (s.Factors.FactorFotroshgahiShowIsChecked == mnuShowIsChecked.Checked)
                    return;

                s.Factors.FactorFotroshgahiShowIsChecked = mnuShowIsChecked.Checked;

                await s.SaveAsync(ContextGuid, true, 10);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void Dgrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (Current is null) return;

                // Cancelling the previous source tells handlers still working on an earlier cell
                // that a newer one took over. The new source also cancels itself after 60 seconds.
                _currentChangedToken?.Cancel();
                _currentChangedToken = new CancellationTokenSource(60 * 1000);
                // The token is taken before the await, so handlers get the token of this call even
                // if another cell is entered meanwhile.
                var token = _currentChangedToken.Token;

                // Product details are loaded for the POS system before either event fires.
                var product = await Current.GetPrdInfoAsync(EnSystem.Pos, default, "");

                OnCurrentChanged?.Invoke(product, token);

                OnChanged?.Invoke(Current, token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void BeginInit()
        {
        }

        /// <summary>
        /// The grid turns light yellow with royal blue selection while it has focus. Leaving it
        /// restores gray with sky blue selection.
        /// </summary>
        private void Dgrid_Enter(object sender, EventArgs e)
        {
            this.BackgroundColor = Color.LightYellow;
            Dgrid.RowsDefaultCellStyle.BackColor = Color.LightYellow;
            Dgrid.RowsDefaultCellStyle.SelectionBackColor = Color.RoyalBlue;
            Dgrid.RowsDefaultCellStyle.SelectionForeColor = Color.White;
        }

        private void Dgrid_Leave(object sender, EventArgs e)
        {
            this.BackgroundColor = Color.Gainsboro;
            Dgrid.RowsDefaultCellStyle.BackColor = Color.Gainsboro;
            Dgrid.RowsDefaultCellStyle.SelectionBackColor = Color.SkyBlue;
            Dgrid.RowsDefaultCellStyle.SelectionForeColor = Color.Black;
        }

        private void orderDetModelBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Current follows the binding source. An empty binding source gives null.
                Current = (OrderDetailBusiness?)orderDetModelBindingSource.Current;
            }
            catch (Exception exception)
            {

                Log.Error(exception, "");
            }
        }

        private void mnuSerail24_Click(object sender, EventArgs e)
        {
            // PrintSerialAsync starts at once. The Waiter shows a translated waiting message while
            // the 24 barcode print runs; the two handlers below do the same for sizes 30 and 65.
            new Waiter(GetTranslate("درحال ایجاد فایل چاپ"), this, PrintSerialAsync(StiType.Barcode24), false);
        }

        private void mnuSerial30_Click(object sender, EventArgs e)
        {
            new Waiter(GetTranslate("درحال ایجاد فایل چاپ"), this, PrintSerialAsync(StiType.Barcode30), false);
        }

        private void mnuSerial65_Click(object sender, EventArgs e)
        {
            new Waiter(GetTranslate("درحال ایجاد فایل چاپ"), this, PrintSerialAsync(StiType.Barcode65), false);
        }

        /// <summary>
        /// An empty handler stops the grid from showing its default error dialog for bad cell
        /// values.
        /// </summary>
        private void Dgrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void Dgrid_Sorted(object sender, EventArgs e)
        {
            try
            {
                // After a sort, each line's Ordinal is set to its 1-based visible position, so row
                // 0 gets 1. Rows with an empty Guid have no line to update.
                for (int i = 0; i < Dgrid.RowCount; i++)
                {
                    var guid = (Guid)Dgrid[dgGuid.Index, i].Value;

                    if (guid == Guid.Empty)
                        continue;

                    var q = _order.ListKala?.FirstOrDefault(q => q.Guid == guid);
                    if (q != null)
                        q.Ordinal = i + 1;
                }

                // Recoloring runs on the thread pool and is not awaited, so the handler returns
                // before the colors change.
                Task.Run(() => SetGridColorAsync());
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Repeated calls return here, so the token sources are cancelled and disposed only
                // once.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Each source is cancelled before it is disposed, so pending work sees the
                // cancellation. It is then set to null so nothing can use it after disposal.
                _bindingToken?.Cancel();
                _bindingToken?.Dispose();
                _bindingToken = null;

                _resetBindingLinkedToken?.Cancel();
                _resetBindingLinkedToken?.Dispose();
                _resetBindingLinkedToken = null;

                _currentChangedToken?.Cancel();
                _currentChangedToken?.Dispose();
                _currentChangedToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// While a horizontal scrollbar shows, columns are hidden one at a time: depot name, then
        /// unit, then code. The scrollbar is checked again before each further column.
        /// </summary>
        public void UpdateScroll()
        {
            try
            {
                if (!(Dgrid.Controls.OfType<HScrollBar>()?.FirstOrDefault()?.Visible ?? false))
                    return;

                dgDepotName.Visible = false;

                if (!(Dgrid.Controls.OfType<HScrollBar>()?.FirstOrDefault()?.Visible ?? false))
                    return;

                DgProductVahed.Visible = false;

                if (!(Dgrid.Controls.OfType<HScrollBar>()?.FirstOrDefault()?.Visible ?? false))
                    return;

                DgCode.Visible = false;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
