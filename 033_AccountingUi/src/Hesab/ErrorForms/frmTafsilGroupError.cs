/*
 * Shows a borderless, red-panelled form that lists tafsil group error rows and lets the user edit
 * a row or remove it by marking it inactive. The constructor binds the list it is given through
 * LoadDataAsync, which runs under a Waiter; after a successful edit or delete, the form loads the
 * list again from TafsilGroupErrorView. Every load replaces _loadDataToken, cancelling the
 * previous one, and each load checks its own token before binding, so an older load cannot
 * overwrite newer data. CurrentChanged on the binding source feeds SelectedItem, which the edit
 * and delete handlers read.
 */
using AccountingUi.EntitiesForDisplay;
using FormCustom;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hesab.ErrorForms
{
    public partial class frmTafsilGroupError : AccountingBaseForm
    {
        /// <summary>
        /// Shared by every load; the Dispose override in the designer half cancels and disposes it,
        /// which stops any load still pending.
        /// </summary>
        private System.Threading.CancellationTokenSource _loadDataToken;
        private List<AccountingUi.EntitiesForDisplay.TafsilGroupErrorView> _listError = default;
        private bool _isDisposed;
        /// <summary>
        /// Hides the base property so the checks in LoadDataAsync also stop once the custom Dispose
        /// has set _isDisposed.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        public AccountingUi.EntitiesForDisplay.TafsilGroupErrorView SelectedItem { get; private set; } = null;
        /// <summary>
        /// Guid.Empty means no row is selected; btnDelete_Click returns early in that case.
        /// </summary>
        public Guid SelectedGuid => SelectedItem?.Guid ?? Guid.Empty;
        KeyEventArgs _e = new KeyEventArgs(Keys.None);
        public frmTafsilGroupError(string contextGuid, List<AccountingUi.EntitiesForDisplay.TafsilGroupErrorView> listError) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.IndianRed;
                this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.IndianRed;
                _listError = listError;
                _loadDataToken?.Cancel();
                // The token cancels itself after 60000 ms, so a load that takes longer than a
                // minute returns at its next check without binding anything.
                _loadDataToken = new System.Threading.CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده ها"), this, LoadDataAsync(listError, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async Task LoadDataAsync(IEnumerable<TafsilGroupErrorView> lst, CancellationToken token = default)
        {
            try
            {
                // These checks repeat after every await because the form may close, or a newer
                // load may cancel this one, while the await is pending.
                if (this.IsDisposed || token.IsCancellationRequested) return;
                // A null list means a reload, so the current errors are fetched for the Accounting
                // system; the constructor passes its list, and the edit and delete handlers pass
                // null.
                if (lst == null)
                    lst = (await TafsilGroupErrorView.TafsilGroupErrorViewAsync(ContextGuid, PacketParser.Entities.EnSystem.Accounting, token)).value;

                if (this.IsDisposed || token.IsCancellationRequested) return;
                var listFroDisplay = lst?.ToSortableBindingList(token);
                if (this.IsDisposed || token.IsCancellationRequested) return;

                // Polls every 100 ms until the window handle exists, because BeginInvoke needs a
                // handle; the loop exits early on dispose or cancellation.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested) return;
                }

                if (this.IsDisposed || token.IsCancellationRequested) return;

                // Binding changes controls, so it is queued to the UI thread; the check inside
                // runs again because the form may close before the queued action runs.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;

                        tafsilGroupErrorViewBindingSource.DataSource = listFroDisplay;
                        // Edit is disabled when the list is null or empty.
                        BTNEdit_Dasti.Enabled = listFroDisplay?.Any() == true;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void frmTafsilGroupError_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposing on close cancels the load token at once instead of waiting for
            // finalization.
            Dispose(true);
        }
        private void frmTafsilGroupError_KeyDown(object sender, KeyEventArgs e)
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
        private void BTNEdit_Dasti_Click(object sender, EventArgs e)
        {
            try
            {
                this.Dgrid.Focus();
                // With no current row there is nothing to open; focusing the grid first keeps
                // keyboard flow there either way.
                if (SelectedItem == null)
                    return;


                var frm = new AccountingUi.Hesab.Forms.TafsilGroup.frmTafsilGroupNew(this.ContextGuid, SelectedItem.TafsilGroup);
                // Only an OK result triggers a reload; any other result leaves the grid unchanged.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new System.Threading.CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده ها"), this, LoadDataAsync(null, token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void tafsilGroupErrorViewBindingSource_CurrentChanged(object sender, EventArgs e)
        {

            try
            {
                // Current is null for an empty list, which clears both SelectedItem and the error
                // text box.
                SelectedItem = (TafsilGroupErrorView)tafsilGroupErrorViewBindingSource.Current;
                LBLError.Text = SelectedItem?.ErrorMessage;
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
        protected void FormKeyDown(KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.F7)
                {
                    this.BTNEdit_Dasti.PerformClick();
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnDelete_Click(object sender, EventArgs e)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                if (this.SelectedGuid == Guid.Empty) return;
                // A group that still has tafsil accounts is not removed; their count goes into the
                // error that the finally block shows.
                var listTafisl = await EntityCache.Business.Accounting.TafsilBusiness.GetAllAsync(this.ContextGuid, PacketParser.Entities.EnSystem.Accounting, new PacketParser.Filters.TafsilFilter { TafsilGroupGuid = this.SelectedGuid });
                if (listTafisl != null && listTafisl.Count() > 0)
                {
                    ret.AddError(PacketParser.Entities.EnSystem.Accounting,
                        PacketParser.Utilities.GetTranslate($"حساب انتخاب شده به علت داشتن {listTafisl.Count()} زیر حساب فعال  قابل حذف نمیباشد."));
                    return;
                }
                // The default button is the second one, so pressing Enter does not confirm the
                // removal.
                if (System.Windows.Forms.MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به حذف سطح تفصیلی انتخاب شده هستید ؟"), PacketParser.Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }
                // The group is kept but turned off: Status becomes false and the code range
                // becomes 0 to 0 before it is saved.
                this.SelectedItem.TafsilGroup.Status = false;
                this.SelectedItem.TafsilGroup.CodeMin = this.SelectedItem.TafsilGroup.CodeMax = 0;
                ret.AddReturnedValue(await this.SelectedItem.TafsilGroup.SaveAsync(PacketParser.Entities.EnSystem.Accounting, true));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Every return path reaches this block; for example, with no selection or a
                // declined prompt, ret holds no error, so the list is reloaded.
                if (ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret);
                }
                else
                {

                    _loadDataToken?.Cancel();
                    _loadDataToken = new System.Threading.CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    new FormCustom.Waiting.Waiter(PacketParser.Utilities.GetTranslate("بارگذاری داده ها"), this, LoadDataAsync(null, token));

                }
            }
        }
    }
}
