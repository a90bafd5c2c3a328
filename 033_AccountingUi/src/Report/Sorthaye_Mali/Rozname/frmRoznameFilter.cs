/*
 * Collects the criteria for a report through eight optional filter sections: date, document
 * number, debit, credit, row description, and the ucKol, ucMoein and ucTafsil code ranges. It then
 * either hands the criteria back to the caller or opens FRMRozname with them. The constructor
 * starts SetDataAsync in the background. That method loads the current cashier's settings and, on
 * the UI thread, decides which sections are shown, either from the saved settings or from a filter
 * passed in. It then schedules RedrawAsync, which stacks the visible sections and resizes and
 * recentres the form. Every layout request replaces _redrawToken and cancels the previous one, so
 * only the latest redraw runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access;
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.UC.NewUserControls;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;

namespace AccountingUi.Report.Sorthaye_Mali.Rozname
{
    public class frmRoznameFilter : AccountingBaseForm
    {
        /// <summary>
        /// Set once, at the start of Dispose. The background tasks poll it through IsDisposed
        /// before they touch any control.
        /// </summary>
        private bool _isDisposed;
        
        #region Proffort
        
        /// <summary>
        /// Hides the base property so background tasks stop as soon as Dispose has begun, even
        /// before the base form reports itself disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// On entry this is the filter used to seed the sections. btnReport_OnClick replaces it
        /// with the collected criteria, and an inheriting caller reads it after DialogResult.OK.
        /// </summary>
        public RoznameFilter Filter { get; private set; }

        /// <summary>
        /// When true, the report button closes this dialog with OK instead of opening the report
        /// form itself.
        /// </summary>
        public bool IsInherited { get; private set; }

        #endregion

        public frmRoznameFilter(string contextGuid, IMenuAccess menu, RoznameFilter filter = null, bool isInherited = false) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                IsInherited = isInherited;
                Filter = filter;
                // The load work cancels itself after 60000 ms, and Dispose also cancels it.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                // Runs off the UI thread so the constructor returns at once. Exceptions inside are
                // logged by SetDataAsync, not by the catch here.
                Task.Run(() => SetDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                // The cashier's settings hold the saved on/off state of each section. They are
                // only needed when no filter was passed.
                var cash = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                
                while (IsDisposed || token.IsCancellationRequested) return;
                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists,
                // giving up if the form is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                // Marshals onto the UI thread. The state is checked again inside because the form
                // can be disposed between queueing and running.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Both ends of the date range start at DateManagment.DateM. A passed
                        // filter with a date overrides this below.
                        ucDateNew1.SetDate(DateManagment.DateM, DateManagment.DateM);
                        ucSanadNumber.ContextGuid = ContextGuid;
                        ucRowDescription.ContextGuid = ContextGuid;
                        ucKol.ContextGuid = ContextGuid;
                        ucMoein.ContextGuid = ContextGuid;
                        ucTafsil.ContextGuid = ContextGuid;
                        // Without a filter, each menu check follows the saved setting, and the
                        // comparison skips assignments that would not change anything.
                        if (Filter == null)
                        {
                            if (mnuDate.Checked != cash.Settings.OtherSettings.Rozname.DisplayFilterDate) mnuDate.Checked = cash.Settings.OtherSettings.Rozname.DisplayFilterDate;
                            if (mnuSanadNo.Checked != cash.Settings.OtherSettings.Rozname.DisplayFilterSanadNumber) mnuSanadNo.Checked = cash.Settings.OtherSettings.Rozname.DisplayFilterSanadNumber;
                            if (mnuDebit.Checked != cash.Settings.OtherSettings.Rozname.DisplayFilterDebit) mnuDebit.Checked = cash.Settings.OtherSettings.Rozname.DisplayFilterDebit;
                            if (mnuCredit.Checked != cash.Settings.OtherSettings.Rozname.DisplayFilterCredit) mnuCredit.Checked = cash.Settings.OtherSettings.Rozname.DisplayFilterCredit;
                            if (mnuRowDescription.Checked != cash.Settings.OtherSettings.Rozname.DisplayFilterDescription) mnuRowDescription.Checked = cash.Settings.OtherSettings.Rozname.DisplayFilterDescription;
                            if (mnuKol.Checked != cash.Settings.OtherSettings.Rozname.DisplayFilterKol) mnuKol.Checked = cash.Settings.OtherSettings.Rozname.DisplayFilterKol;
                            if (mnuMoein.Checked != cash.Settings.OtherSettings.Rozname.DisplayFilterMoein) mnuMoein.Checked = cash.Settings.OtherSettings.Rozname.DisplayFilterMoein;
                            if (mnuTafsil.Checked != cash.Settings.OtherSettings.Rozname.DisplayFilterTafsil) mnuTafsil.Checked = cash.Settings.OtherSettings.Rozname.DisplayFilterTafsil;
                        }
                        else
                        {
                            // With a filter, a section is turned on only if the filter holds a
                            // value for it. For example, DebitFrom 0 and DebitTo 500 checks
                            // mnuDebit and calls SetPrice(0, 500). Both zero leaves it unchecked,
                            // and the control keeps its designer defaults.
                            mnuDate.Checked = Filter.DateFrom.HasValue || Filter.DateTo.HasValue;
                            mnuSanadNo.Checked = (Filter.NumberList?.Any() == true) || Filter.NumberFrom > 0 || Filter.NumberTo > 0;
                            mnuDebit.Checked = Filter.DebitFrom > 0 || Filter.DebitTo > 0;
                            mnuCredit.Checked = Filter.CreditFrom > 0 || Filter.CreditTo > 0;
                            mnuRowDescription.Checked = !string.IsNullOrEmpty(Filter.RowDescription);
                            mnuKol.Checked = Filter.KolCodeFrom > 0 || Filter.KolCodeTo > 0;
                            mnuMoein.Checked = Filter.MoeinCodeFrom > 0 || Filter.MoeinCodeTo > 0;
                            mnuTafsil.Checked = Filter.TafsilCodeFrom > 0 || Filter.TafsilCodeTo > 0;
                            if (mnuDate.Checked) ucDateNew1.SetDate(Filter.DateFrom, Filter.DateTo);
                            if (mnuSanadNo.Checked) ucSanadNumber.SetNumbers((int)Filter.NumberFrom, (int)Filter.NumberTo, Filter.NumberList);
                            if (mnuDebit.Checked) ucDebit.SetPrice(Filter.DebitFrom, Filter.DebitTo);
                            if (mnuCredit.Checked) ucCredit.SetPrice(Filter.CreditFrom, Filter.CreditTo);
                            if (mnuRowDescription.Checked) ucRowDescription.Description = Filter.RowDescription;
                            if (mnuKol.Checked) ucKol.SetData(Filter.KolCodeFrom, Filter.KolCodeTo);
                            if (mnuMoein.Checked) ucMoein.SetData(Filter.MoeinCodeFrom, Filter.MoeinCodeTo);
                            if (mnuTafsil.Checked) ucTafsil.SetData(Filter.TafsilCodeFrom, Filter.TafsilCodeTo);
                        }

                        // The redraw token is linked to the load token as well as its own
                        // 60-second timeout, so cancelling the load also stops this redraw.
                        // Setting Checked in code does not raise the menu Click handlers, so
                        // RedrawAsync is what brings each section's visibility in line.
                        _redrawToken?.Cancel();
                        _redrawToken = new CancellationTokenSource(60000);
                        var reToken = CancellationTokenSource.CreateLinkedTokenSource(_redrawToken.Token, token).Token;
                        Task.Run(() => RedrawAsync(reToken));
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        
        private async Task RedrawAsync(CancellationToken token)
        {
            try
            {
                // The short delay lets a burst of requests collapse into one: a newer request
                // cancels this token while it waits, and only the last one lays out.
                await Task.Delay(100);
                while (token.IsCancellationRequested || IsDisposed) return;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed) return;
                }
                if (token.IsCancellationRequested || IsDisposed) return;
                BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed) return;
                    // Copies each menu check onto its section. Each actual change raises
                    // VisibleChanged, which schedules one more redraw through
                    // ucKolNew1_VisibleChanged.
                    if (ucDateNew1.Visible != mnuDate.Checked) ucDateNew1.Visible = mnuDate.Checked;
                    if (ucSanadNumber.Visible != mnuSanadNo.Checked) ucSanadNumber.Visible = mnuSanadNo.Checked;
                    if (ucDebit.Visible != mnuDebit.Checked) ucDebit.Visible = mnuDebit.Checked;
                    if (ucCredit.Visible != mnuCredit.Checked) ucCredit.Visible = mnuCredit.Checked;
                    if (ucRowDescription.Visible != mnuRowDescription.Checked) ucRowDescription.Visible = mnuRowDescription.Checked;
                    if (ucKol.Visible != mnuKol.Checked) ucKol.Visible = mnuKol.Checked;
                    if (ucMoein.Visible != mnuMoein.Checked) ucMoein.Visible = mnuMoein.Checked;
                    if (ucTafsil.Visible != mnuTafsil.Checked) ucTafsil.Visible = mnuTafsil.Checked;
                    // The order of these blocks sets the on-screen order of the sections. The date
                    // section's visibility is driven from mnuDate above, as well as by its own
                    // click handler.
                    var top = 6;
                    // Sections are stacked from the top with a 6 px gap. At designer heights, with
                    // only date (153) and debit (72) visible, the date goes to Top 6 and top
                    // becomes 165, then debit goes to Top 165 and top becomes 243.
                    if (ucDateNew1.Visible)
                    {
                        ucDateNew1.Top = top;
                        top += ucDateNew1.Height + 6;
                    }
                    if (ucSanadNumber.Visible)
                    {
                        ucSanadNumber.Top = top;
                        top += ucSanadNumber.Height + 6;
                    }
                    if (ucDebit.Visible)
                    {
                        ucDebit.Top = top;
                        top += ucDebit.Height + 6;
                    }
                    if (ucCredit.Visible)
                    {
                        ucCredit.Top = top;
                        top += ucCredit.Height + 6;
                    }
                    if (ucRowDescription.Visible)
                    {
                        ucRowDescription.Top = top;
                        top += ucRowDescription.Height + 6;
                    }
                    if (ucKol.Visible)
                    {
                        ucKol.Top = top;
                        top += ucKol.Height + 6;
                    }
                    if (ucMoein.Visible)
                    {
                        ucMoein.Top = top;
                        top += ucMoein.Height + 6;
                    }
                    if (ucTafsil.Visible)
                    {
                        ucTafsil.Top = top;
                        top += ucTafsil.Height + 6;
                    }
                    // The button panel follows the last visible section. Continuing the example,
                    // Panel1.Top is 243, top reaches 243 + 41 + 40 = 324, and that becomes the
                    // form height.
                    Panel1.Top = top;
                    top += Panel1.Height;
                    top += 40;
                    Height = top;
                    // Centres only vertically on the primary screen. A 1080 px screen gives Top =
                    // 540 − 162 = 378, and the horizontal position is left alone.
                    Top = (int)(Screen.PrimaryScreen.Bounds.Height / 2.0 - (top / 2.0));
                    Refresh();
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Expanding or collapsing a section changes its height, so layout is redone. This token is
        /// not linked to the load token, but Dispose cancels _redrawToken directly.
        /// </summary>
        private void ucKolNew1_OnExpandChanged()
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var reToken = _redrawToken.Token;
                Task.Run(() => RedrawAsync(reToken));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        // Resources
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _redrawToken;
        
        
        /// <summary>
        /// The guard makes repeated calls no-ops, which matters because FormClosed calls Dispose
        /// itself. Cancelling both sources makes pending load and redraw work return at its next
        /// check before the sources are disposed.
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
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Disposes as soon as the form closes, relying on the guard in Dispose for any later call.
        /// </summary>
        private void frmAccountBallanceFilterNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Shared by the VisibleChanged event of every section. This is how the menu click handlers
        /// below end up relaid out: they only set Visible.
        /// </summary>
        private void ucKolNew1_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var reToken = _redrawToken.Token;
                Task.Run(() => RedrawAsync(reToken));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Each field is taken from its section only when that section is both visible and enabled.
        /// Otherwise it becomes 0, null or an empty string. NumberList is copied from the control
        /// whatever the section's state.
        /// </summary>
        private async void btnReport_OnClick(object sender, EventArgs e)
        {
            try
            {
                Filter = new RoznameFilter
                {
                    DateFrom = ucDateNew1.Visible && ucDateNew1.Enable ? ucDateNew1.Date1 : null,
                    DateTo = ucDateNew1.Visible && ucDateNew1.Enable ? ucDateNew1.Date2 : null,
                    NumberFrom = ucSanadNumber.Visible && ucSanadNumber.Enable ? ucSanadNumber.NumberFrom : 0,
                    NumberTo = ucSanadNumber.Visible && ucSanadNumber.Enable ? ucSanadNumber.NumberTo : 0,
                    NumberList = ucSanadNumber.NumbersList,
                    DebitFrom = ucDebit.Visible && ucDebit.Enable ? ucDebit.PriceFrom : 0,
                    DebitTo = ucDebit.Visible && ucDebit.Enable ? ucDebit.PriceTo : 0,
                    CreditFrom = ucCredit.Visible && ucCredit.Enable ? ucCredit.PriceFrom : 0,
                    CreditTo = ucCredit.Visible && ucCredit.Enable ? ucCredit.PriceTo : 0,
                    RowDescription = ucRowDescription.Visible && ucRowDescription.Enable ? ucRowDescription.Description : "",
                    KolCodeFrom = ucKol.Visible && ucKol.Enable ? ucKol.CodeFrom : 0,
                    KolCodeTo = ucKol.Visible && ucKol.Enable ? ucKol.CodeTo : 0,
                    MoeinCodeFrom = ucMoein.Visible && ucMoein.Enable ? ucMoein.CodeFrom : 0,
                    MoeinCodeTo = ucMoein.Visible && ucMoein.Enable ? ucMoein.CodeTo : 0,
                    TafsilCodeFrom = ucTafsil.Visible && ucTafsil.Enable ? ucTafsil.CodeFrom : 0,
                    TafsilCodeTo = ucTafsil.Visible && ucTafsil.Enable ? ucTafsil.CodeTo : 0,
                };

                // An inheriting caller owns this dialog and reads Filter once it closes with OK.
                if(IsInherited)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }

                // The report form receives the same Filter and Access this dialog holds. Focus
                // returns here after the awaited ShowAsync completes.
                var frm = new FRMRozname(ContextGuid, Filter, Access);
                FormCustom.Utilities.CheckVisibility(this);
                await frm.ShowAsync(this);
                Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Stores the eight menu checks in the cashier's settings, which SetDataAsync reads back
        /// the next time the form opens without a filter.
        /// </summary>
        private async void mnuSave_Click(object sender, EventArgs e)
        {
            // Gathers either the save result or the caught exception, so the finally block can
            // pick between the error display and the success message.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                
                var c = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, new CancellationToken());
                c.Settings.OtherSettings.Rozname.DisplayFilterDate = mnuDate.Checked;
                c.Settings.OtherSettings.Rozname.DisplayFilterSanadNumber = mnuSanadNo.Checked;
                c.Settings.OtherSettings.Rozname.DisplayFilterDebit = mnuDebit.Checked;
                c.Settings.OtherSettings.Rozname.DisplayFilterCredit = mnuCredit.Checked;
                c.Settings.OtherSettings.Rozname.DisplayFilterDescription = mnuRowDescription.Checked;
                c.Settings.OtherSettings.Rozname.DisplayFilterKol = mnuKol.Checked;
                c.Settings.OtherSettings.Rozname.DisplayFilterMoein = mnuMoein.Checked;
                c.Settings.OtherSettings.Rozname.DisplayFilterTafsil = mnuTafsil.Checked;
                res.AddReturnedValue(await c.SaveAsync(true, c.Settings, 0, system, 0, false, true, string.Empty, new CancellationToken()));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError) await this.ShowReturnedSavedFuncInfoAsync(res);
                else this.ShowMessage(PacketParser.Utilities.GetTranslate("تنظیمات با موفقیت ثبت شد"));
            }
        }
        
        /// <summary>
        /// CheckOnClick has already toggled Checked by the time Click fires, so Visible follows the
        /// new state, and the relayout comes from VisibleChanged.
        /// </summary>
        private void mnuSanadNo_Click(object sender, EventArgs e)
        {
            ucSanadNumber.Visible = mnuSanadNo.Checked;
        }

        private void mnuDate_Click(object sender, EventArgs e)
        {
            ucDateNew1.Visible = mnuDate.Checked;
        }

        private void mnuDebit_Click(object sender, EventArgs e)
        {
            ucDebit.Visible = mnuDebit.Checked;
        }

        private void mnuCredit_Click(object sender, EventArgs e)
        {
            ucCredit.Visible = mnuCredit.Checked;
        }

        private void mnuRowDescription_Click(object sender, EventArgs e)
        {
            ucRowDescription.Visible = mnuRowDescription.Checked;
        }

        private void mnuKol_Click(object sender, EventArgs e)
        {
            ucKol.Visible = mnuKol.Checked;
        }

        private void mnuMoein_Click(object sender, EventArgs e)
        {
            ucMoein.Visible = mnuMoein.Checked;
        }

        private void mnuTafsil_Click(object sender, EventArgs e)
        {
            ucTafsil.Visible = mnuTafsil.Checked;
        }

        /// <summary>
        /// Return triggers the report and stops there. F1 to F12 are marked handled and suppressed.
        /// Every key other than Return, including Escape, is passed to ucDateNew1.GotoMonth and
        /// schedules a redraw before the Escape check closes the form with Cancel.
        /// </summary>
        private void frmAccountBallanceFilterNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    btnReport.PerformClick();
                    return;
                }

                if (e.KeyCode >= Keys.F1 & e.KeyCode <= Keys.F12)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }

                ucDateNew1.GotoMonth(e);
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var reToken = _redrawToken.Token;
                Task.Run(() => RedrawAsync(reToken));
                
                if(e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        
        /// <summary>
        /// Designer setup. Every section's OnExpandChanged and VisibleChanged are wired to the same
        /// two relayout handlers. The default ranges set here (NumberFrom −1 to int.MaxValue,
        /// prices 0 to 99999999999999, codes 0 to 9999999) are what a section holds until a filter
        /// overrides them. The locations are later replaced by RedrawAsync.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRoznameFilter));
            this.ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuDate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSanadNo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDebit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCredit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRowDescription = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuKol = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMoein = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTafsil = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.btnReport = new FormCustom.UC.UcButtons();
            this.ucDateNew1 = new AccountingUi.Report.UC.NewUserControls.UcDateNew();
            this.ucSanadNumber = new AccountingUi.Report.UC.NewUserControls.UcNumberNew();
            this.ucDebit = new AccountingUi.Report.UC.NewUserControls.UcPriceNew();
            this.ucRowDescription = new AccountingUi.Report.UC.NewUserControls.UcDescriptionNew();
            this.ucCredit = new AccountingUi.Report.UC.NewUserControls.UcPriceNew();
            this.ucKol = new AccountingUi.Report.UC.NewUserControls.UcKolNew();
            this.ucMoein = new AccountingUi.Report.UC.NewUserControls.UcMoeinNew();
            this.ucTafsil = new AccountingUi.Report.UC.NewUserControls.UcTafsilNew();
            this.ContextMenuStrip1.SuspendLayout();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuDate, this.mnuSanadNo, this.mnuDebit, this.mnuCredit, this.mnuRowDescription, this.mnuKol, this.mnuMoein, this.mnuTafsil, this.ToolStripSeparator1, this.mnuSave });
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ContextMenuStrip1.Size = new System.Drawing.Size(193, 226);
            // 
            // mnuDate
            // 
            this.mnuDate.CheckOnClick = true;
            this.mnuDate.Name = "mnuDate";
            this.mnuDate.Size = new System.Drawing.Size(192, 24);
            this.mnuDate.Text = "[نمایش تاریخ سند]";
            this.mnuDate.Click += new System.EventHandler(this.mnuDate_Click);
            // 
            // mnuSanadNo
            // 
            this.mnuSanadNo.CheckOnClick = true;
            this.mnuSanadNo.Name = "mnuSanadNo";
            this.mnuSanadNo.Size = new System.Drawing.Size(192, 24);
            this.mnuSanadNo.Text = "[نمایش شماره سند]";
            this.mnuSanadNo.Click += new System.EventHandler(this.mnuSanadNo_Click);
            // 
            // mnuDebit
            // 
            this.mnuDebit.CheckOnClick = true;
            this.mnuDebit.Name = "mnuDebit";
            this.mnuDebit.Size = new System.Drawing.Size(192, 24);
            this.mnuDebit.Text = "[نمابش مبلغ بدهکار]";
            this.mnuDebit.Click += new System.EventHandler(this.mnuDebit_Click);
            // 
            // mnuCredit
            // 
            this.mnuCredit.CheckOnClick = true;
            this.mnuCredit.Name = "mnuCredit";
            this.mnuCredit.Size = new System.Drawing.Size(192, 24);
            this.mnuCredit.Text = "[نمایش مبلغ بستانکار]";
            this.mnuCredit.Click += new System.EventHandler(this.mnuCredit_Click);
            // 
            // mnuRowDescription
            // 
            this.mnuRowDescription.CheckOnClick = true;
            this.mnuRowDescription.Name = "mnuRowDescription";
            this.mnuRowDescription.Size = new System.Drawing.Size(192, 24);
            this.mnuRowDescription.Text = "[نمایش شرح سطر]";
            this.mnuRowDescription.Click += new System.EventHandler(this.mnuRowDescription_Click);
            // 
            // mnuKol
            // 
            this.mnuKol.CheckOnClick = true;
            this.mnuKol.Name = "mnuKol";
            this.mnuKol.Size = new System.Drawing.Size(192, 24);
            this.mnuKol.Text = "[نمایش حساب کل]";
            this.mnuKol.Click += new System.EventHandler(this.mnuKol_Click);
            // 
            // mnuMoein
            // 
            this.mnuMoein.CheckOnClick = true;
            this.mnuMoein.Name = "mnuMoein";
            this.mnuMoein.Size = new System.Drawing.Size(192, 24);
            this.mnuMoein.Text = "[نمایش حساب معین]";
            this.mnuMoein.Click += new System.EventHandler(this.mnuMoein_Click);
            // 
            // mnuTafsil
            // 
            this.mnuTafsil.CheckOnClick = true;
            this.mnuTafsil.Name = "mnuTafsil";
            this.mnuTafsil.Size = new System.Drawing.Size(192, 24);
            this.mnuTafsil.Text = "[نمایش حساب تفصیلی]";
            this.mnuTafsil.Click += new System.EventHandler(this.mnuTafsil_Click);
            // 
            // ToolStripSeparator1
            // 
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            this.ToolStripSeparator1.Size = new System.Drawing.Size(189, 6);
            // 
            // mnuSave
            // 
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.Size = new System.Drawing.Size(192, 24);
            this.mnuSave.Text = "[ذخیره تنظیمات فرم]";
            this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.btnReport);
            this.Panel1.Location = new System.Drawing.Point(8, 266);
            this.Panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(527, 41);
            this.Panel1.TabIndex = 7;
            // 
            // btnReport
            // 
            this.btnReport.BackColor = System.Drawing.Color.Transparent;
            this.btnReport.CornerType = FormCustom.UC.EnButtonCornerType.BottomLeft;
            this.btnReport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnReport.DisplayText = "[تهیه گزارش]";
            this.btnReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnReport.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnReport.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnReport.Id = 0;
            this.btnReport.IsShowMoreDetails = false;
            this.btnReport.Location = new System.Drawing.Point(0, 0);
            this.btnReport.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnReport.Name = "btnReport";
            this.btnReport.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnReport.Size = new System.Drawing.Size(527, 41);
            this.btnReport.TabIndex = 155;
            this.btnReport.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnReport.Type = FormCustom.UC.EnButtonType.Default;
            this.btnReport.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnReport_OnClick);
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
            this.ucDateNew1.SelectionType = PacketParser.Entities.GardeshHesab.None;
            this.ucDateNew1.ShowExpandIcon = true;
            this.ucDateNew1.Size = new System.Drawing.Size(538, 153);
            this.ucDateNew1.TabIndex = 2;
            this.ucDateNew1.Title = "[تاریخ سند]";
            this.ucDateNew1.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucDateNew1.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucSanadNumber
            // 
            this.ucSanadNumber.BackColor = System.Drawing.Color.Transparent;
            this.ucSanadNumber.ContextGuid = null;
            this.ucSanadNumber.Enable = true;
            this.ucSanadNumber.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSanadNumber.Location = new System.Drawing.Point(1, 32);
            this.ucSanadNumber.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSanadNumber.Name = "ucSanadNumber";
            this.ucSanadNumber.NumberFrom = -1;
            this.ucSanadNumber.NumbersList = ((System.Collections.Generic.List<int>)(resources.GetObject("ucSanadNumber.NumbersList")));
            this.ucSanadNumber.NumberTo = 2147483647;
            this.ucSanadNumber.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSanadNumber.SearchType = PacketParser.Entities.ENNumberSelectionType.Equel;
            this.ucSanadNumber.Size = new System.Drawing.Size(539, 72);
            this.ucSanadNumber.TabIndex = 11;
            this.ucSanadNumber.Title = "[شماره سند]";
            this.ucSanadNumber.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucSanadNumber.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucDebit
            // 
            this.ucDebit.BackColor = System.Drawing.Color.Transparent;
            this.ucDebit.Enable = true;
            this.ucDebit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucDebit.Location = new System.Drawing.Point(2, 62);
            this.ucDebit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucDebit.Name = "ucDebit";
            this.ucDebit.PriceFrom = 0M;
            this.ucDebit.PriceTo = 99999999999999M;
            this.ucDebit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDebit.SearchType = PacketParser.Entities.ENNumberSelectionType.NotEqual;
            this.ucDebit.Size = new System.Drawing.Size(539, 72);
            this.ucDebit.TabIndex = 14;
            this.ucDebit.Title = "[بدهکار]";
            this.ucDebit.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucDebit.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucRowDescription
            // 
            this.ucRowDescription.BackColor = System.Drawing.Color.Transparent;
            this.ucRowDescription.ContextGuid = null;
            this.ucRowDescription.Description = "%%";
            this.ucRowDescription.Enable = true;
            this.ucRowDescription.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucRowDescription.Location = new System.Drawing.Point(2, 122);
            this.ucRowDescription.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucRowDescription.Name = "ucRowDescription";
            this.ucRowDescription.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucRowDescription.SearchType = PacketParser.Entities.ENStringSearchPosition.Match;
            this.ucRowDescription.Size = new System.Drawing.Size(538, 74);
            this.ucRowDescription.TabIndex = 15;
            this.ucRowDescription.Title = "[شرح سطر سند]";
            this.ucRowDescription.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucRowDescription.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucCredit
            // 
            this.ucCredit.BackColor = System.Drawing.Color.Transparent;
            this.ucCredit.Enable = true;
            this.ucCredit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCredit.Location = new System.Drawing.Point(2, 92);
            this.ucCredit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucCredit.Name = "ucCredit";
            this.ucCredit.PriceFrom = 0M;
            this.ucCredit.PriceTo = 99999999999999M;
            this.ucCredit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCredit.SearchType = PacketParser.Entities.ENNumberSelectionType.NotEqual;
            this.ucCredit.Size = new System.Drawing.Size(539, 72);
            this.ucCredit.TabIndex = 16;
            this.ucCredit.Title = "[بستانکار]";
            this.ucCredit.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucCredit.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucKol
            // 
            this.ucKol.BackColor = System.Drawing.Color.Transparent;
            this.ucKol.CodeFrom = ((long)(0));
            this.ucKol.CodeTo = ((long)(9999999));
            this.ucKol.ContextGuid = null;
            this.ucKol.Enable = true;
            this.ucKol.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucKol.Location = new System.Drawing.Point(1, 152);
            this.ucKol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucKol.Name = "ucKol";
            this.ucKol.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucKol.Size = new System.Drawing.Size(539, 139);
            this.ucKol.SpecialCode = "";
            this.ucKol.TabIndex = 17;
            this.ucKol.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucKol.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucMoein
            // 
            this.ucMoein.BackColor = System.Drawing.Color.Transparent;
            this.ucMoein.CodeFrom = ((long)(0));
            this.ucMoein.CodeKol = "";
            this.ucMoein.CodeTo = ((long)(9999999));
            this.ucMoein.ContextGuid = null;
            this.ucMoein.Enable = true;
            this.ucMoein.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucMoein.Location = new System.Drawing.Point(2, 182);
            this.ucMoein.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucMoein.Name = "ucMoein";
            this.ucMoein.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucMoein.ShowExpandIcon = true;
            this.ucMoein.Size = new System.Drawing.Size(539, 181);
            this.ucMoein.SpecialCode = "";
            this.ucMoein.TabIndex = 18;
            this.ucMoein.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucMoein.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // ucTafsil
            // 
            this.ucTafsil.BackColor = System.Drawing.Color.Transparent;
            this.ucTafsil.CodeFrom = ((long)(0));
            this.ucTafsil.CodeTo = ((long)(9999999));
            this.ucTafsil.ContextGuid = null;
            this.ucTafsil.Enable = true;
            this.ucTafsil.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucTafsil.Location = new System.Drawing.Point(1, 212);
            this.ucTafsil.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucTafsil.Name = "ucTafsil";
            this.ucTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTafsil.Size = new System.Drawing.Size(539, 139);
            this.ucTafsil.SpecialCode = "";
            this.ucTafsil.TabIndex = 19;
            this.ucTafsil.OnExpandChanged += new System.Action(this.ucKolNew1_OnExpandChanged);
            this.ucTafsil.VisibleChanged += new System.EventHandler(this.ucKolNew1_VisibleChanged);
            // 
            // frmRoznameFilter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 310);
            this.ContextMenuStrip = this.ContextMenuStrip1;
            this.Controls.Add(this.ucTafsil);
            this.Controls.Add(this.ucMoein);
            this.Controls.Add(this.ucKol);
            this.Controls.Add(this.ucRowDescription);
            this.Controls.Add(this.ucCredit);
            this.Controls.Add(this.ucDebit);
            this.Controls.Add(this.ucSanadNumber);
            this.Controls.Add(this.Panel1);
            this.Controls.Add(this.ucDateNew1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRoznameFilter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[گزارش اسناد]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAccountBallanceFilterNew_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAccountBallanceFilterNew_KeyDown);
            this.ContextMenuStrip1.ResumeLayout(false);
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Disposed explicitly in Dispose together with the two token sources.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private AccountingUi.Report.UC.NewUserControls.UcDateNew ucDateNew1;
        /// <summary>
        /// Serves as the form's context menu, holding the eight section toggles and the save item.
        /// </summary>
        internal System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;
        internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;
        internal System.Windows.Forms.ToolStripMenuItem mnuSave;
        internal System.Windows.Forms.Panel Panel1;
        private FormCustom.UC.UcButtons btnReport;
        private System.Windows.Forms.ToolStripMenuItem mnuSanadNo;
        private AccountingUi.Report.UC.NewUserControls.UcNumberNew ucSanadNumber;
        private AccountingUi.Report.UC.NewUserControls.UcPriceNew ucDebit;
        private AccountingUi.Report.UC.NewUserControls.UcDescriptionNew ucRowDescription;
        private System.Windows.Forms.ToolStripMenuItem mnuDate;
        private AccountingUi.Report.UC.NewUserControls.UcPriceNew ucCredit;
        private AccountingUi.Report.UC.NewUserControls.UcKolNew ucKol;
        private AccountingUi.Report.UC.NewUserControls.UcMoeinNew ucMoein;
        private AccountingUi.Report.UC.NewUserControls.UcTafsilNew ucTafsil;
        private System.Windows.Forms.ToolStripMenuItem mnuDebit;
        private System.Windows.Forms.ToolStripMenuItem mnuCredit;
        private System.Windows.Forms.ToolStripMenuItem mnuRowDescription;
        private System.Windows.Forms.ToolStripMenuItem mnuKol;
        private System.Windows.Forms.ToolStripMenuItem mnuMoein;
        private System.Windows.Forms.ToolStripMenuItem mnuTafsil;
    }
}
