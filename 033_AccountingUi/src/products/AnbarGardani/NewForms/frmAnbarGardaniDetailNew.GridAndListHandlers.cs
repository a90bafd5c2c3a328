using AccountingUi.Setting.Key.Key;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.AnbarGardani.NewForms
{
    public partial class frmAnbarGardaniDetailNew : AccountingBaseForm
    {
        #region Eventss

        private async void picDelete_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new();
            bool isLoad = true;
            try
            {
                // Focus moves to the grid first, so any focused text box loses focus before the
                // dialogs appear.
                DGrid.Focus();
                // Deletion is refused once the linked document has this state, before the user is
                // even asked to confirm.
                var document = await SanadBusiness.GetSanadSTByGuidTypeAsync(ContextGuid, _cls.Guid, Document.AnbarGardaniDaeemi);
                if (document == SanadSt.Registered)
                {
                    res.AddError(system, "سند مربوط به این برگه ی انبارگردانی دائمی شده است،امکان حذف وجود ندارد".Translate());
                    return;
                }

                if (MessageBox.Show("آیا برای حذف انبارگردانی مطمئن هستید؟".Translate(), "پیغام سیستم".Translate(), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                {
                    isLoad = false;
                    return;
                }

                // Validation errors stop deletion. Warnings or information let it continue only if
                // the user picks Ignore in the message dialog.
                res.AddReturnedValue(await _cls.CheckValidationAsync(system, true));
                if (res.HasError) return;
                if (res.HasWarning || res.HasInformation)
                {
                    var fcsm = new FrmShowErrorMessage(ContextGuid, res, "هشدار".Translate());
                    this.CheckVisibility();
                    if (fcsm.ShowDialog(this) != DialogResult.Ignore)
                    {
                        // Clearing isLoad keeps the form open when the user backs out at the
                        // warning dialog.
                        isLoad = false;
                        return;
                    }
                }

                res.AddReturnedValue(await _cls.RemoveAsync(system));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The finally block runs after every early return as well. Errors are shown and
                // the form stays open. Otherwise, while isLoad is still true, the form closes with
                // OK.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else if (isLoad)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void mnuUpdatePrice_Click(object sender, EventArgs e)
        {
            // تغییر قیمت واحد
            using var waiter = new Waiter("درحال اصلاح قیمت واحد", this);
            try
            {
                // A null full list is treated as empty, so the loop simply does nothing.
                foreach (PrdAnbarGardaniDetBusiness item in _listDetAll ??
                                                            new List<PrdAnbarGardaniDetBusiness>())
                {
                    // Rows with no positive unit price get a price of 1, but only when they show a
                    // shortage or surplus. Rows with no difference keep their price. Items in the
                    // full list are changed, not just the filtered rows.
                    if (item.UnitPrice <= 0)
                        if (item.QtEzafe != 0 || item.QtKasr != 0)
                        {
                            item.UnitPrice = 1;
                        }
                }

                // Cancel the previous refresh before starting another, so only the latest one runs
                // and an older one cannot overwrite newer totals.
                _refreshLableToken?.Cancel();
                _refreshLableToken = new CancellationTokenSource(60000);
                var tokenRefresh = _refreshLableToken.Token;
                Task.Run(() => RefreshLablesAsync(tokenRefresh));

                Modified = true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtDescription_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Only typing by the user marks the form modified. Text set from code while the
                // box is unfocused is ignored.
                if (!txtDescription.Focused) return;
                Modified = true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void mnuRemoveFromList_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.CurrentDetail == null) return;
                // After the current item is reset, the search is rerun so the grid reflects the
                // change. Any earlier search is cancelled first.
                this.CurrentDetail.Reset();

                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var seToken = _searchToken.Token;
                Task.Run(() => SearchAsync(seToken));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void ProductsAnbarGardaniDetailsBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                CurrentDetail = (PrdAnbarGardaniDetBusiness)ProductsAnbarGardaniDetailsBindingSource.Current;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtSanadNo_Enter(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtSanadNo_Leave(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void DGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }



        private void DGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // If the cell's format provider is a custom formatter, it formats the value
                // itself. Otherwise the grid's default formatting is used.
                ICustomFormatter formatter = e.CellStyle.FormatProvider as ICustomFormatter;
                if (formatter != null)
                {
                    e.Value = formatter.Format(e.CellStyle.Format, e.Value, e.CellStyle.FormatProvider);
                    e.FormattingApplied = true;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmAnbarGardaniDetailNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void frmAnbarGardaniDetailNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        btnSabt.PerformClick();
                        break;
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    case Keys.F2:
                        txtSearch.Focus();
                        break;
                    case Keys.F3:
                        txtSanadNo.Focus();
                        txtSanadNo.SelectAll();
                        break;
                    default:
                        {
                            // Keys not handled above go to the shared key manager.
                            var key = new KeyManagment(this.ContextGuid, this);
                            await key.PressAsync(e);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

#if false // another version's sheet accounts window (frmAnbarGardaniAccounts): this version's PrdAnbarGardaniBusiness holds no account fields
        private async void mnuChangeAccount_Click(object sender, EventArgs e)
        {
            try
            {
                await new frmAnbarGardaniAccounts(ContextGuid, _cls).ShowAsync(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
#endif

        private async void DGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            bool semaphoreHasBeenTaken = false;
            try
            {
                // WaitAsync with a timeout returns false after 60 seconds instead of throwing. The
                // flag records whether the semaphore was acquired, so the finally block releases
                // only what was taken.
                semaphoreHasBeenTaken = await _editCellSemaphore.WaitAsync(60000);
                _refreshLableToken?.Cancel();

                // Only react when the edit that ended is on the grid's current cell. The return
                // still runs the finally block, so the semaphore is released and a label refresh
                // is restarted.
                if (!(DGrid.CurrentCell.ColumnIndex == e.ColumnIndex && DGrid.CurrentCell.RowIndex == e.RowIndex))
                    return;

                _refreshLableToken?.Cancel();

                // The null test must come before the decimal cast, since the cast throws on null.
                // A row whose recorded and counted amounts are both zero is reset to white, with
                // zero shortage and surplus.
                if (DGrid[DGRealAmount.Index, e.RowIndex].Value == null ||
                    (decimal)DGrid[DGRealAmount.Index, e.RowIndex].Value == 0)
                {
                    if ((decimal)DGrid[Dg_Amount.Index, e.RowIndex].Value == 0)
                    {
                        DGrid.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.White;
                        DGrid[DGKasr.Index, e.RowIndex].Value = 0m;
                        DGrid[DGEzafe.Index, e.RowIndex].Value = 0m;
                        return;
                    }
                }

                decimal tmpResult = 0;
                // Difference is recorded minus counted. For example, recorded 10 and counted 7.5
                // gives 2.5, a shortage (pink row). Counted 12 gives -2, shown as a surplus of 2
                // (green row). Values are rounded to 3 decimals.
                tmpResult = Utilities.ParseToDecimal(DGrid[Dg_Amount.Index, e.RowIndex].Value.ToString()) -
                            Utilities.ParseToDecimal(DGrid[DGRealAmount.Index, e.RowIndex].Value.ToString());

                // Shortage, surplus and colour are recomputed only when the counted column was
                // edited. Edits to other columns only mark the form modified.
                if (e.ColumnIndex == DGRealAmount.Index)
                {
                    bool seVaProc = false;
                    if (tmpResult > 0)
                    {
                        DGrid[DGKasr.Index, e.RowIndex].Value = Math.Round(tmpResult, 3);
                        // The other column is set to the string "0" here, while the zero-amount
                        // branch above uses 0m.
                        DGrid[DGEzafe.Index, e.RowIndex].Value = "0";
                        DGrid.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightPink;
                        seVaProc = true;
                    }
                    else if (tmpResult < 0)
                    {
                        DGrid[DGKasr.Index, e.RowIndex].Value = "0";
                        DGrid[DGEzafe.Index, e.RowIndex].Value = -Math.Round(tmpResult, 3);
                        DGrid.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightGreen;
                        seVaProc = true;
                    }
                    else
                    {
                        DGrid[DGKasr.Index, e.RowIndex].Value = "0";
                        DGrid[DGEzafe.Index, e.RowIndex].Value = "0";
                        DGrid.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.White;
                    }

                    if (seVaProc)
                    {
                        // Product serials are synced to the new counted amount only for types
                        // other than these two, and only when there is a shortage or surplus.
                        if (_cls.Type != SanadType.AnbarGardaniEntghali && _cls.Type != SanadType.AnbarGardaniDaemi)
                        {
                            var prdGuid = (Guid)DGrid[dgPrdGuid.Index, e.RowIndex].Value;
                            var depotGuid = (Guid)DGrid[DgDptGuid.Index, e.RowIndex].Value;
                            // The row is matched back to its source item by product and depot
                            // together. If no item matches or the list is null, SetPrdSerialAsync
                            // receives null.
                            var detCurrent = _listDetAll?.FirstOrDefault(x => x.PrdGuid == prdGuid && x.DptGuid == depotGuid);
                            var realAmount = Utilities.ParseToDecimal(DGrid[DGRealAmount.Index, e.RowIndex].Value.ToString());
                            await SetPrdSerialAsync(detCurrent, realAmount);
                        }
                    }
                }

                Modified = true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                {
                    _editCellSemaphore?.Release();
                }
                // Any pending refresh is cancelled and a new one starts on every exit path, so
                // totals match the grid after each edit. The new token also expires after 60
                // seconds.
                _refreshLableToken?.Cancel();
                _refreshLableToken = new CancellationTokenSource(60000);
                var tokenRefresh = _refreshLableToken.Token;
                Task.Run(() => RefreshLablesAsync(tokenRefresh));
            }
        }

        private void ProductGroupBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // The selection is always stored, but a new search runs only when the combo box
                // has focus, meaning the user changed it. Changes made from code while loading do
                // not search.
                if (cmbGroup.SelectedValue != null) SelectedGroupGuid = (Guid)cmbGroup.SelectedValue;

                if (!cmbGroup.Focused) return;

                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var token = _searchToken.Token;
                Task.Run(() => SearchAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void DepotBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbDepot.SelectedValue != null) SelectedDepotGuid = (Guid)cmbDepot.SelectedValue;

                if (!cmbDepot.Focused) return;

                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var token = _searchToken.Token;
                Task.Run(() => SearchAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void mnuZeroPositiveAmounts_Click(object sender, EventArgs e)
        {
            using var waiter = new Waiter("درحال صفرکردن مانده کالاها ...", this);
            try
            {
                // A null or empty filtered list returns without refreshing totals or marking the
                // form modified.
                if (!(_filteredList?.Any() ?? false))
                {
                    return;
                }

                foreach (var item in _filteredList)
                {
                    // Only rows with a nonzero recorded amount get a counted amount of zero, and
                    // only rows in the current filter are touched.
                    if (item.Amount != 0)
                    {
                        item.QtRealAmount = 0;
                    }
                }

                _refreshLableToken?.Cancel();
                _refreshLableToken = new CancellationTokenSource(60000);
                var tokenRefresh = _refreshLableToken.Token;
                Task.Run(() => RefreshLablesAsync(tokenRefresh));
                Modified = true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion
    }
}
