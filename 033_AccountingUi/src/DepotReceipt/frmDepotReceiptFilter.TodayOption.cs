/*
 * Shows and edits a DepotReceiptFilter. The constructor stores the caller's filter and starts
 * SetDataAsync on a pool thread; that method looks up the tafsil name, waits for the window
 * handle, then switches to the UI thread to set the title and copy the filter's type, temp state,
 * cashier and dates into the controls. The Load handler seeds the date and time fields and fills
 * the cashier list. On OK the chosen options are written back into the same Filter object. An
 * inherited form then closes with OK; otherwise frmDepotReceiptList opens with the filter and, in
 * select mode, the rows picked there are kept.
 */
using AccountingUi.Hesab.Forms.Tafsil;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.DepotReceipt;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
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

namespace AccountingUi.DepotReceipt
{
    public partial class frmDepotReceiptFilter : CacheBaseForm
    {
        /// <summary>
        /// Set by the first Dispose call so later calls return early; the background loop in
        /// SetDataAsync also reads it to stop waiting.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Combines the local flag with the base flag, so this becomes true as soon as Dispose
        /// starts, before base disposal has finished.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// The caller's object itself, changed in place by btnOk_OnClick, btnSearchTafsil_OnClick
        /// and picDeleteTafsil_Click rather than copied.
        /// </summary>
        public DepotReceiptFilter Filter { get; private set; }

        /// <summary>
        /// When true, btnOk_OnClick closes with OK only after the list form returns a non-empty
        /// selection.
        /// </summary>
        public bool IsSelectMode { get; private set; }

        /// <summary>
        /// When true, OK writes the filter and closes without opening the list form.
        /// </summary>
        public bool IsInherited { get; private set; }

        /// <summary>
        /// Stays null unless a select-mode search returns at least one row.
        /// </summary>
        public List<DepotReceiptDetailBusiness> SelectedItems { get; private set; }

        private async Task SetDataAsync(CancellationToken token = default)
        {
            try
            {
                TafsilBusiness tafsil = null;
                // A null or empty TafsilGuid skips the lookup, so tafsil stays null and txtTafsil
                // is later set to null text.
                if ((Filter?.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, Filter.TafsilGuid.Value, token: token);
                }


                // The constructor starts this method before the form is shown, and BeginInvoke
                // needs a created handle, so it polls every 100 ms. Disposal or cancellation ends
                // the wait early.
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (this.IsHandleCreated)
                        break;

                    await Task.Delay(100);
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                {
                    // Checked again because the form can close between queuing this delegate and
                    // running it.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        // Only Receipt and Havale are handled. Any other type throws, the inner
                        // catch logs it, and every control below keeps its designer default.
                        switch (Filter.Type)
                        {
                            case EnDepotReceiptType.Receipt:
                                Text = $"جستجوی پیشرفته رسید انبار";
                                grpTafsil.Title = "تحویل گیرنده";
                                break;
                            case EnDepotReceiptType.Havale:
                                Text = $"جستجوی پیشرفته حواله انبار";
                                grpTafsil.Title = "ارسال کننده";
                                break;
                            default:
                                throw new ArgumentOutOfRangeException(nameof(Filter.Type));
                        }

                        // The three checks map the nullable IsTemp onto exactly one radio: null
                        // selects all, true selects temp, false selects not temp.
                        if (Filter.IsTemp == null)
                            rbtnAllTemp.Checked = true;

                        if (Filter.IsTemp == true)
                            rbtnIsTemp.Checked = true;

                        if (Filter.IsTemp == false)
                            rbtnIsNotTemp.Checked = true;



                        txtTafsil.Text = tafsil?.Name;

                        // This can run before Load has filled the cashier list, so Load applies
                        // the same selection again after binding.
                        if ((Filter?.CashierGuid ?? Guid.Empty) != Guid.Empty)
                            cmbCashier.SelectedValue = Filter.CashierGuid.Value;


                        // A range inside one calendar day shows as a single date. For example,
                        // 2024-03-05 00:00 to 2024-03-05 23:59:59 selects rbtnInDate, so a saved
                        // today range reappears as a specific date. Ranges across different days
                        // select between mode.
                        if (Filter.DateFrom == null && Filter.DateTo == null)
                        {
                            rbtnAllDate.Checked = true;
                        }
                        else if (Filter.DateFrom.Value.Year == Filter.DateTo.Value.Year &&
                            Filter.DateFrom.Value.Month == Filter.DateTo.Value.Month &&
                            Filter.DateFrom.Value.Day == Filter.DateTo.Value.Day)
                        {
                            rbtnInDate.Checked = true;
                            txtInDate.MiladiDate = Filter.DateFrom.Value;
                        }
                        else
                        {
                            rbtnBetweenDate.Checked = true;
                            txtDateFrom.MiladiDate = Filter.DateFrom.Value;
                            txtDateTo.MiladiDate = Filter.DateTo.Value;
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
        /// <summary>
        /// A null filter throws before InitializeComponent runs; other failures are logged and
        /// swallowed. SetDataAsync is started without awaiting and gets the default token, so only
        /// disposal can stop it.
        /// </summary>
        public frmDepotReceiptFilter(string contextGuid, DepotReceiptFilter _filter, bool selectMode,
            bool isInherited = false) : base(contextGuid)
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

                _ = Task.Run(() => SetDataAsync());


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The guard makes the explicit call from FormClosed and any later call by the framework
        /// run disposal only once. Exceptions are logged, not rethrown.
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

        /// <summary>
        /// Disposes as soon as the form closes. The flag in Dispose keeps a second call from
        /// repeating the work.
        /// </summary>
        private void frmDepotReceiptFilter_FormClosed(object sender, FormClosedEventArgs e)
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
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The steps run in order: dates, then temp state, then cashier, then either close or open
        /// the list. Each block is guarded by its own radio, and only one radio per group is
        /// checked. At 14:20 on some day, Today gives 00:00:00 through 23:59:59 of that day. In
        /// between mode the seconds are zero, so a To time of 23:59 gives 23:59:00.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            try
            {


                if (rbtnAllDate.Checked)
                {
                    Filter.DateFrom = Filter.DateTo = null;
                }

                if (rbtnToday.Checked)
                {
                    Filter.DateFrom = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                    Filter.DateTo = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                }

                if (rbtnInDate.Checked)
                {
                    Filter.DateFrom = new DateTime(txtInDate.MiladiDate.Year, txtInDate.MiladiDate.Month,
                        txtInDate.MiladiDate.Day, 0, 0, 0);
                    Filter.DateTo = new DateTime(txtInDate.MiladiDate.Year, txtInDate.MiladiDate.Month,
                        txtInDate.MiladiDate.Day, 23, 59, 59);
                }

                if (rbtnBetweenDate.Checked)
                {
                    Filter.DateFrom = new DateTime(txtDateFrom.MiladiDate.Year, txtDateFrom.MiladiDate.Month,
                        txtDateFrom.MiladiDate.Day, (int)txtHourFrom.Value, (int)txtMinFrom.Value, 0);
                    Filter.DateTo = new DateTime(txtDateTo.MiladiDate.Year, txtDateTo.MiladiDate.Month,
                        txtDateTo.MiladiDate.Day, (int)txtHourTo.Value, (int)txtMinTo.Value, 0);
                }


                if (rbtnAllTemp.Checked)
                {
                    Filter.IsTemp = null;
                }

                if (rbtnIsTemp.Checked)
                {
                    Filter.IsTemp = true;
                }

                if (rbtnIsNotTemp.Checked)
                {
                    Filter.IsTemp = false;
                }

                // The Guid.Empty placeholder added in Load counts as no cashier, so CashierGuid
                // becomes null.
                if (cmbCashier.SelectedValue != null && (Guid)cmbCashier.SelectedValue != Guid.Empty)
                    Filter.CashierGuid = (Guid)cmbCashier.SelectedValue;
                else
                {
                    Filter.CashierGuid = null;
                }



                if (IsInherited)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }


                // The list form receives the same Filter instance. Unless select mode gets a
                // non-empty selection, this form stays open, and the user can change options and
                // search again.
                frmDepotReceiptList frm = new frmDepotReceiptList(ContextGuid, Filter, IsSelectMode);
                var res = await frm.ShowAsync(this);
                if (res == DialogResult.OK && IsSelectMode)
                {
                    var dr = frm.SelectedList;
                    if (dr != null && dr.Any())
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

        /// <summary>
        /// All three date boxes start at today, and then the From date moves to the start of its
        /// month. With the hours set to 00:00 and 23:59, the between range defaults to month-start
        /// 00:00 through today 23:59.
        /// </summary>
        private async void frmDepotReceiptFilter_Load(object sender, EventArgs e)
        {
            try
            {
                txtInDate.Today();
                txtDateTo.Today();
                txtDateFrom.Today();
                txtDateFrom.GotoStartOfMonthInThisYear((enMonth)(int)txtDateFrom.Month);
                txtMinFrom.Value = txtHourFrom.Value = 0;
                txtHourTo.Value = 23;
                txtMinTo.Value = 59;
                LBLToday.Text = Calendar.MiladitoShamsiFarsi(DateManagment.DateM);


                // Only cashiers fetched with status true are listed. A Guid.Empty placeholder is
                // added and sorted by name with the rest, so the list has a no-selection entry
                // even when it would otherwise be empty.
                var cashierList = await CashierBusiness.GetAllAsync(ContextGuid, status: true);
                var crs = cashierList?.ToList() ?? new List<CashierBusiness>();
                crs.Add(new CashierBusiness(ContextGuid) { Guid = Guid.Empty, Name = "[کاربر انتخاب نشده است]" });
                CashierBindingSource.DataSource = crs.OrderBy(q => q.Name).ToSortableBindingList();
                if ((Filter?.CashierGuid ?? Guid.Empty) != Guid.Empty)
                    cmbCashier.SelectedValue = Filter.CashierGuid.Value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// One handler serves all four date radios. Only the panel for the chosen mode is enabled;
        /// Today and All Dates disable both panels.
        /// </summary>
        private void rbtnToday_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbtnToday.Checked || rbtnAllDate.Checked)
                {
                    pnlBetweenDate.Enabled = pnlInDate.Enabled = false;
                }
                else if (rbtnInDate.Checked)
                {
                    pnlBetweenDate.Enabled = false;
                    pnlInDate.Enabled = true;
                }
                else if (rbtnBetweenDate.Checked)
                {
                    pnlBetweenDate.Enabled = true;
                    pnlInDate.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// The picked Guid is written into Filter as soon as the modal picker returns OK, before
        /// the user confirms this form. The name is fetched only for display.
        /// </summary>
        private async void btnSearchTafsil_OnClick(object sender, EventArgs e)
        {
            try
            {
                FRMTafsil_Main frm = new FRMTafsil_Main(ContextGuid);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    Filter.TafsilGuid = frm.SelectedGuid;
                    var t = await TafsilBusiness.GetAsync(ContextGuid, system, frm.SelectedGuid);
                    txtTafsil.Text = t?.Name ?? "";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Clears the tafsil condition directly on Filter; btnOk_OnClick never touches TafsilGuid,
        /// so this value is the one that remains.
        /// </summary>
        private void picDeleteTafsil_Click(object sender, EventArgs e)
        {
            try
            {
                Filter.TafsilGuid = null;
                txtTafsil.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// KeyPreview, set in the designer, lets the form see these keys before the focused
        /// control, so Escape and F5 work from any field.
        /// </summary>
        private void frmDepotReceiptFilter_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnOk.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
