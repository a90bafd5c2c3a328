/*
 * Shows a modal filter for received cheques that edits, in place, the ReceptionChequeFilter object
 * passed in by the caller. The constructor starts a background load of bank and cash-box detail
 * accounts, which in turn starts a separate lookup of the selected processor's name. Both wait
 * until the window handle exists, then move to the UI thread with BeginInvoke, checking the
 * disposed flag and their token before touching controls. Picking a processor restarts only the
 * name lookup, under a fresh token. Finish writes both combo choices into Filter and closes with
 * OK; closing either way disposes the form.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Customers.Customers;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using PacketParser.Entities.CacheModels.Base;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Properties;

namespace AccountingUi.Check.Check
{
    public partial class frmChequeMFilter
    {
        /// <summary>
        /// Belongs to the processor-name lookup. Each new search cancels the previous source, so an
        /// older lookup that finishes late skips its UI update. Dispose cancels the source and sets
        /// this field to null.
        /// </summary>
        private CancellationTokenSource _loadTafsilToken = new CancellationTokenSource();
        /// <summary>
        /// Set once, by Dispose. The background loops read it through IsDisposed.
        /// </summary>
        private bool _isDisposed;

        public frmChequeMFilter(string contextGuid, ReceptionChequeFilter filter, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                Filter = filter;
                Access = _menu;

                // Loads the data off the UI thread without awaiting it. SetDataAsync catches and
                // logs its own errors, so nothing here observes them.
                Task.Run(() => SetDataAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public ReceptionChequeFilter Filter { get; private set; }
        public IMenuAccess Access { get; private set; }
        /// <summary>
        /// Hides the base property so the background loops also stop once this form's own Dispose
        /// has begun, even before the base sets its flag.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        #region Methods

        private async Task SetDataAsync(CancellationToken token = default)
        {
            try
            {
                var bankList = await BankBusiness.GetAllAsync(ContextGuid, system,
                        token: token, isGet: true);

                var sandouqList = await SandoghBusiness.GetAllAsync(ContextGuid, system,
                    isGet: true,
                    token: token);

                // The Guid.Empty entry gives the combo a choice that maps to no account. The later
                // sort by Name places it wherever its name falls, not necessarily first.
                List<TafsilBusiness> tafsilList =
                [
                    new(ContextGuid)
                    {
                        Guid = Guid.Empty,
                        Name = PacketParser.Utilities.GetTranslate("[لطفا محل چک را انتخاب نمایید ...]")
                    }
                ];

                if (bankList is not null && bankList.Any())
                    tafsilList.AddRange(bankList.Select(q => q.Tafsil));

                if (sandouqList is not null && sandouqList.Any())
                    tafsilList.AddRange(sandouqList.Select(q => q.Tafsil));

                // начало в фоне пока форма не готова
                _ = Task.Run(() => LoadTafsilAsync(token));

                // BeginInvoke needs a window handle, so this loop waits in 100 ms steps until one
                // exists. The constructor passes no token, so in practice only disposal ends the
                // wait early.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // возврат в расписание пользовательского интерфейса
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // The list must be bound before SelectedValue is set, because selection by
                        // value searches the bound items.
                        TafsilBindingSource.DataSource = tafsilList.OrderBy(q => q.Name).ToSortableBindingList(token);

                        if ((Filter?.DebitTafsilGuid).GetValueOrDefault() != Guid.Empty)
                            cmbBankSandouq.SelectedValue = Filter.DebitTafsilGuid.Value;

                        // The mapping is null to 0, true to 1 and false to 2. btnFinish_OnClick
                        // reads the same mapping back, so the two must change together.
                        if (!Filter.IsSayadiRegistered.HasValue)
                            cmbSayadyRegistered.SelectedIndex = 0;
                        else
                        {
                            if (Filter.IsSayadiRegistered.Value)
                                cmbSayadyRegistered.SelectedIndex = 1;
                            else cmbSayadyRegistered.SelectedIndex = 2;
                        }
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

        private async Task LoadTafsilAsync(CancellationToken token = default)
        {
            try
            {
                string creditTafsilName = "";

                // A null or Guid.Empty TafsilGuid leaves the name empty, so the text box is
                // cleared instead of keeping an older name.
                if (Filter.TafsilGuid.GetValueOrDefault() != Guid.Empty)
                    creditTafsilName = (await TafsilBusiness
                        .GetAsync(ContextGuid, system, Filter.TafsilGuid.Value,
                            token: token).ConfigureAwait(true))?.Name ?? "";

                while (!IsHandleCreated)
                {
                    // When the token is cancelled, this delay throws. The outer catch logs the
                    // exception, and the UI update is skipped.
                    await Task.Delay(100, token);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                
                BeginInvoke(new Action(() =>
                {   
                    // Checked again on the UI thread, because disposal or a newer search may
                    // happen between queuing this callback and running it.
                    if(IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        txtPardazandeName.Text = creditTafsilName;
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

        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed already calls Dispose(true). Any later call, such as a caller
                // disposing the form after ShowDialog, returns here before base.Dispose can run
                // twice.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                _loadTafsilToken?.Cancel();
                _loadTafsilToken = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Events

        private void frmChequeMFilter_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape and F5 go through PerformClick, so the keys run exactly the same handlers
                // as the buttons.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnFinish.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnFinish_OnClick(object sender, EventArgs e)
        {
            try
            {
                // For example, index 2 sets IsSayadiRegistered to false. An index of -1, meaning
                // nothing is selected, leaves the earlier value unchanged.
                switch (cmbSayadyRegistered.SelectedIndex)
                {
                    case 0:
                        Filter.IsSayadiRegistered = null;
                        break;
                    case 1:
                        Filter.IsSayadiRegistered = true;
                        break;
                    case 2:
                        Filter.IsSayadiRegistered = false;
                        break;
                }

                // Choosing the Guid.Empty entry stores Guid.Empty, not null.
                if (cmbBankSandouq.SelectedValue is not null)
                    Filter.DebitTafsilGuid = (Guid) cmbBankSandouq.SelectedValue;
                
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnSearchPardazande_OnClick(object sender, EventArgs e)
        {
            try
            {
                FrmCustomerMainNew pardazande = new(ContextGuid, Access, isForSelect: true);

                // Only an OK result changes the filter. Any other result leaves TafsilGuid and the
                // shown name as they were.
                if (pardazande.ShowDialog(this) != DialogResult.OK)
                    return;

                Filter.TafsilGuid = pardazande.SelectedGuid;

                _loadTafsilToken?.Cancel();
                // The 60000 ms timeout cancels the lookup after one minute, even while the form
                // stays open.
                _loadTafsilToken = new CancellationTokenSource(60000);
                var token = _loadTafsilToken.Token;

                _ = Task.Run(() => LoadTafsilAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmChequeMFilter_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes the form as soon as it closes. The caller's filter object has already
            // received the changes, because Filter is that same object.
            Dispose(true);
        }

        #endregion
    }
}
