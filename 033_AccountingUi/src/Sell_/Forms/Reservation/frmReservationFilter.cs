/*
 * Shows a filter dialog for reservation reports and fills a ReservationFilter from its date,
 * number, customer and cashier controls. The constructor starts SetDataAsync in the background.
 * SetDataAsync reads the current cashier, waits for the window handle, and then sets up the
 * controls on the UI thread. RedrawAsync stacks the visible controls and resizes the form; menu
 * toggles, key presses and control visibility or expand changes all trigger it. The report button
 * either returns the filter to the caller (inherited mode) or opens frmReservationMain with it.
 * Every step sets the timeout tokens and checks IsDisposed before it touches the controls.
 */
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using EntityCache.Business.Accounting;

namespace AccountingUi.Sell_.Forms.Reservation
{
    public class frmReservationFilter : FormCustom.AccountingBaseForm
    {
        private bool _isDisposed;

        /// <summary>
        /// True once this form's Dispose has begun or once the base reports disposal. Background
        /// tasks check it before they touch controls.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Never null after construction, because the constructor puts a fresh ReservationFilter in
        /// place of a null argument.
        /// </summary>
        public PacketParser.Filters.Hotel.ReservationFilter Filter { get; private set; }

        /// <summary>
        /// When true, the report button closes the dialog with OK so the caller can read Filter,
        /// and the checked filters come from the passed filter rather than from saved cashier
        /// settings.
        /// </summary>
        public bool IsInherited { get; private set; }

        public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }

        /// <summary>
        /// Covers the initial SetDataAsync run. It cancels itself after 60 seconds and is also
        /// cancelled on Dispose.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Replaced on every redraw request, which cancels the previous source so that only the
        /// newest pending redraw applies its layout.
        /// </summary>
        private CancellationTokenSource _redrawToken;

        private System.ComponentModel.IContainer components;
        private AccountingUi.Report.UC.NewUserControls.UcDateNew ucDateNew1;
        internal System.Windows.Forms.Panel Panel1;
        private FormCustom.UC.UcButtons btnReport;
        internal System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuDate;
        private System.Windows.Forms.ToolStripMenuItem mnuSanadNo;
        private System.Windows.Forms.ToolStripMenuItem mnuCashier;
        private System.Windows.Forms.ToolStripMenuItem mnuTafsil;
        internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;
        internal System.Windows.Forms.ToolStripMenuItem mnuSave;
        private AccountingUi.Report.UC.NewUserControls.UcNumberNew ucNumberNew1;
        private AccountingUi.Report.UC.NewUserControls.Codding.UcCustomerNew ucCustomerNew1;
        private AccountingUi.Report.UC.NewUserControls.UcCashierNew ucCashierNew1;

        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists
                // and quits if the form is disposed or the token is cancelled.
                if (IsDisposed || token.IsCancellationRequested) return;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        ucDateNew1.SetDate(PacketParser.DateManagment.DateM, PacketParser.DateManagment.DateM);
                        ucNumberNew1.ContextGuid = ContextGuid;
                        ucCustomerNew1.ContextGuid = ContextGuid;

                        // The cashier and customer controls load their selections on pool threads,
                        // seeded from the filter's GUIDs, and share the load token.
                        _ = Task.Run(() => ucCashierNew1.InitAsync(ContextGuid, Filter?.CashierGuid, token));
                        _ = Task.Run(() => ucCustomerNew1.SetGuidAsync(Filter?.TafsilGuid, token));

                        // In inherited mode the date filter is always shown, and each other filter
                        // is shown only if the passed filter holds a value. For example,
                        // NumberFrom 0 and NumberTo 0 leave the number filter hidden.
                        if (IsInherited)
                        {
                            mnuDate.Checked = true;
                            mnuSanadNo.Checked = Filter.NumberFrom != 0 || Filter.NumberTo != 0;
                            mnuTafsil.Checked = (Filter.TafsilGuid ?? Guid.Empty) != Guid.Empty;
                            mnuCashier.Checked = (Filter.CashierGuid ?? Guid.Empty) != Guid.Empty;
                        }
                        else
                        {
                            mnuDate.Checked = cashier.Settings.OtherSettings.Reservation.DisplayFilterDate;
                            mnuSanadNo.Checked = cashier.Settings.OtherSettings.Reservation.DisplayFilterNumber;
                            mnuTafsil.Checked = cashier.Settings.OtherSettings.Reservation.DisplayFilterTafsil;
                            mnuCashier.Checked = cashier.Settings.OtherSettings.Reservation.DisplayFilterCashier;
                        }

                        if (mnuDate.Checked) ucDateNew1.SetDate(Filter.DateFrom, Filter.DateTo);
                        if (mnuSanadNo.Checked) ucNumberNew1.SetNumbers(Filter.NumberFrom, Filter.NumberTo);

                        // The redraw token is linked with the load token, so the redraw stops if
                        // the form's load is cancelled or a newer redraw request replaces this
                        // one.
                        _redrawToken?.Cancel();
                        _redrawToken = new CancellationTokenSource(60000);
                        var reToken = CancellationTokenSource.CreateLinkedTokenSource(_redrawToken.Token, token).Token;
                        _ = Task.Run(() => RedrawAsync(reToken));
                    }
                    catch (Exception er) { Log.Error(er, ""); }
                }));
            }
            catch (Exception er) { Log.Error(er, ""); }
        }

        /// <summary>
        /// Runs on a pool thread. It waits 100 ms and then until the handle exists before
        /// marshalling the layout work to the UI thread.
        /// </summary>
        private async Task RedrawAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(100);
                if (token.IsCancellationRequested || IsDisposed) return;
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed) return;
                }
                if (token.IsCancellationRequested || IsDisposed) return;

                this.BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed) return;
                    // First matches each control's visibility to its menu item, and then stacks
                    // the visible controls downward from y = 6 with a 6-pixel gap.
                    if (ucDateNew1.Visible != mnuDate.Checked) ucDateNew1.Visible = mnuDate.Checked;
                    if (ucNumberNew1.Visible != mnuSanadNo.Checked) ucNumberNew1.Visible = mnuSanadNo.Checked;
                    if (ucCustomerNew1.Visible != mnuTafsil.Checked) ucCustomerNew1.Visible = mnuTafsil.Checked;
                    if (ucCashierNew1.Visible != mnuCashier.Checked) ucCashierNew1.Visible = mnuCashier.Checked;

                    var top = 6;
                    if (ucDateNew1.Visible) { ucDateNew1.Top = top; top += ucDateNew1.Height + 6; }
                    if (ucNumberNew1.Visible) { ucNumberNew1.Top = top; top += ucNumberNew1.Height + 6; }
                    if (ucCustomerNew1.Visible) { ucCustomerNew1.Top = top; top += ucCustomerNew1.Height + 6; }
                    if (ucCashierNew1.Visible) { ucCashierNew1.Top = top; top += ucCashierNew1.Height + 6; }

                    // Example: with only date (height 153) and number (72) visible, the date goes
                    // at 6 and the number at 165, and Panel1 goes at 243. The height is 243 + 41 +
                    // 40 = 324. On a 1080-pixel screen Top becomes 540 − 162 = 378.
                    Panel1.Top = top;
                    top += Panel1.Height;
                    top += 40;

                    this.Height = top;
                    this.Top = (int)((System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2d) - (top / 2d));
                    this.Refresh();
                }));
            }
            catch (Exception er) { Log.Error(er, ""); }
        }

        /// <summary>
        /// The _isDisposed guard makes repeat calls return early, since FormClosed also calls
        /// Dispose. Cancelling both token sources stops pending load and redraw tasks before the
        /// base releases the controls.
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
                _redrawToken?.Cancel();
                _redrawToken?.Dispose();
                _redrawToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception er) { Log.Error(er, ""); }
        }

        public frmReservationFilter(string contextGuid, PacketParser.Filters.Hotel.ReservationFilter filter, bool isInherited, AccountingDal.Access.Interfaces.IMenuAccess access) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                IsInherited = isInherited;
                Access = access;
                Filter = filter;

                if (Filter == null)
                    Filter = new PacketParser.Filters.Hotel.ReservationFilter();

                // The 60000 ms timeout cancels the load on its own if it has not finished within a
                // minute.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = Task.Run(() => SetDataAsync(token));
            }
            catch (Exception er) { Log.Error(er, ""); }
        }


        private void frmReservationFilter_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Wired to VisibleChanged on all four filter controls, so toggling a menu item reaches
        /// this handler and re-lays out the form.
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
            catch (Exception er) { Log.Error(er, ""); }
        }

        private void ucKolNew1_OnExpandChanged()
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;
                _ = Task.Run(() => RedrawAsync(token));
            }
            catch (Exception er) { Log.Error(er, ""); }
        }

        /// <summary>
        /// Return clicks the report button and stops there. F1–F12 are marked handled and
        /// suppressed but still go on to GotoMonth and the redraw, as do all other keys. Escape
        /// goes through both as well before it closes the form with Cancel.
        /// </summary>
        private void frmAccountBallanceFilterNew_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == System.Windows.Forms.Keys.Return)
                {
                    e.Handled = true;
                    btnReport.PerformClick();
                    return;
                }
                else if (e.KeyCode >= System.Windows.Forms.Keys.F1 && e.KeyCode <= System.Windows.Forms.Keys.F12)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
                ucDateNew1.GotoMonth(e);
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;
                _ = Task.Run(() => RedrawAsync(token));
                if (e.KeyCode == System.Windows.Forms.Keys.Escape)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                }
            }
            catch (Exception er) { Log.Error(er, ""); }
        }

        private async void btnReport_OnClick(object sender, EventArgs e)
        {
            try
            {
                // A filter that is hidden or disabled is reset to 0 or null, so the filter carries
                // only the criteria the user can see.
                this.Filter.NumberFrom = ucNumberNew1.Visible && ucNumberNew1.Enable ? ucNumberNew1.NumberFrom : 0;
                this.Filter.NumberTo = ucNumberNew1.Visible && ucNumberNew1.Enable ? ucNumberNew1.NumberTo : 0;
                this.Filter.DateFrom = ucDateNew1.Visible && ucDateNew1.Enable ? ucDateNew1.Date1 : null;
                this.Filter.DateTo = ucDateNew1.Visible && ucDateNew1.Enable ? ucDateNew1.Date2 : null;
                this.Filter.TafsilGuid = ucCustomerNew1.Visible && ucCustomerNew1.Enable ? ucCustomerNew1.TafsilGuid : null;
                this.Filter.CashierGuid = ucCashierNew1.Visible && ucCashierNew1.Enable ? ucCashierNew1.CashierGuid : null;

                if (IsInherited)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                    return;
                }

                // The same Filter instance is handed to the main form, and focus returns here
                // after ShowAsync completes.
                var frm = new frmReservationMain(ContextGuid, Filter, Access);
                FormCustom.Utilities.CheckVisibility(this, "btnReport_OnClick", "");
                await frm.ShowAsync(this);
                this.Focus();
            }
            catch (Exception er) { Log.Error(er, ""); }
        }

        /// <summary>
        /// The menu items use CheckOnClick, so Checked has already flipped when Click fires. Each
        /// handler mirrors the new state into visibility, which triggers a redraw through
        /// VisibleChanged.
        /// </summary>
        private void mnuDate_Click(object sender, EventArgs e)
        {
            ucDateNew1.Visible = mnuDate.Checked;
        }

        private void mnuDescription_Click(object sender, EventArgs e)
        {
            ucCustomerNew1.Visible = mnuTafsil.Checked;
        }

        private void mnuSanadNo_Click(object sender, EventArgs e)
        {
            ucNumberNew1.Visible = mnuSanadNo.Checked;
        }

        private void mnuCashier_Click(object sender, EventArgs e)
        {
            ucCashierNew1.Visible = mnuCashier.Checked;
        }

        /// <summary>
        /// Stores the four checked states as the cashier's default filter visibility, which
        /// SetDataAsync reads when the form is not inherited.
        /// </summary>
        private async void mnuSave_Click(object sender, EventArgs e)
        {
            var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                cashier.Settings.OtherSettings.Reservation.DisplayFilterDate = mnuDate.Checked;
                cashier.Settings.OtherSettings.Reservation.DisplayFilterNumber = mnuSanadNo.Checked;
                cashier.Settings.OtherSettings.Reservation.DisplayFilterTafsil = mnuTafsil.Checked;
                cashier.Settings.OtherSettings.Reservation.DisplayFilterCashier = mnuCashier.Checked;


                // Any error from the save or from the try block is collected in res, so the
                // finally block shows either the error details or the success message.
                res.AddReturnedValue(await cashier.SaveAsync(true, cashier.Settings, default, system, default, false, true, 10, ""));
            }
            catch (Exception er) { Log.Error(er, ""); res.AddReturnedValue(er); }
            finally { if (res.HasError) await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم"); else this.ShowMessage(PacketParser.Utilities.GetTranslate("تنظیمات با موفقیت ثبت شد"), "پیغام سیستم"); }
        }

        /// <summary>
        /// Builds the controls and the context menu and wires the events. All four filter controls
        /// send OnExpandChanged and VisibleChanged to the redraw handlers, and the form sends
        /// KeyDown and FormClosed to their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReservationFilter));
            this.Panel1 = new System.Windows.Forms.Panel();
            this.btnReport = new FormCustom.UC.UcButtons();
            this.ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuDate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTafsil = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSanadNo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCashier = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.ucCashierNew1 = new AccountingUi.Report.UC.NewUserControls.UcCashierNew();
            this.ucCustomerNew1 = new AccountingUi.Report.UC.NewUserControls.Codding.UcCustomerNew();
            this.ucNumberNew1 = new AccountingUi.Report.UC.NewUserControls.UcNumberNew();
            this.ucDateNew1 = new AccountingUi.Report.UC.NewUserControls.UcDateNew();
            this.Panel1.SuspendLayout();
            this.ContextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.btnReport);
            this.Panel1.Location = new System.Drawing.Point(8, 267);
            this.Panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(527, 41);
            this.Panel1.TabIndex = 8;
            // 
            // btnReport
            // 
            this.btnReport.BackColor = System.Drawing.Color.Transparent;
            this.btnReport.CornerType = default(FormCustom.UC.EnButtonCornerType);
            this.btnReport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnReport.DisplayText = "[تهیه گزارش]";
            this.btnReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnReport.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnReport.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnReport.IsShowMoreDetails = false;
            this.btnReport.Location = new System.Drawing.Point(0, 0);
            this.btnReport.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnReport.Name = "btnReport";
            this.btnReport.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnReport.Size = new System.Drawing.Size(527, 41);
            this.btnReport.TabIndex = 155;
            this.btnReport.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnReport.Type = default(FormCustom.UC.EnButtonType);
            this.btnReport.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnReport_OnClick);
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDate,
            this.mnuTafsil,
            this.mnuSanadNo,
            this.mnuCashier,
            this.ToolStripSeparator1,
            this.mnuSave});
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ContextMenuStrip1.Size = new System.Drawing.Size(191, 130);
            // 
            // mnuDate
            // 
            this.mnuDate.CheckOnClick = true;
            this.mnuDate.Name = "mnuDate";
            this.mnuDate.Size = new System.Drawing.Size(190, 24);
            this.mnuDate.Text = "نمایش تاریخ";
            this.mnuDate.Click += new System.EventHandler(this.mnuDate_Click);
            // 
            // mnuTafsil
            // 
            this.mnuTafsil.CheckOnClick = true;
            this.mnuTafsil.Name = "mnuTafsil";
            this.mnuTafsil.Size = new System.Drawing.Size(190, 24);
            this.mnuTafsil.Text = "نمایش طرف حساب";
            this.mnuTafsil.Click += new System.EventHandler(this.mnuDescription_Click);
            // 
            // mnuSanadNo
            // 
            this.mnuSanadNo.CheckOnClick = true;
            this.mnuSanadNo.Name = "mnuSanadNo";
            this.mnuSanadNo.Size = new System.Drawing.Size(190, 24);
            this.mnuSanadNo.Text = "نمایش شماره";
            this.mnuSanadNo.Click += new System.EventHandler(this.mnuSanadNo_Click);
            // 
            // mnuCashier
            // 
            this.mnuCashier.CheckOnClick = true;
            this.mnuCashier.Name = "mnuCashier";
            this.mnuCashier.Size = new System.Drawing.Size(190, 24);
            this.mnuCashier.Text = "نمایش کاربر صادرکننده";
            this.mnuCashier.Click += new System.EventHandler(this.mnuCashier_Click);
            // 
            // ToolStripSeparator1
            // 
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            this.ToolStripSeparator1.Size = new System.Drawing.Size(187, 6);
            // 
            // mnuSave
            // 
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.Size = new System.Drawing.Size(190, 24);
            this.mnuSave.Text = "ذخیره تنظیمات فرم";
            this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
            // 
            // ucCashierNew1
            // 
            this.ucCashierNew1.BackColor = System.Drawing.Color.Transparent;
            this.ucCashierNew1.Enable = true;
            this.ucCashierNew1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCashierNew1.Location = new System.Drawing.Point(2, 92);
            this.ucCashierNew1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucCashierNew1.Name = "ucCashierNew1";
            this.ucCashierNew1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCashierNew1.Size = new System.Drawing.Size(538, 91);
            this.ucCashierNew1.TabIndex = 14;
            this.ucCashierNew1.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucCashierNew1.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucCustomerNew1
            // 
            this.ucCustomerNew1.BackColor = System.Drawing.Color.Transparent;
            this.ucCustomerNew1.ContextGuid = null;
            this.ucCustomerNew1.Enable = true;
            this.ucCustomerNew1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCustomerNew1.Location = new System.Drawing.Point(2, 62);
            this.ucCustomerNew1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucCustomerNew1.Name = "ucCustomerNew1";
            this.ucCustomerNew1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCustomerNew1.Size = new System.Drawing.Size(538, 91);
            this.ucCustomerNew1.TabIndex = 13;
            this.ucCustomerNew1.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucCustomerNew1.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucNumberNew1
            // 
            this.ucNumberNew1.BackColor = System.Drawing.Color.Transparent;
            this.ucNumberNew1.ContextGuid = null;
            this.ucNumberNew1.Enable = true;
            this.ucNumberNew1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucNumberNew1.Location = new System.Drawing.Point(2, 32);
            this.ucNumberNew1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucNumberNew1.Name = "ucNumberNew1";
            this.ucNumberNew1.NumberFrom = -1;
            this.ucNumberNew1.NumbersList = ((System.Collections.Generic.List<int>)(resources.GetObject("ucNumberNew1.NumbersList")));
            this.ucNumberNew1.NumberTo = int.MaxValue;
            this.ucNumberNew1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucNumberNew1.SearchType = default(PacketParser.Entities.ENNumberSelectionType);
            this.ucNumberNew1.Size = new System.Drawing.Size(539, 72);
            this.ucNumberNew1.TabIndex = 12;
            this.ucNumberNew1.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucNumberNew1.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucDateNew1
            // 
            this.ucDateNew1.BackColor = System.Drawing.Color.Transparent;
            this.ucDateNew1.Enable = true;
            this.ucDateNew1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucDateNew1.Location = new System.Drawing.Point(2, 2);
            this.ucDateNew1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucDateNew1.Name = "ucDateNew1";
            this.ucDateNew1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDateNew1.SelectionType = PacketParser.Entities.GardeshHesab.Custom;
            this.ucDateNew1.Size = new System.Drawing.Size(538, 153);
            this.ucDateNew1.TabIndex = 3;
            this.ucDateNew1.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucDateNew1.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // frmReservationFilter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 310);
            this.ContextMenuStrip = this.ContextMenuStrip1;
            this.Controls.Add(this.ucCashierNew1);
            this.Controls.Add(this.ucCustomerNew1);
            this.Controls.Add(this.ucNumberNew1);
            this.Controls.Add(this.Panel1);
            this.Controls.Add(this.ucDateNew1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReservationFilter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[جستجوی پیشرفته]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmReservationFilter_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAccountBallanceFilterNew_KeyDown);
            this.Panel1.ResumeLayout(false);
            this.ContextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
