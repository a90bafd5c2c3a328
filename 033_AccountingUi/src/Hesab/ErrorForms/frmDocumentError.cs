/*
 * Shows DocumentWithoutSanadViewModel records in a read-only grid and lets the user repair them
 * one at a time or all together. LoadDataAsync runs on a thread pool task, waits for the window
 * handle, then binds the first 100 date-ordered rows on the UI thread. The binding source's
 * current row sets SelectedItem, which the single edit reads, while the bulk edit walks the list
 * given to the constructor. Every reload cancels the previous CancellationTokenSource and creates
 * one that expires after 60 seconds, and Dispose cancels the last one.
 */
using AccountingDal.Fendador;
using AccountingUi.SanadUi;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;

namespace AccountingUi.Hesab.ErrorForms
{
    public partial class frmDocumentError : FormCustom.AccountingBaseForm
    {
        #region BackGround Task

        /// <summary>
        /// Replaced before each reload, so an older load sees cancellation at its next check and
        /// does not overwrite the grid.
        /// </summary>
        private CancellationTokenSource _loadDataToken = null;

        #endregion

        #region Configs and Properties

        /// <summary>
        /// List passed to the constructor. The bulk edit sorts it by Date and works through it, and
        /// reloads never refresh it.
        /// </summary>
        private List<DocumentWithoutSanadViewModel> _listError;

        private KeyEventArgs _e = new KeyEventArgs(Keys.None);

        private bool _isDisposed = false;

        /// <summary>
        /// Dispose sets the local flag before calling base.Dispose, so the background load already
        /// counts the form as disposed while the base flag is still false.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }


        /// <summary>
        /// FormClosed calls Dispose(true) itself, so the form can reach here more than once, and
        /// the flag makes later calls return at once. Cancelling before disposing the token source
        /// lets a running load exit at its next check. Exceptions are logged, not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                if (disposing)
                {
                    components?.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Set only from the binding source's current row, and keeps its previous value when that
        /// row becomes null.
        /// </summary>
        public DocumentWithoutSanadViewModel SelectedItem { get; private set; }

        public Guid SelectedGuid => SelectedItem?.AsGuid ?? Guid.Empty;

        /// <summary>
        /// A null lst means fresh rows are fetched for ContextGuid, while the constructor passes
        /// its own list so the first display needs no fetch. Rows are ordered by Date but only the
        /// first 100 are bound, so with 250 rows the grid shows the 100 earliest.
        /// </summary>
        private async Task LoadDataAsync(IEnumerable<DocumentWithoutSanadViewModel> lst, CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;
                if (lst == null)
                {
                    lst = await DocumentWithoutSanadViewModel.GetAllAsync(this.ContextGuid);
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                SortableBindingList<DocumentWithoutSanadViewModel> listFroDisplay = lst?.OrderBy(q => q.Date).ToSortableBindingList(token);
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    // Polls every 100 ms until the handle exists, because BeginInvoke needs one.
                    // If the handle never appears, the token's 60-second limit ends the loop.
                    if (!this.IsHandleCreated)
                    {
                        await Task.Delay(100);
                        continue;
                    }
                    if (IsDisposed || token.IsCancellationRequested) return;
                    BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // Checked again on the UI thread because the form may have closed, or
                            // a newer load started, between posting and running.
                            if (IsDisposed || token.IsCancellationRequested) return;
                            DocumentErrorViewBindingSource.DataSource = listFroDisplay?.Take(100);
                            // A null or empty list disables single edit.
                            BTNEdit_Dasti.Enabled = (listFroDisplay?.Any() ?? false);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");

                        }
                    }));
                    break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        /// <summary>
        /// Enter starts single edit only while the grid has focus and marks the key handled. F7
        /// starts it whatever has focus.
        /// </summary>
        protected void FormKeyDown(KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        if (Dgrid.Focused)
                        {
                            e.Handled = true;
                            this.BTNEdit_Dasti.PerformClick();
                        }
                        break;
                    case Keys.F7:
                        this.BTNEdit_Dasti.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public frmDocumentError(string contextGuid, List<DocumentWithoutSanadViewModel> listError, AccountingDal.Access.Interfaces.IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                Access = menu;

                panelEx1.Style.BackColor1.Color = Color.IndianRed;
                panelEx1.Style.BackColor2.Color = Color.IndianRed;
            this._listError = listError;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                CancellationToken token = _loadDataToken.Token;
                // The list is both stored for the bulk edit and handed to the first load.
                Waiter waiter = new Waiter("بارگذاری داده ها".GetTranslate(), this, Task.Run(() => LoadDataAsync(listError, token)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmDocumentError_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void frmDocumentError_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                FormKeyDown(e);
                _e = e;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Dgrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.BTNEdit_Dasti.PerformClick();
        }

        /// <summary>
        /// Both buttons stay disabled until finally, so a second click cannot start an overlapping
        /// edit. The finally block also runs on the early return when nothing is selected.
        /// </summary>
        private async void BTNEdit_Dasti_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                this.Dgrid.Focus();
                this.BTNEdit.Enabled = false;
                this.BTNEdit_Dasti.Enabled = false;

                if (this.SelectedItem == null) return;
                var result = await CLSEditSanad.EditSanadAsync(this.ContextGuid, this, this.SelectedItem.AsType, this.SelectedGuid, this.Access, this.SelectedItem.SanadNo);
                // OK from the editor means the record may have changed, so the grid is reloaded.
                if (result == DialogResult.OK)
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    CancellationToken token = _loadDataToken.Token;
                    Waiter waiter = new Waiter("بارگذاری داده ها".GetTranslate(), this, Task.Run(() => LoadDataAsync(null, token)));
                }
                else
                {
                    // When the editor is not confirmed, cheque records of these two kinds are
                    // loaded by AsGuid. Each gets the current cashier as user if none is set and
                    // is saved again, with results collected in ret.
                    if (this.SelectedItem.AsType == Document.ChequeSanad)
                    {
                        var check = await ReceptionCheckBusiness.GetAsync(this.ContextGuid, this.SelectedItem.AsGuid);
                        if (check == null) return;

                        if (check?.UserGuid == null || check.UserGuid == Guid.Empty)
                        {
                            check.UserGuid = EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierGuid(this.ContextGuid); ;
                        }
                        ret.AddReturnedValue(await check.SaveAsync(system, (short)10));
                    }
                    else if (this.SelectedItem.AsType == Document.PardakhtCheckSanad)
                    {
                        var check = await PardakhtCheckShBusiness.GetAsync(this.ContextGuid, this.SelectedItem.AsGuid);
                        if (check == null) return;

                        if (check?.UserGuid == null || check.UserGuid == Guid.Empty)
                        {
                            check.UserGuid = EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierGuid(this.ContextGuid); ;
                        }
                        ret.AddReturnedValue(await check.SaveAsync(system, (short)10));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                this.Dgrid.Focus();
                this.BTNEdit.Enabled = true;
                this.BTNEdit_Dasti.Enabled = true;

                // Errors from the cheque save are shown. Otherwise a fresh load starts here and
                // cancels any load started above.
                if (ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret, "پیغام سیستم");
                }
                else
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    CancellationToken token = _loadDataToken.Token;
                    Waiter waiter = new Waiter("بارگذاری داده ها".GetTranslate(), this, Task.Run(() => LoadDataAsync(null, token)));
                }
            }
        }
        /// <summary>
        /// Edits every stored record in Date order with no window and no menu access. Each result
        /// is collected in ret, so one failure does not stop the rest.
        /// </summary>
        private async void BTNEdit_Click(object sender, EventArgs e)
        {
            if (!this.BTNEdit.Enabled || !this.BTNEdit.Visible) return;
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                this.BTNEdit.Enabled = false;
                this.BTNEdit_Dasti.Enabled = false;
                this.prgBar.Visible = true;
                this.Dgrid.Focus();
                int counter = 0;
                // Maximum is read before the null-conditional sort, so a null list throws here and
                // the catch records the exception.
                prgBar.Maximum = _listError.Count;
                prgBar.Value = 0;
                this._listError = this._listError?.OrderBy(q => q.Date).ToList();
                foreach (var l in _listError)
                {
                    if (this.IsDisposed) return;
                    // Set before each edit, so the bar counts finished items: with 3 items it
                    // reads 0, 1, 2 against a maximum of 3. Null items are skipped without
                    // advancing the counter.
                    prgBar.Value = counter;

                    if (l != null)
                    {
                        ret.AddReturnedValue(await CLSEditSanad.EditSanadAsync(this.ContextGuid, default(EnSystem), l.AsType, l.AsGuid, null));
                        counter += 1;
                    }
                }
                prgBar.Visible = false;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource(60000);
                CancellationToken token = _loadDataToken.Token;
                Waiter waiter = new Waiter("بارگذاری داده".GetTranslate(), this, Task.Run(() => LoadDataAsync(null, token)));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Adding the exception to ret makes the finally block report it.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Leaves the controls alone once the form is disposed, which is also the case
                // after the loop's early return.
                if (!this.IsDisposed)
                {
                    if (ret.HasError)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(ret, "خطا در بازسازی اطلاعات".GetTranslate());
                    }
                    this.BTNEdit.Enabled = true;
                    this.BTNEdit_Dasti.Enabled = true;
                }
            }
        }

        private void DocumentErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                if (DocumentErrorViewBindingSource.Current != null)
                {

                    // A null Current is ignored, so the previous selection stays.
                    this.SelectedItem = (DocumentWithoutSanadViewModel)DocumentErrorViewBindingSource.Current;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Hands the label's text to the shell to open.
            System.Diagnostics.Process.Start(lblLink.Text);
        }
    }
}
