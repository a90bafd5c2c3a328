/*
 * Shows the history of state changes for one received cheque in a read-only grid, with the
 * cheque's number, price and counterparty name in a header panel. The constructor starts two
 * background loads. Each fetches its data, waits until the window handle exists, and then updates
 * controls through BeginInvoke, checking cancellation and disposal before each step. The binding
 * source's current row is copied into Current, which the preview, delete and key handlers read.
 * Insert and delete disable both buttons, do their work, then reload the list under a fresh
 * 60-second token; if the reloaded list is empty the form closes with OK.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Khazane.Reception;
using EntityCache;
using FormCustom;
using FormCustom.Cache;
using FormCustom.ManagementPassword;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Configs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;

namespace AccountingUi.Check.Check
{
    public partial class frmChequeMOperation : AccountingBaseForm
    {
        /// <summary>
        /// Replaced by the cheque's stored status in LoadCheckInfoAsync and passed to RemoveAsync
        /// when an operation is deleted.
        /// </summary>
        public PacketParser.Entities.ENUMCheck LastStatus { get; private set; } = PacketParser.Entities.ENUMCheck.Mojod;
        /// <summary>
        /// Used only by reloads after insert or delete: each one cancels the previous source and
        /// creates a new one with a 60000 ms timeout. The constructor's loads run with the default
        /// token instead.
        /// </summary>
        private CancellationTokenSource _loadDataToken = new CancellationTokenSource();
        /// <summary>
        /// Mirrors ChequeBindingSource.Current through CurrentChanged; null while no row is
        /// current.
        /// </summary>
        public ChequeMOperationReportBusiness Current { get; private set; }
        public IMenuAccess Access { get; private set; }
        private Guid _chequeGuid;
        private bool _isRemoveOldSanad;
        private bool _isDisposed;
        /// <summary>
        /// Hides the base property so the background loads also stop once Dispose has started, not
        /// only after the base form reports disposal.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// isRemoveOldSanad is passed to RemoveAsync, and after any insert or delete it leaves the
        /// insert button disabled. Both loads are started without awaiting; each logs its own
        /// exceptions.
        /// </summary>
        public frmChequeMOperation(string contextGuid, System.Guid chequeGuid, IMenuAccess _menu,bool isRemoveOldSanad = false) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                DGrid.Initialize(AccountingDal.Settings.ApllicationSettings.APPSettings.Font);
                this._chequeGuid = chequeGuid;
                this._isRemoveOldSanad = isRemoveOldSanad;
                Access = _menu;
                Task.Run(() => LoadDataAsync());
                Task.Run(() => LoadCheckInfoAsync());
            }
            catch (Exception e)
            {
               Serilog.Log.Error(e, "");
            }

        }
        /// <summary>
        /// Operations ordered by Ordinal. Null until the first load finishes; delete and
        /// btnUpdateCheque use its highest Ordinal.
        /// </summary>
        private IEnumerable<ChequeMOperationReportBusiness>? _list;
        private async Task LoadDataAsync(CancellationToken token = default)
        {
            try
            {
                _list = await ChequeMOperationBusiness.GetAllReportAsync(ContextGuid, _chequeGuid);
                _list = _list?.OrderBy(q => q.Ordinal);
                if (token.IsCancellationRequested || IsDisposed) return;
                // BeginInvoke needs a window handle. The constructor starts this task before the
                // form is shown, so the loop polls every 100 ms until the handle exists or the
                // load is abandoned.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }
                if (token.IsCancellationRequested || IsDisposed) return;
                BeginInvoke(new Action(() =>
                {
                    // Checked again on the UI thread, because the form may be disposed between
                    // posting and running this delegate.
                    if (token.IsCancellationRequested || IsDisposed) return;
                    try
                    {
                        ChequeBindingSource.DataSource = _list?.ToSortableBindingList(token);
                    }
                    catch (Exception e)
                    {
                        Serilog.Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
               Serilog.Log.Error(e, "");
            }
        }

        private async Task LoadCheckInfoAsync(CancellationToken token = default)
        {
            try
            {
                var name = "";
                // If no cheque is found, the name stays empty, LastStatus keeps its default and
                // the labels show an empty number and 0.
                var _cheque = await ReceptionCheckBusiness.GetAsync(ContextGuid, _chequeGuid, cancellationToken: default);
                if (_cheque != null)
                {
                    name = (await _cheque.GetTafsilAsync<TafsilBusiness>(system))?.Name ?? "";
                    LastStatus = _cheque.Status;
                }
                if (token.IsCancellationRequested || IsDisposed) return;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }
                if (token.IsCancellationRequested || IsDisposed) return;
                BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed) return;
                    try
                    {
                        lblNumber.Text = _cheque?.Number;
                        // N0 rounds to whole units with group separators from the current culture,
                        // for example 1234567.4 becomes "1,234,567".
                        lblPrice.Text = (_cheque?.Price ?? 0).ToString("N0");
                        lblTafsilName.Text = name;
                    }
                    catch (Exception e)
                    {
                        Serilog.Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
               Serilog.Log.Error(e, "");
            }
        }
        /// <summary>
        /// The _isDisposed guard makes cleanup run once, since FormClosed and Close can both lead
        /// here. Cancelling the reload token makes a pending LoadDataAsync skip its UI update.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// BindingSource.Current is null when the list has no items, so Current becomes null rather
        /// than throwing.
        /// </summary>
        private void ChequeBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                Current = (ChequeMOperationReportBusiness)ChequeBindingSource.Current;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Escape closes with Cancel, F5 clicks the insert button, and Enter is marked handled
        /// before it opens the current row's document.
        /// </summary>
        private async void frmChequeMOperation_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    this.Close();
                }
                else if (e.KeyCode == Keys.F5)
                {
                    btnInsertOperation.PerformClick();
                }
                else if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    await PreviewSanadAsync();
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// A missing row or a SanadNO of 0 or less shows an error naming that number (0 when there
        /// is no row). Otherwise the document form opens without blocking this form.
        /// </summary>
        private async Task PreviewSanadAsync()
        {
            try
            {
                if ((Current?.SanadNO ?? 0) <= 0)
                {
                    await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate($"سند با شماره {Current?.SanadNO ?? 0} یافت نشد"), "خطا");
                }
                else
                {
                    var frm = await AccountingUi.SanadUi.frmSanadNew.GetFactoryAsync(ContextGuid,
                        Current.SanadNO, Access);
                    frm.FormClosed += Frm_FormClosed;
                    frm.Show();
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Removes the handler so the opened form holds no reference to this form after it closes.
        /// </summary>
        private void Frm_FormClosed(object? sender, FormClosedEventArgs e)
        {
            try
            {
                (sender as CacheBaseForm).FormClosed -= Frm_FormClosed;

            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Both buttons are disabled first. Every early return still reaches finally, which
        /// re-enables them and reloads the list when res has no error. The management password
        /// dialog must return OK before anything is removed.
        /// </summary>
        private async void btnDeleteOperation_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                btnInsertOperation.Enabled = btnDeleteOperation.Enabled = false;
                
                if (Current == null) return;
                var rcv = new frmManagementPass(ContextGuid, true);
                if (rcv.ShowDialog(this) != DialogResult.OK) return;
                // Only the operation with the highest Ordinal may be deleted. For ordinals 1, 2
                // and 3 with row 2 selected, 2 < 3 and an error is raised. If _list is null, the
                // comparison with null is false and deletion goes ahead.
                var OldSandOP = _list?.OrderByDescending(q => q.Ordinal).FirstOrDefault()
                    ?.Ordinal;
                if (Current.Ordinal < OldSandOP)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate(
                        "با توجه به اینکه بعد از عملیات جاری، عملیات دیگری وجود دارد، لذا شما مجاز به حذف این عملیات نمی باشید"),methodName: nameof(btnDeleteOperation_Click));
                    return;
                }
                // The operation is fetched again by Guid. If it no longer exists or the user
                // answers No, nothing is removed and the list simply reloads.
                var OP = await ChequeMOperationBusiness.GetAsync(ContextGuid, Current.Guid);
                if (OP != null && MessageBox.Show(
                        PacketParser.Utilities.GetTranslate("آیا از حذف عملیات چک اطمینان دارید؟"),
                        PacketParser.Utilities.GetTranslate("پیغام سیستم"),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.Yes)
                    res.AddReturnedValue(await OP.RemoveAsync(system, _isRemoveOldSanad, LastStatus));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                btnDeleteOperation.Enabled = true;
                // Insert stays disabled in remove-old-sanad mode.
                btnInsertOperation.Enabled = !this._isRemoveOldSanad;
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    await LoadDataAsync(token);
                    // After a successful delete, an empty or null list means no operations remain,
                    // so the form closes with OK.
                    if (!(_list?.Any() ?? false))
                    {
                        DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
            }
        }

        private async void btnInsertOperation_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                btnInsertOperation.Enabled = btnDeleteOperation.Enabled = false;
               
                // Whatever FixChequeAsync reports is merged into res, and finally decides between
                // showing errors and reloading the grid.
                res.AddReturnedValue(await FixChequeAsync());
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                btnDeleteOperation.Enabled = true;
                btnInsertOperation.Enabled = !this._isRemoveOldSanad; 
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    await LoadDataAsync(token);
                }
            }
        }

        /// <summary>
        /// Takes the operation with the highest Ordinal and forces the cheque's status to that
        /// operation's NewState. When there is no operation, nothing is sent, but finally still
        /// closes the form with OK because res has no error.
        /// </summary>
        private async void btnUpdateCheque_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var moperation=this._list?.OrderBy(x => x.Ordinal).LastOrDefault();
                if (moperation != null)
                {
                    ViewChequeMForceUpdateConfig ccon = new()
                    {
                        ChequeGuid = this._chequeGuid,
                        Status = moperation.NewState
                    };
                    res.AddReturnedValue(await ViewCheckMBusiness.ForceUpdateChecqueStatusAsync(
                       ContextGuid, ccon, cancellationToken: default));
                    return;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close(); 
                }
            }
        }

        /// <summary>
        /// Disposes as soon as the form closes, so the loads and the reload token stop at once.
        /// </summary>
        private void frmChequeMOperation_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);

        }

        /// <summary>
        /// Double-clicking a row opens the same document preview as Enter.
        /// </summary>
        private async void DGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            await PreviewSanadAsync();

        }
    }
}
