/*
 * Builds the coupon report filter dialog and hands the chosen filter back. Seven filter controls
 * can each be shown or hidden by a checkable context-menu item. The constructor starts
 * SetDataAsync in the background. It loads the current cashier, waits for the window handle and
 * then, on the UI thread, sets the menu checks either from the cashier's saved display settings
 * (when no filter was passed) or from whichever fields of the passed filter are set, and schedules
 * RedrawAsync. RedrawAsync makes each control's visibility match its menu item, stacks the visible
 * controls top to bottom, resizes the form and centres it vertically. Every layout trigger cancels
 * the previous redraw token before starting a new redraw, so an earlier pending redraw stops at
 * its next token check.
 */
#nullable disable
namespace AccountingUi.DiscountCoupon.Coupon
{
    using AccountingUi.Report.UC.NewUserControls;
    using EntityCache.Business.Accounting;
    using FormCustom;
    using FormCustom.UC;
    using PacketParser;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Filters.CouponDiscount;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    /// <summary>
    /// The report button copies the values of the visible, enabled controls into Filter. It then
    /// either closes with OK (when IsInherited is set) or opens frmListCoupon with that filter.
    /// </summary>
    public class frmCouponFilter : AccountingBaseForm
    {
        /// <summary>
        /// Set as the first step of Dispose. Through IsDisposed, background tasks see the disposal
        /// as soon as it begins, before base.IsDisposed turns true.
        /// </summary>
        private bool _isDisposed;

        private IContainer components;
        internal Panel Panel1;
        private UcButtons btnReport;
        private UcDateNew ucDateNew1;
        private UcCashierNew ucCashierNew1;
        internal ContextMenuStrip ContextMenuStrip1;
        private ToolStripMenuItem mnuDate;
        private ToolStripMenuItem mnuUsage;
        private ToolStripMenuItem mnuServerStatus;
        private ToolStripMenuItem mnuCashier;
        internal ToolStripSeparator ToolStripSeparator1;
        internal ToolStripMenuItem mnuSave;
        private UcCouponUsingStatus ucCouponUsingStatus1;
        private UcServerStatusNew ucServerStatusNew1;
        private UcCouponMode ucCouponMode1;
        private ToolStripMenuItem mnuMode;
        private ToolStripMenuItem mnuExpiration;
        private ToolStripMenuItem mnuGenerator;
        private UcCouponExpirationType ucExpirationDate;
        private UcCouponGenerationType ucGenerator;

        #region Properties

        /// <summary>
        /// btnReport_OnClick writes into this object's fields in place, so the caller that passed
        /// it in sees the chosen values after the dialog closes.
        /// </summary>
        public CouponFilter Filter { get; private set; }
        /// <summary>
        /// When true, the report button ends the dialog with DialogResult.OK instead of opening the
        /// coupon list itself.
        /// </summary>
        public bool IsInherited { get; private set; }

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Owns the 60-second load started by the constructor; Dispose cancels it.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Replaced on every redraw request; cancelling the old source is what makes an earlier
        /// queued redraw return without touching the layout.
        /// </summary>
        private CancellationTokenSource _redrawToken;

        #endregion

        #region SetDataAsync

        /// <summary>
        /// Runs on a pool thread, so every control access is marshalled through BeginInvoke.
        /// Disposal or cancellation is checked after each await and again inside the UI callback,
        /// because the form may close at any of those points.
        /// </summary>
        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                var cash = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)
                    .ConfigureAwait(false);
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, and this task starts in the constructor
                // before the form is shown, so it polls every 100 ms until the handle exists.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // Both ends of the range start at DateManagment.DateM. When the filter
                        // carries dates, they overwrite this further down.
                        this.ucDateNew1.SetDate(DateManagment.DateM, DateManagment.DateM);

                        // The cashier and server-status controls load their own lists in the
                        // background. They get the filter's cashier and status, or null when there
                        // is no filter.
                        _ = Task.Run(() => ucCashierNew1.InitAsync(ContextGuid, Filter?.CashierGuid, token));
                        _ = Task.Run(() => ucServerStatusNew1.InitAsync(ContextGuid, Filter?.ServerStatus, token));

                        // With no filter, the menu follows the cashier's saved display flags. Each
                        // check is assigned only when it differs from the saved flag.
                        if (Filter == null)
                        {
                            if (mnuDate.Checked != cash.Settings.OtherSettings.Coupon.DisplayFilterDate)
                                mnuDate.Checked = cash.Settings.OtherSettings.Coupon.DisplayFilterDate;
                            if (mnuUsage.Checked != cash.Settings.OtherSettings.Coupon.DisplayFilterUsageStatus)
                                mnuUsage.Checked = cash.Settings.OtherSettings.Coupon.DisplayFilterUsageStatus;
                            if (mnuServerStatus.Checked != cash.Settings.OtherSettings.Coupon.DisplayFilterServerStatus)
                                mnuServerStatus.Checked = cash.Settings.OtherSettings.Coupon.DisplayFilterServerStatus;
                            if (mnuCashier.Checked != cash.Settings.OtherSettings.Coupon.DisplayFilterCashier)
                                mnuCashier.Checked = cash.Settings.OtherSettings.Coupon.DisplayFilterCashier;
                            if (mnuMode.Checked != cash.Settings.OtherSettings.Coupon.DisplayFilterMode)
                                mnuMode.Checked = cash.Settings.OtherSettings.Coupon.DisplayFilterMode;
                            if (mnuExpiration.Checked != cash.Settings.OtherSettings.Coupon.DisplayFilterExpiration)
                                mnuExpiration.Checked = cash.Settings.OtherSettings.Coupon.DisplayFilterExpiration;
                            if (mnuGenerator.Checked != cash.Settings.OtherSettings.Coupon.DisplayFilterGenerator)
                                mnuGenerator.Checked = cash.Settings.OtherSettings.Coupon.DisplayFilterGenerator;
                        }
                        else
                        {
                            // With a filter, an item is checked only if its field holds a value.
                            // For example, an empty ModeList gives Any() false and a Guid.Empty
                            // cashier counts as unset, so both items stay unchecked.
                            mnuDate.Checked = Filter.DateFrom != null || Filter.DateTo != null;
                            mnuUsage.Checked = Filter.UsingStatus != EnCouponUsageType.None;
                            mnuServerStatus.Checked = Filter.ServerStatus != ServerStatusForClient.None;
                            mnuCashier.Checked = (Filter.CashierGuid ?? Guid.Empty) != Guid.Empty;
                            mnuMode.Checked = Filter.ModeList?.Any() == true;
                            mnuGenerator.Checked = Filter.AutoGenerate != null;
                            mnuExpiration.Checked = Filter.IsExpired != null;

                            // Values are copied only into controls whose item is checked. The
                            // cashier value is not copied here; it was already passed to InitAsync
                            // above.
                            if (mnuDate.Checked) ucDateNew1.SetDate(Filter.DateFrom, Filter.DateTo);
                            if (mnuUsage.Checked) ucCouponUsingStatus1.UsingStatus = Filter.UsingStatus;
                            if (mnuServerStatus.Checked) ucServerStatusNew1.ServerStatus = Filter.ServerStatus;
                            if (mnuMode.Checked) ucCouponMode1.CouponModeList = Filter.ModeList;
                            if (mnuGenerator.Checked) ucGenerator.AutoGenerate = Filter.AutoGenerate;
                            if (mnuExpiration.Checked) ucExpirationDate.Expired = Filter.IsExpired;
                        }

                        // The redraw token is linked to the load token, so the redraw stops if the
                        // load is cancelled, if a newer redraw replaces it, or when the 60-second
                        // timeout expires.
                        _redrawToken?.Cancel();
                        _redrawToken = new CancellationTokenSource(60000);
                        var reToken = CancellationTokenSource.CreateLinkedTokenSource(_redrawToken.Token, token).Token;

                        _ = Task.Run(() => RedrawAsync(reToken));
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }
        }

        #endregion

        #region RedrawAsync

        /// <summary>
        /// Waits 100 ms first, which gives pending visibility and expand changes time to settle
        /// before the layout is measured.
        /// </summary>
        private async Task RedrawAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(100)
                    .ConfigureAwait(false);

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                this.BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed)
                        return;

                    // Makes each control's visibility match its menu item, so a redraw also
                    // applies check states set without a click, such as those set in SetDataAsync.
                    if (ucDateNew1.Visible != mnuDate.Checked)
                        ucDateNew1.Visible = mnuDate.Checked;
                    if (ucCouponUsingStatus1.Visible != mnuUsage.Checked)
                        ucCouponUsingStatus1.Visible = mnuUsage.Checked;
                    if (ucServerStatusNew1.Visible != mnuServerStatus.Checked)
                        ucServerStatusNew1.Visible = mnuServerStatus.Checked;
                    if (ucCashierNew1.Visible != mnuCashier.Checked)
                        ucCashierNew1.Visible = mnuCashier.Checked;
                    if (ucCouponMode1.Visible != mnuMode.Checked)
                        ucCouponMode1.Visible = mnuMode.Checked;
                    if (ucExpirationDate.Visible != mnuExpiration.Checked)
                        ucExpirationDate.Visible = mnuExpiration.Checked;
                    if (ucGenerator.Visible != mnuGenerator.Checked)
                        ucGenerator.Visible = mnuGenerator.Checked;

                    // Stacks the visible controls with 6 px gaps in a fixed order, which differs
                    // from the menu order. At designer heights with only date (153) and mode (69)
                    // visible: date at 6, mode at 165, Panel1 at 240, and the form height becomes
                    // 240 + 41 + 40 = 321.
                    int y = 6;
                    if (ucDateNew1.Visible)
                    {
                        ucDateNew1.Top = y;
                        y += ucDateNew1.Height + 6;
                    }
                    if (ucExpirationDate.Visible)
                    {
                        ucExpirationDate.Top = y;
                        y += ucExpirationDate.Height + 6;
                    }
                    if (ucGenerator.Visible)
                    {
                        ucGenerator.Top = y;
                        y += ucGenerator.Height + 6;
                    }
                    if (ucCouponUsingStatus1.Visible)
                    {
                        ucCouponUsingStatus1.Top = y;
                        y += ucCouponUsingStatus1.Height + 6;
                    }
                    if (ucServerStatusNew1.Visible)
                    {
                        ucServerStatusNew1.Top = y;
                        y += ucServerStatusNew1.Height + 6;
                    }
                    if (ucCashierNew1.Visible)
                    {
                        ucCashierNew1.Top = y;
                        y += ucCashierNew1.Height + 6;
                    }
                    if (ucCouponMode1.Visible)
                    {
                        ucCouponMode1.Top = y;
                        y += ucCouponMode1.Height + 6;
                    }
                    Panel1.Top = y;
                    y += Panel1.Height;

                    y += 40;
                    Height = y;
                    // Centres the form on the primary screen's height. For a 1080 px screen and y
                    // = 321, Top = 540 − 160.5 = 379.5, which the int cast truncates to 379.
                    Top = (int)((Screen.PrimaryScreen.Bounds.Height / 2d) - (y / 2d));
                    Refresh();
                }));
            }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }
        }

        #endregion

        /// <summary>
        /// Shared by the OnExpandChanged event of all seven filter controls. This redraw is not
        /// linked to the load token, only to its own 60-second source.
        /// </summary>
        private void ucKolNew1_OnExpandChanged()
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;
                _ = Task.Run(() => RedrawAsync(token));
            }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }
        }

        /// <summary>
        /// The guard makes repeated calls harmless: FormClosed calls Dispose(true), and disposing
        /// the form later calls it again. Tokens are cancelled before disposal so that running
        /// tasks see the cancellation.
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

                _redrawToken?.Cancel();
                _redrawToken?.Dispose();
                _redrawToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }
        }

        /// <summary>
        /// Filter and IsInherited are assigned before SetDataAsync starts, because that method
        /// reads Filter to choose between saved settings and filter values.
        /// </summary>
        public frmCouponFilter(string contextGuid, CouponFilter filter, bool isInherited = false) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                this.Filter = filter;
                this.IsInherited = isInherited;

                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = Task.Run(() => SetDataAsync(token));
            }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }
        }

        /// <summary>
        /// Disposes as soon as the form closes, which cancels the load and redraw tasks.
        /// </summary>
        private void frmCouponFilter_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #region mnuSave_Click

        /// <summary>
        /// Persists only the seven menu check states into the cashier's coupon settings. A save
        /// result or a thrown exception is collected in res, and the finally block shows either the
        /// error details or a success message.
        /// </summary>
        private async void mnuSave_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                var cash = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, default);

                cash.Settings.OtherSettings.Coupon.DisplayFilterDate = mnuDate.Checked;
                cash.Settings.OtherSettings.Coupon.DisplayFilterUsageStatus = mnuUsage.Checked;
                cash.Settings.OtherSettings.Coupon.DisplayFilterServerStatus = mnuServerStatus.Checked;
                cash.Settings.OtherSettings.Coupon.DisplayFilterCashier = mnuCashier.Checked;
                cash.Settings.OtherSettings.Coupon.DisplayFilterMode = mnuMode.Checked;
                cash.Settings.OtherSettings.Coupon.DisplayFilterGenerator = mnuGenerator.Checked;
                cash.Settings.OtherSettings.Coupon.DisplayFilterExpiration = mnuExpiration.Checked;
                res.AddReturnedValue(await cash.SaveAsync(true, cash.Settings, system: system));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                else
                    this.ShowMessage(PacketParser.Utilities.GetTranslate("تنظیمات با موفقیت ثبت شد"), "پیغام سیستم");
            }
        }

        #endregion

        /// <summary>
        /// CheckOnClick flips Checked before Click is raised, so Visible follows the new state. The
        /// VisibleChanged that follows schedules a redraw.
        /// </summary>
        private void mnuUsage_Click(object sender, EventArgs e)
        {
            ucCouponUsingStatus1.Visible = mnuUsage.Checked;
        }
        private void mnuDate_Click(object sender, EventArgs e)
        {
            ucDateNew1.Visible = mnuDate.Checked;
        }
        private void mnuServerStatus_Click(object sender, EventArgs e)
        {
            ucServerStatusNew1.Visible = mnuServerStatus.Checked;
        }

        private void mnuCashier_Click(object sender, EventArgs e)
        {
            ucCashierNew1.Visible = mnuCashier.Checked;
        }

        private void mnuMode_Click(object sender, EventArgs e)
        {
            ucCouponMode1.Visible = mnuMode.Checked;
        }

        private void mnuExpiration_Click(object sender, EventArgs e)
        {
            ucExpirationDate.Visible = mnuExpiration.Checked;
        }

        private void mnuGenerator_Click(object sender, EventArgs e)
        {
            ucGenerator.Visible = mnuGenerator.Checked;
        }

        /// <summary>
        /// Return triggers the report button. F1–F12 are swallowed. Every other key is offered to
        /// the date control's month navigation, and a redraw is scheduled, since that navigation
        /// may change the layout.
        /// </summary>
        private void frmCouponFilter_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    btnReport.PerformClick();
                    return;
                }

                // Suppressed keys still reach GotoMonth and the redraw below. Only Return returns
                // before this point.
                if (e.KeyCode >= Keys.F1 & e.KeyCode <= Keys.F12)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
                ucDateNew1.GotoMonth(e);

                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;
                _ = Task.Run(() => RedrawAsync(token));

                // Escape is checked after the redraw has been scheduled. Closing disposes the
                // form, which cancels that redraw.
                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                }
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

        /// <summary>
        /// A field is taken from its control only when that control is both visible and enabled.
        /// Otherwise it is cleared to null, 0 or None, so hidden filters never narrow the report.
        /// </summary>
        private async void btnReport_OnClick(object sender, EventArgs e)
        {
            try
            {
                Filter.DateFrom = ucDateNew1.Visible && ucDateNew1.Enable ? ucDateNew1.Date1 : null;
                Filter.DateTo = ucDateNew1.Visible && ucDateNew1.Enable ? ucDateNew1.Date2 : null;
                Filter.UsingStatus = ucCouponUsingStatus1.Visible && ucCouponUsingStatus1.Enable ? ucCouponUsingStatus1.UsingStatus: 0;
                Filter.ServerStatus = ucServerStatusNew1.Visible && ucServerStatusNew1.Enable ? ucServerStatusNew1.ServerStatus: ServerStatusForClient.None;
                Filter.CashierGuid = ucCashierNew1.Visible && ucCashierNew1.Enable ? ucCashierNew1.CashierGuid : null;
                Filter.ModeList = ucCouponMode1.Visible && ucCouponMode1.Enable ? ucCouponMode1.CouponModeList : null;
                Filter.AutoGenerate = ucGenerator.Visible && ucGenerator.Enable ? ucGenerator.AutoGenerate : null;
                Filter.IsExpired = ucExpirationDate.Visible && ucExpirationDate.Enable ? ucExpirationDate.Expired : null;
                if (IsInherited)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }

                // Opens the list with the same Filter object and waits for it to finish before
                // returning focus to this dialog.
                var frm = new frmListCoupon(ContextGuid, Filter, false);
                this.CheckVisibility();
                await frm.ShowAsync(this);
                this.Focus();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

        /// <summary>
        /// Shared VisibleChanged handler for all seven filter controls. It schedules a fresh
        /// redraw, since showing or hiding any control changes the stacked layout.
        /// </summary>
        private void ucKolNew1_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;
                _ = Task.Run(() => RedrawAsync(token));
            }
            catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }
        }

        #region InitializeComponent

        /// <summary>
        /// The designer positions and the 310 px client height here are only initial values;
        /// RedrawAsync replaces the Top of each control, Panel1 and the form height. Every filter
        /// control wires OnExpandChanged and VisibleChanged to the shared redraw handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmCouponFilter));
            this.Panel1 = new Panel();
            this.btnReport = new UcButtons();
            this.ucDateNew1 = new UcDateNew();
            this.ucCashierNew1 = new UcCashierNew();
            this.ContextMenuStrip1 = new ContextMenuStrip(this.components);
            this.mnuDate = new ToolStripMenuItem();
            this.mnuUsage = new ToolStripMenuItem();
            this.mnuServerStatus = new ToolStripMenuItem();
            this.mnuCashier = new ToolStripMenuItem();
            this.mnuMode = new ToolStripMenuItem();
            this.ToolStripSeparator1 = new ToolStripSeparator();
            this.mnuSave = new ToolStripMenuItem();
            this.ucCouponUsingStatus1 = new UcCouponUsingStatus();
            this.ucServerStatusNew1 = new UcServerStatusNew();
            this.ucCouponMode1 = new UcCouponMode();
            this.mnuExpiration = new ToolStripMenuItem();
            this.mnuGenerator = new ToolStripMenuItem();
            this.ucExpirationDate = new UcCouponExpirationType();
            this.ucGenerator = new UcCouponGenerationType();
            this.Panel1.SuspendLayout();
            this.ContextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.btnReport);
            this.Panel1.Location = new Point(8, 266);
            this.Panel1.Margin = new Padding(4, 3, 4, 3);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new Size(527, 41);
            this.Panel1.TabIndex = 8;
            // 
            // btnReport
            // 
            this.btnReport.BackColor = Color.Transparent;
            this.btnReport.CornerType = EnButtonCornerType.None;
            this.btnReport.Cursor = Cursors.Hand;
            this.btnReport.DisplayText = "[تهیه گزارش]";
            this.btnReport.Dock = DockStyle.Fill;
            this.btnReport.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnReport.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnReport.Id = 0;
            this.btnReport.IsShowMoreDetails = false;
            this.btnReport.Location = new Point(0, 0);
            this.btnReport.Margin = new Padding(4, 5, 4, 5);
            this.btnReport.Name = "btnReport";
            this.btnReport.RightToLeft = RightToLeft.Yes;
            this.btnReport.Size = new Size(527, 41);
            this.btnReport.TabIndex = 155;
            this.btnReport.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnReport.Type = EnButtonType.None;
            this.btnReport.OnClick += new UcButtons.OnClickEventHandler(this.btnReport_OnClick);
            // 
            // ucDateNew1
            // 
            this.ucDateNew1.BackColor = Color.Transparent;
            this.ucDateNew1.Enable = true;
            this.ucDateNew1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucDateNew1.Location = new Point(2, 2);
            this.ucDateNew1.Margin = new Padding(4, 5, 4, 5);
            this.ucDateNew1.Name = "ucDateNew1";
            this.ucDateNew1.RightToLeft = RightToLeft.Yes;
            this.ucDateNew1.SelectionType = GardeshHesab.Month;
            this.ucDateNew1.ShowExpandIcon = true;
            this.ucDateNew1.Size = new Size(538, 153);
            this.ucDateNew1.TabIndex = 9;
            this.ucDateNew1.Title = "[تاریخ]";
            this.ucDateNew1.OnExpandChanged += new Action(this.ucKolNew1_OnExpandChanged);
            this.ucDateNew1.VisibleChanged += new EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucCashierNew1
            // 
            this.ucCashierNew1.BackColor = Color.Transparent;
            this.ucCashierNew1.Enable = true;
            this.ucCashierNew1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucCashierNew1.Location = new Point(2, 32);
            this.ucCashierNew1.Margin = new Padding(4, 5, 4, 5);
            this.ucCashierNew1.Name = "ucCashierNew1";
            this.ucCashierNew1.RightToLeft = RightToLeft.Yes;
            this.ucCashierNew1.Size = new Size(538, 91);
            this.ucCashierNew1.TabIndex = 14;
            this.ucCashierNew1.OnExpandChanged += new Action(this.ucKolNew1_OnExpandChanged);
            this.ucCashierNew1.VisibleChanged += new EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ContextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                this.mnuDate,
                this.mnuUsage,
                this.mnuServerStatus,
                this.mnuCashier,
                this.mnuMode,
                this.mnuExpiration,
                this.mnuGenerator,
                this.ToolStripSeparator1,
                this.mnuSave});
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.RightToLeft = RightToLeft.Yes;
            this.ContextMenuStrip1.Size = new Size(239, 202);
            // 
            // mnuDate
            // 
            this.mnuDate.CheckOnClick = true;
            this.mnuDate.Name = "mnuDate";
            this.mnuDate.Size = new Size(238, 24);
            this.mnuDate.Text = "[نمایش تاریخ]";
            this.mnuDate.Click += new EventHandler(this.mnuDate_Click);
            // 
            // mnuUsage
            // 
            this.mnuUsage.CheckOnClick = true;
            this.mnuUsage.Name = "mnuUsage";
            this.mnuUsage.Size = new Size(238, 24);
            this.mnuUsage.Text = "[نمایش وضعیت استفاده]";
            this.mnuUsage.Click += new EventHandler(this.mnuUsage_Click);
            // 
            // mnuServerStatus
            // 
            this.mnuServerStatus.CheckOnClick = true;
            this.mnuServerStatus.Name = "mnuServerStatus";
            this.mnuServerStatus.Size = new Size(238, 24);
            this.mnuServerStatus.Text = "[نمایش وضعیت ارسال به سرور]";
            this.mnuServerStatus.Click += new EventHandler(this.mnuServerStatus_Click);
            // 
            // mnuCashier
            // 
            this.mnuCashier.CheckOnClick = true;
            this.mnuCashier.Name = "mnuCashier";
            this.mnuCashier.Size = new Size(238, 24);
            this.mnuCashier.Text = "[نمایش کاربر صادرکننده]";
            this.mnuCashier.Click += new EventHandler(this.mnuCashier_Click);
            // 
            // mnuMode
            // 
            this.mnuMode.CheckOnClick = true;
            this.mnuMode.Name = "mnuMode";
            this.mnuMode.Size = new Size(238, 24);
            this.mnuMode.Text = "[نمایش جنس کوپن]";
            this.mnuMode.Click += new EventHandler(this.mnuMode_Click);
            // 
            // ToolStripSeparator1
            // 
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            this.ToolStripSeparator1.Size = new Size(235, 6);
            // 
            // mnuSave
            // 
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.Size = new Size(238, 24);
            this.mnuSave.Text = "[ذخیره تنظیمات فرم]";
            this.mnuSave.Click += new EventHandler(this.mnuSave_Click);
            // 
            // ucCouponUsingStatus1
            // 
            this.ucCouponUsingStatus1.BackColor = Color.Transparent;
            this.ucCouponUsingStatus1.Enable = true;
            this.ucCouponUsingStatus1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucCouponUsingStatus1.Location = new Point(2, 62);
            this.ucCouponUsingStatus1.Margin = new Padding(4, 5, 4, 5);
            this.ucCouponUsingStatus1.Name = "ucCouponUsingStatus1";
            this.ucCouponUsingStatus1.RightToLeft = RightToLeft.Yes;
            this.ucCouponUsingStatus1.Size = new Size(538, 69);
            this.ucCouponUsingStatus1.TabIndex = 15;
            this.ucCouponUsingStatus1.UsingStatus = EnCouponUsageType.All;
            this.ucCouponUsingStatus1.OnExpandChanged += new Action(this.ucKolNew1_OnExpandChanged);
            this.ucCouponUsingStatus1.VisibleChanged += new EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucServerStatusNew1
            // 
            this.ucServerStatusNew1.BackColor = Color.Transparent;
            this.ucServerStatusNew1.Enable = true;
            this.ucServerStatusNew1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucServerStatusNew1.Location = new Point(2, 92);
            this.ucServerStatusNew1.Margin = new Padding(4, 5, 4, 5);
            this.ucServerStatusNew1.Name = "ucServerStatusNew1";
            this.ucServerStatusNew1.RightToLeft = RightToLeft.Yes;
            this.ucServerStatusNew1.Size = new Size(538, 91);
            this.ucServerStatusNew1.TabIndex = 16;
            this.ucServerStatusNew1.OnExpandChanged += new Action(this.ucKolNew1_OnExpandChanged);
            this.ucServerStatusNew1.VisibleChanged += new EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucCouponMode1
            // 
            this.ucCouponMode1.BackColor = Color.Transparent;
            this.ucCouponMode1.CouponModeList = ((List<EnCouponMode>)(resources.GetObject("ucCouponMode1.CouponModeList")));
            this.ucCouponMode1.Enable = true;
            this.ucCouponMode1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucCouponMode1.Location = new Point(2, 122);
            this.ucCouponMode1.Margin = new Padding(4, 5, 4, 5);
            this.ucCouponMode1.Name = "ucCouponMode1";
            this.ucCouponMode1.RightToLeft = RightToLeft.Yes;
            this.ucCouponMode1.Size = new Size(538, 69);
            this.ucCouponMode1.TabIndex = 17;
            this.ucCouponMode1.OnExpandChanged += new Action(this.ucKolNew1_OnExpandChanged);
            this.ucCouponMode1.VisibleChanged += new EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // mnuExpiration
            // 
            this.mnuExpiration.CheckOnClick = true;
            this.mnuExpiration.Name = "mnuExpiration";
            this.mnuExpiration.Size = new Size(238, 24);
            this.mnuExpiration.Text = "[نمایش وضعیت انقضا]";
            this.mnuExpiration.Click += new EventHandler(this.mnuExpiration_Click);
            // 
            // mnuGenerator
            // 
            this.mnuGenerator.CheckOnClick = true;
            this.mnuGenerator.Name = "mnuGenerator";
            this.mnuGenerator.Size = new Size(238, 24);
            this.mnuGenerator.Text = "[نمایش تولید کننده]";
            this.mnuGenerator.Click += new EventHandler(this.mnuGenerator_Click);
            // 
            // ucExpirationDate
            // 
            this.ucExpirationDate.BackColor = Color.Transparent;
            this.ucExpirationDate.Enable = true;
            this.ucExpirationDate.Expired = false;
            this.ucExpirationDate.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucExpirationDate.Location = new Point(2, 152);
            this.ucExpirationDate.Margin = new Padding(4, 5, 4, 5);
            this.ucExpirationDate.Name = "ucExpirationDate";
            this.ucExpirationDate.RightToLeft = RightToLeft.Yes;
            this.ucExpirationDate.Size = new Size(538, 69);
            this.ucExpirationDate.TabIndex = 18;
            this.ucExpirationDate.OnExpandChanged += new Action(this.ucKolNew1_OnExpandChanged);
            this.ucExpirationDate.VisibleChanged += new EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucGenerator
            // 
            this.ucGenerator.AutoGenerate = false;
            this.ucGenerator.BackColor = Color.Transparent;
            this.ucGenerator.Enable = true;
            this.ucGenerator.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGenerator.Location = new Point(2, 182);
            this.ucGenerator.Margin = new Padding(4, 5, 4, 5);
            this.ucGenerator.Name = "ucGenerator";
            this.ucGenerator.RightToLeft = RightToLeft.Yes;
            this.ucGenerator.Size = new Size(538, 69);
            this.ucGenerator.TabIndex = 19;
            this.ucGenerator.OnExpandChanged += new Action(this.ucKolNew1_OnExpandChanged);
            this.ucGenerator.VisibleChanged += new EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // frmCouponFilter
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(542, 310);
            this.ContextMenuStrip = this.ContextMenuStrip1;
            this.Controls.Add(this.ucGenerator);
            this.Controls.Add(this.ucExpirationDate);
            this.Controls.Add(this.ucCouponMode1);
            this.Controls.Add(this.ucServerStatusNew1);
            this.Controls.Add(this.ucCouponUsingStatus1);
            this.Controls.Add(this.ucCashierNew1);
            this.Controls.Add(this.ucDateNew1);
            this.Controls.Add(this.Panel1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCouponFilter";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[گزارش تخفیفات]";
            this.FormClosed += new FormClosedEventHandler(this.frmCouponFilter_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmCouponFilter_KeyDown);
            this.Panel1.ResumeLayout(false);
            this.ContextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
