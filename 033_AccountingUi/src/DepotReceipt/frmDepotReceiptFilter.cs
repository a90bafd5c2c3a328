/*
 * Lets the user edit a depot receipt or transfer filter that the caller passes in, and either
 * hands it back or runs the list search itself. The constructor stores the filter and starts
 * SetDataAsync in the background. SetDataAsync loads the selected account party's name, waits for
 * the window handle, then fills the controls on the UI thread. OK copies the controls back into
 * the same Filter object. In inherited mode it just closes with OK; otherwise it opens
 * frmDepotReceiptList and, in select mode, keeps the rows the user picked. The party search and
 * delete handlers change Filter.TafsilGuid right away, not on OK.
 */
using AccountingDal;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.DepotReceipt;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Hesab.Forms.Tafsil;
using AccountingUi.Properties;
using EntityCache.Cache;
using EntityCache.Cache.Accounting;
using EntityCache.Cache.Accounting.DepotReceipt;
using EntityCache.Cache.Accounting.Tafsil;
using EntityCache.Cache.MetadataAccounting.Tafsil;
using FormCustom.Cache;
using Utilities = PacketParser.Utilities;


namespace AccountingUi.DepotReceipt
{
    public partial class frmDepotReceiptFilter : AccountingBaseForm
    {
        #region Propertise

        /// <summary>
        /// Set by the Dispose override so a second call does nothing and the background fill loop
        /// can stop.
        /// </summary>
        private bool _isDisposed; // to detect redundant calls
        /// <summary>
        /// True once either this form's Dispose or the base form's flag has run; SetDataAsync
        /// checks it before and after each wait.
        /// </summary>
        public bool IsDisposed
        {
            get { return _isDisposed || base.IsDisposed; }
        }

        /// <summary>
        /// The caller's own object, changed in place, so the caller sees the edits without copying
        /// anything back.
        /// </summary>
        public PacketParser.Filters.DepotReceiptFilter Filter { get; private set; }
        public bool IsSelectMode { get; private set; }
        public bool IsInherited { get; private set; }

        /// <summary>
        /// Set only in select mode when the list form returns OK with at least one row; otherwise
        /// it stays null.
        /// </summary>
        public List<DepotReceiptDetailBusiness> SelectedItems { get; private set; }

        #endregion

        #region SetDataAsync

        private async Task SetDataAsync(CancellationToken token = default)
        {
            try
            {
                // Not awaited, so the cashier control loads on its own, and its failures are not
                // caught here.
                Task.Run(() => ucCashierNew1.InitAsync(ContextGuid, Filter.CashierGuid));

                TafsilBusiness tafsil = null;

                // The party lookup runs only when a non-empty guid is set; otherwise tafsil stays
                // null and the text box is left empty.
                if ((Filter?.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                    tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, Filter.TafsilGuid.Value, token: token, className:"SetDataAsync", method:"D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\DepotReceipt\\frmDepotReceiptFilter.cs");

                // Runs from the constructor before the window exists, and BeginInvoke needs a
                // handle, so this polls every 100 ms until the handle is created or the form
                // closes.
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        if (IsDisposed || token.IsCancellationRequested)
                            break;
                        continue;
                    }

                    if (IsDisposed || token.IsCancellationRequested)
                        break;

                    // Queues the control updates on the UI thread; the break after it makes sure
                    // they are queued only once.
                    BeginInvoke(new Action(() =>
                    {
                        // Checked again because the form may close between queuing and running.
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        try
                        {
                            // Any type other than Receipt or Transfer throws here, so the status,
                            // party and date fields stay unset and only a log entry remains.
                            switch (Filter.Type)
                            {
                                case EnDepotReceiptType.Receipt:
                                    Text = Utilities.GetTranslate("جستجوی پیشرفته رسید انبار");
                                    grpTafsil.Title = Utilities.GetTranslate("تحویل گیرنده");
                                    break;
                                case EnDepotReceiptType.Transfer:
                                    Text = Utilities.GetTranslate("جستجوی پیشرفته حواله انبار");
                                    grpTafsil.Title = Utilities.GetTranslate("ارسال کننده");

                                    break;
                                default:
                                    throw new NotImplementedException();
                            }

                            // IsTemp has three states: null checks All, true checks the
                            // not-in-stock-card option, and false checks the in-stock-card option.
                            if (Filter.IsTemp == null)
                                rbtnAllTemp.Checked = true;
                            if (Filter.IsTemp == true)
                                rbtnIsTemp.Checked = true;
                            if (Filter.IsTemp == false)
                                rbtnIsNotTemp.Checked = true;


                            txtTafsil.Text = tafsil?.Name;

                            ucDateNew1.SetDate(Filter.DateFrom, Filter.DateTo);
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

        #region Ctor

        /// <summary>
        /// A null filter throws before the try block, so that error reaches the caller; any later
        /// failure is only logged.
        /// </summary>
        public frmDepotReceiptFilter(string contextGuid, PacketParser.Filters.DepotReceiptFilter _filter, bool selectMode, bool isInherited = false) : base(contextGuid)
        {
            if (_filter == null)
            {
                throw new ArgumentNullException("Please Pass new Filter");
            }

            try
            {
                InitializeComponent();

                Filter = _filter;
                IsSelectMode = selectMode;
                IsInherited = isInherited;

                // This is only a first title. SetDataAsync later replaces it with the
                // advanced-search title, e.g. for Receipt, once the handle exists.
                Text = _filter.Type == EnDepotReceiptType.Receipt ? Utilities.GetTranslate("فیلتر رسیدهای ورود به انبار") : Utilities.GetTranslate("فیلتر حواله های خروج از انبار");

                // Fire and forget: the constructor returns before the data is shown.
                Task.Run(() => SetDataAsync());


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Runs both on FormClosed and from the framework; the flag turns later calls into no-ops.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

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

        private void frmDepotReceiptFilter_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes as soon as the form closes. Filter and SelectedItems are plain properties,
            // so callers can still read them afterwards.
            Dispose(true);
        }

        #endregion

        #region btnCancel

        private void btn_cancel_OnClick(object sender, EventArgs e)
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

        #endregion

        #region btnOk

        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            try
            {
               

                Filter.DateFrom = ucDateNew1.Date1;
                Filter.DateTo = ucDateNew1.Date2;
                Filter.CashierGuid = ucCashierNew1.CashierGuid;
                // The three radio buttons share panel4, so only one is checked and only one
                // assignment runs.
                if (rbtnAllTemp.Checked)
                    Filter.IsTemp = null;
                if (rbtnIsTemp.Checked)
                    Filter.IsTemp = true;
                if (rbtnIsNotTemp.Checked)
                    Filter.IsTemp = false;

                // In inherited mode the caller runs the search with the updated Filter, so this
                // form only returns OK.
                if (IsInherited)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }


                var frm = new frmDepotReceiptList(ContextGuid, Filter, IsSelectMode);

                // The filter form stays open if the list is cancelled, if not in select mode, or
                // if nothing was selected, so the user can change the filter and search again.
                if (await frm.ShowAsync(this)==DialogResult.OK)
                {
                        if (IsSelectMode)
                            if (frm.SelectedList?.Any() == true)
                            {
                                SelectedItems = frm.SelectedList;
                                DialogResult = DialogResult.OK;
                                Close();
                            }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Search Tafsil

        private async void btnSearchTafsil_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Opens the party picker at level-1 account parties with no preset selection.
                var frm = new FRMTafsil_Main(ContextGuid, null, "", null, EnMoeinTafsilRelationLevel.Tafsil, EnTafsilLevel.Level1);

                if (frm.ShowDialog(this) == DialogResult.OK) 
                {
                    // The guid is saved before the name lookup. If the lookup returns null, the
                    // guid stays set and the text is cleared.
                    Filter.TafsilGuid = frm.SelectedGuid;

                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, frm.SelectedGuid, token: default, className: "btnSearchTafsil_OnClick", method: "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\DepotReceipt\\frmDepotReceiptFilter.cs");

                    txtTafsil.Text = tafsil?.Name ?? "";

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region picDeleteTafsil

        private void picDeleteTafsil_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears the party condition at once; Cancel does not bring it back.
                Filter.TafsilGuid = null;
                txtTafsil.Text = "";

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region PnlButtons

        /// <summary>
        /// F5 and Esc run the same handlers as the OK and Cancel buttons.
        /// </summary>
        private void frmDepotReceiptFilter_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        btnOk.PerformClick();
                        break;
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion
    }
}
