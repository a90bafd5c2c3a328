/*
 * Shows a dialog that collects filter criteria for an evaluation report: a date range, two number
 * ranges or lists, a cashier and a description. The constructor starts SetDataAsync on a pool
 * thread with a 60-second token. That method loads the current cashier, waits for the window
 * handle, then fills the panels on the UI thread, either from a passed-in filter or from the
 * cashier's saved display settings, and schedules RedrawAsync. RedrawAsync matches each panel's
 * visibility to its menu check, stacks the visible panels, and resizes and recenters the form.
 * Expand, visibility and key events restart it through the shared _redrawToken. The report button
 * builds an EvaluationFilter from the panels, and the save menu writes the checks back to the
 * cashier settings.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.UC.NewUserControls;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser.BusinessLayer;


namespace AccountingUi.Evaluation
{
    /// <summary>
    /// Designer-built controls and event logic for the evaluation filter dialog are kept in one
    /// class.
    /// </summary>
    public class frmEvaluationFilter : AccountingBaseForm
    {
        /// <summary>
        /// Set once in Dispose and read by the background loops, so they stop as soon as disposal
        /// starts.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// When passed in, its values seed the panels instead of the saved settings;
        /// btnReport_OnClick replaces it, so a caller reading it after OK gets the new criteria.
        /// </summary>
        public EvaluationFilter Filter { get; private set; }

        /// <summary>
        /// When true, the report button closes the dialog with OK instead of opening the list form.
        /// </summary>
        public bool IsInherited { get; private set; }

        public IMenuAccess Access { get; private set;}

        /// <summary>
        /// Times out after 60 seconds and is cancelled in Dispose; it bounds the initial load,
        /// including the wait for the handle.
        /// </summary>
        private CancellationTokenSource _loadDataToken;

        /// <summary>
        /// Combines the local flag with the base state so background code sees disposal as soon as
        /// Dispose begins.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                // ConfigureAwait(false) resumes on a pool thread, so no control is touched until
                // the BeginInvoke below.
                var cash = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false);

                // Polls every 100 ms until the window handle exists, because BeginInvoke needs
                // one; the loop ends on disposal or when the token is cancelled or times out.
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100).ConfigureAwait(false);
                    }
                    else
                    {
                        break;
                    }
                }

                if (IsDisposed || token.IsCancellationRequested) return;
                BeginInvoke(new Action(() =>
                {
                    // Checked again because the form can be disposed between queuing this delegate
                    // and running it.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Both ends start at DateManagment.DateM, giving a one-day range; with a
                        // filter they are overwritten below.
                        ucDate.SetDate(DateManagment.DateM, DateManagment.DateM);

                        ucNumber.ContextGuid = ContextGuid;
                        ucDescription.ContextGuid = ContextGuid;

                        // The cashier list loads in the background without being awaited; it
                        // preselects the filter's cashier when there is one.
                        Task.Run(() => ucCashier.InitAsync(ContextGuid, Filter?.CashierGuid, token));

                        if (Filter == null)
                        {
                            if (mnuDate.Checked != cash.Settings.OtherSettings.Evaluation.DisplayFilterDate)
                                mnuDate.Checked = cash.Settings.OtherSettings.Evaluation.DisplayFilterDate;
                            if (mnuNumber.Checked != cash.Settings.OtherSettings.Evaluation.DisplayFilterNumber)
                                mnuNumber.Checked = cash.Settings.OtherSettings.Evaluation.DisplayFilterNumber;
                            if (mnuSanadNo.Checked != cash.Settings.OtherSettings.Evaluation.DisplayFilterSanadNo)
                                mnuSanadNo.Checked = cash.Settings.OtherSettings.Evaluation.DisplayFilterSanadNo;
                            if (mnuCashier.Checked != cash.Settings.OtherSettings.Evaluation.DisplayFilterCashier)
                                mnuCashier.Checked = cash.Settings.OtherSettings.Evaluation.DisplayFilterCashier;
                            if (mnuDescription.Checked != cash.Settings.OtherSettings.Evaluation.DisplayFilterDescription)
                                mnuDescription.Checked = cash.Settings.OtherSettings.Evaluation.DisplayFilterDescription;
                        }
                        else
                        {
                            // With a filter, the date panel is always shown, and each other panel
                            // is shown only if the filter holds a value for it. For example,
                            // SanadNoFrom 0, SanadNoTo 0 and an empty SanadNoList hide the voucher
                            // panel, while SanadNoTo 50 shows it.
                            mnuDate.Checked = true;
                            mnuDescription.Checked = !string.IsNullOrEmpty(Filter.Description);
                            mnuSanadNo.Checked = Filter.SanadNoList?.Any() == true || Filter.SanadNoFrom > 0 || Filter.SanadNoTo > 0 ;
                            mnuNumber.Checked = Filter.NumberList?.Any() == true || Filter.Id2From > 0 || Filter.Id2To > 0;
                            // A null cashier and Guid.Empty are treated the same, as no cashier;
                            // the panel's value comes from InitAsync above.
                            mnuCashier.Checked = (Filter.CashierGuid ?? Guid.Empty) != Guid.Empty;

                            if (mnuDate.Checked)
                                ucDate.SetDate(Filter.StartDate, Filter.EndDate);
                            if (mnuSanadNo.Checked)
                                ucSanadNumber.SetNumbers(Filter.SanadNoFrom, Filter.SanadNoTo, Filter.SanadNoList);
                            if (mnuNumber.Checked)
                                ucNumber.SetNumbers(Filter.Id2From, Filter.Id2To, Filter.NumberList);
                            if (mnuDescription.Checked)
                                ucDescription.Description = Filter.Description;
                        }

                        // Cancels any pending layout, then links the new token to the load token,
                        // so a later redraw, the 60-second timeout or Dispose cancelling the load
                        // token stops this run.
                        _redrawToken?.Cancel();
                        _redrawToken = new CancellationTokenSource(60000);
                        CancellationToken reToken =
                            CancellationTokenSource.CreateLinkedTokenSource(_redrawToken.Token, token)
                                .Token;
                        // Only the menu checks were changed above; RedrawAsync is what turns them
                        // into panel visibility.
                        Task.Run(()=> RedrawAsync(reToken));
                    }
                    catch (Exception exc)
                    {
                        WebErrorLog.Instance.StartLog(exc);
                    }
                }));
            }
            catch (Exception ext)
            {
                WebErrorLog.Instance.StartLog(ext);
            }
        }

        /// <summary>
        /// Shared by every layout trigger; each trigger cancels the previous source, so only the
        /// latest layout request completes.
        /// </summary>
        private CancellationTokenSource _redrawToken;
        private async Task RedrawAsync(CancellationToken token)
        {
            try
            {
                // This short wait lets bursts of events settle, and because the token is checked
                // afterwards, a newer trigger in that window supersedes this run.
                await Task.Delay(100).ConfigureAwait(false);
                while (!token.IsCancellationRequested && !IsDisposed)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100).ConfigureAwait(false);
                    }
                    else
                    {
                        break;
                    }
                }
                if (token.IsCancellationRequested || IsDisposed) return;
                BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed) return;

                    // Setting Visible raises the panel's VisibleChanged, which queues a fresh
                    // redraw that cancels this token; this delegate has already passed its check
                    // and still finishes.
                    if (ucDate.Visible != mnuDate.Checked)
                        ucDate.Visible = mnuDate.Checked;
                    if(ucNumber.Visible != mnuNumber.Checked)
                        ucNumber.Visible = mnuNumber.Checked;
                    if (ucSanadNumber.Visible != mnuSanadNo.Checked)
                        ucSanadNumber.Visible = mnuSanadNo.Checked;
                    if (ucCashier.Visible != mnuCashier.Checked)
                        ucCashier.Visible = mnuCashier.Checked;
                    if (ucDescription.Visible != mnuDescription.Checked)
                        ucDescription.Visible = mnuDescription.Checked;

                    // Stacks visible panels with a 6 px gap. For example, with the date (153 high)
                    // and description (74 high) panels only: date top 6, h 165; description top
                    // 165, h 245; Panel1 top 245, h 286; plus 40 gives Height 326.
                    var h = 6;

                    if (ucDate.Visible)
                    {
                        ucDate.Top = h;
                        h += ucDate.Height + 6;
                    }
                    if (ucNumber.Visible)
                    {
                        ucNumber.Top = h;
                        h += ucNumber.Height + 6;
                    }
                    if (ucSanadNumber.Visible)
                    {
                        ucSanadNumber.Top = h;
                        h += ucSanadNumber.Height + 6;
                    }
                    if (ucCashier.Visible)
                    {
                        ucCashier.Top = h;
                        h += ucCashier.Height + 6;
                    }
                    if (ucDescription.Visible)
                    {
                        ucDescription.Top = h;
                        h += ucDescription.Height + 6;
                    }

                    Panel1.Top = h;
                    h += Panel1.Height;
                    h += 40;
                    Height = h;
                    // Centers vertically on the primary screen; with a 1080-pixel screen and h
                    // 326, Top is 540 − 163 = 377.
                    Top = (int)(Screen.PrimaryScreen.Bounds.Height / 2.0 - h / 2.0);
                    Refresh();
                }));
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }

        /// <summary>
        /// Properties are set before the load task starts because SetDataAsync reads Filter. An
        /// exception here is logged, not rethrown, so the form is still created.
        /// </summary>
        public frmEvaluationFilter(string contextGuid, IMenuAccess access, EvaluationFilter filter = null, bool isInherited = false) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Filter = filter;
                Access = access;
                IsInherited = isInherited;
                _loadDataToken = new CancellationTokenSource(60000);
                CancellationToken token = _loadDataToken.Token;

                // Fire-and-forget; the constructor does not wait for the panels to be filled.
                Task.Run(()=> SetDataAsync(token));
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }

        /// <summary>
        /// Wired to OnExpandChanged of all five panels; expanding changes a panel's height, so the
        /// stack is laid out again.
        /// </summary>
        private void ucKolNew1_OnExpandChanged()
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                CancellationToken token = _redrawToken.Token;
                Task.Run(()=> RedrawAsync(token));
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }
        protected override void Dispose(bool disposing)
        {
            try
            {
                // A second call returns immediately; FormClosed also calls Dispose, so this guard
                // makes later calls no-ops.
                if (_isDisposed) return;
                _isDisposed = true;

                // Tokens are cancelled before disposal so the polling loops and queued delegates
                // see cancellation and return.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _redrawToken?.Cancel();
                _redrawToken?.Dispose();
                _redrawToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }

        /// <summary>
        /// Closing disposes the form right away, which cancels its background work.
        /// </summary>
        private void frmAccountBallanceFilterNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void mnuSanadNo_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled Checked before Click fires, so Visible follows the
            // new state; the resulting VisibleChanged triggers a relayout.
            ucSanadNumber.Visible = mnuSanadNo.Checked;
        }

        private void mnuCashier_Click(object sender, EventArgs e)
        {
            ucCashier.Visible = mnuCashier.Checked;
        }

        private void mnuDescription_Click(object sender, EventArgs e)
        {
            ucDescription.Visible = mnuDescription.Checked;
        }

        private void mnuDate_Click(object sender, EventArgs e)
        {
            ucDate.Visible = mnuDate.Checked;
        }

        /// <summary>
        /// Wired to VisibleChanged of every panel, so any show or hide restacks the form.
        /// </summary>
        private void ucKolNew1_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                CancellationToken token = _redrawToken.Token;
                Task.Run(()=> RedrawAsync(token));
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }

        /// <summary>
        /// In an async void handler, exceptions are logged here, not propagated.
        /// </summary>
        private async void btnReport_OnClick(object sender, EventArgs eventArgs)
        {
            try
            {
                // Hidden or disabled panels yield null dates and cashier and 0 bounds, but the
                // description and both number lists are copied whatever their panel's state.
                Filter = new EvaluationFilter
                {
                    Description = ucDescription.Description,
                    CashierGuid = ucCashier.Visible && ucCashier.Enable ? ucCashier.CashierGuid : (Guid?) null,
                    StartDate = ucDate.Visible && ucDate.Enable ? ucDate.Date1 : (DateTime?) null,
                    EndDate = ucDate.Visible && ucDate.Enable ? ucDate.Date2 : (DateTime?) null,
                    SanadNoFrom = ucSanadNumber.Visible && ucSanadNumber.Enable ? ucSanadNumber.NumberFrom : 0,
                    SanadNoTo = ucSanadNumber.Visible && ucSanadNumber.Enable ? ucSanadNumber.NumberTo : 0,
                    SanadNoList = ucSanadNumber.NumbersList,
                    Id2From = ucNumber.Visible && ucNumber.Enable ? ucNumber.NumberFrom : 0,
                    Id2To = ucNumber.Visible && ucNumber.Enable ? ucNumber.NumberTo : 0,
                    NumberList = ucNumber.NumbersList
                };

                // In inherited mode the caller reads Filter after DialogResult OK.
                if (IsInherited)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    var frm = new frmEvaluationList(ContextGuid, Filter, Access);

                    FormCustom.Utilities.CheckVisibility(this, nameof(btnReport_OnClick));

                    // Waits for the list form to finish before returning focus to this dialog.
                    await frm.ShowAsync(this);

                    Focus();
                }
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }

        /// <summary>
        /// Reloads the current cashier, copies the five menu checks into its evaluation settings
        /// and saves them; res collects either the save result or the exception.
        /// </summary>
        private async void mnuSave_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var cash = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, CancellationToken.None);
                cash.Settings.OtherSettings.Evaluation.DisplayFilterDate = mnuDate.Checked;
                cash.Settings.OtherSettings.Evaluation.DisplayFilterSanadNo = mnuSanadNo.Checked;
                cash.Settings.OtherSettings.Evaluation.DisplayFilterNumber = mnuNumber.Checked;
                cash.Settings.OtherSettings.Evaluation.DisplayFilterCashier = mnuCashier.Checked;
                cash.Settings.OtherSettings.Evaluation.DisplayFilterDescription = mnuDescription.Checked;
                res.AddReturnedValue(await cash.SaveAsync(true, cash.Settings, system: system));
            }
            catch (Exception ext)
            {
                WebErrorLog.Instance.StartLog(ext);
                res.AddReturnedValue(ext);
            }
            finally
            {
                // Inside finally, so the user always gets either the error details or the success
                // message.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                    this.ShowMessage(PacketParser.Utilities.GetTranslate("تنظیمات با موفقیت ثبت شد"));

            }
        }

        private void mnuNumber_Click(object sender, EventArgs e)
        {
            ucNumber.Visible = mnuNumber.Checked;
        }

        /// <summary>
        /// Enter runs the report and stops; F1–F12 are swallowed; any other key goes to
        /// ucDate.GotoMonth and then triggers a relayout.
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
                else if (e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
                ucDate.GotoMonth(e);
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                CancellationToken token = _redrawToken.Token;

                Task.Run(()=> RedrawAsync(token));

                // Escape is checked only after GotoMonth and the redraw have run, then closes with
                // Cancel.
                if (e.KeyCode != Keys.Escape)
                    return;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }

        /// <summary>
        /// Designer-held controls; each uc panel has a matching mnu item whose Checked state
        /// decides its visibility.
        /// </summary>
        private IContainer components;
        private UcDateNew ucDate;
        internal ContextMenuStrip ContextMenuStrip1;
        internal ToolStripSeparator ToolStripSeparator1;
        internal ToolStripMenuItem mnuSave;
        internal Panel Panel1;
        private UcButtons btnReport;
        private ToolStripMenuItem mnuSanadNo;
        private UcNumberNew ucNumber;
        private ToolStripMenuItem mnuCashier;
        private UcCashierNew ucCashier;
        private UcDescriptionNew ucDescription;
        private ToolStripMenuItem mnuDescription;
        private ToolStripMenuItem mnuDate;
        private UcNumberNew ucSanadNumber;
        private ToolStripMenuItem mnuNumber;

        /// <summary>
        /// Designer positions are only a starting point, because RedrawAsync reassigns the panel
        /// tops and the form height. Both number panels default to a Between search from -1 to
        /// int.MaxValue, and the description defaults to "%%" with a Contain search.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(frmEvaluationFilter));
            ContextMenuStrip1 = new ContextMenuStrip(components);
            mnuDate = new ToolStripMenuItem();
            mnuNumber = new ToolStripMenuItem();
            mnuSanadNo = new ToolStripMenuItem();
            mnuCashier = new ToolStripMenuItem();
            mnuDescription = new ToolStripMenuItem();
            ToolStripSeparator1 = new ToolStripSeparator();
            mnuSave = new ToolStripMenuItem();
            Panel1 = new Panel();
            btnReport = new UcButtons();
            ucDate = new UcDateNew();
            ucNumber = new UcNumberNew();
            ucCashier = new UcCashierNew();
            ucDescription = new UcDescriptionNew();
            ucSanadNumber = new UcNumberNew();
            ContextMenuStrip1.SuspendLayout();
            Panel1.SuspendLayout();
            SuspendLayout();
            // 
            // ContextMenuStrip1
            // 
            ContextMenuStrip1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ContextMenuStrip1.Items.AddRange(new ToolStripItem[] { mnuDate, mnuNumber, mnuSanadNo, mnuCashier, mnuDescription, ToolStripSeparator1, mnuSave });
            ContextMenuStrip1.Name = "ContextMenuStrip1";
            ContextMenuStrip1.RightToLeft = RightToLeft.Yes;
            ContextMenuStrip1.Size = new Size(191, 154);
            // 
            // mnuDate
            // 
            mnuDate.CheckOnClick = true;
            mnuDate.Name = "mnuDate";
            mnuDate.Size = new Size(190, 24);
            mnuDate.Text = "نمایش تاریخ";
            mnuDate.Click += mnuDate_Click;
            // 
            // mnuNumber
            // 
            mnuNumber.CheckOnClick = true;
            mnuNumber.Name = "mnuNumber";
            mnuNumber.Size = new Size(190, 24);
            mnuNumber.Text = "نمایش شماره برگه";
            mnuNumber.Click += mnuNumber_Click;
            // 
            // mnuSanadNo
            // 
            mnuSanadNo.CheckOnClick = true;
            mnuSanadNo.Name = "mnuSanadNo";
            mnuSanadNo.Size = new Size(190, 24);
            mnuSanadNo.Text = "نمایش شماره سند";
            mnuSanadNo.Click += mnuSanadNo_Click;
            // 
            // mnuCashier
            // 
            mnuCashier.CheckOnClick = true;
            mnuCashier.Name = "mnuCashier";
            mnuCashier.Size = new Size(190, 24);
            mnuCashier.Text = "نمایش کاربر صادرکننده";
            mnuCashier.Click += mnuCashier_Click;
            // 
            // mnuDescription
            // 
            mnuDescription.CheckOnClick = true;
            mnuDescription.Name = "mnuDescription";
            mnuDescription.Size = new Size(190, 24);
            mnuDescription.Text = "شرح سند";
            mnuDescription.Click += mnuDescription_Click;
            // 
            // ToolStripSeparator1
            // 
            ToolStripSeparator1.Name = "ToolStripSeparator1";
            ToolStripSeparator1.Size = new Size(187, 6);
            // 
            // mnuSave
            // 
            mnuSave.Name = "mnuSave";
            mnuSave.Size = new Size(190, 24);
            mnuSave.Text = "ذخیره تنظیمات فرم";
            mnuSave.Click += mnuSave_Click;
            // 
            // Panel1
            // 
            Panel1.Controls.Add(btnReport);
            Panel1.Location = new Point(8, 266);
            Panel1.Margin = new Padding(4, 3, 4, 3);
            Panel1.Name = "Panel1";
            Panel1.Size = new Size(527, 41);
            Panel1.TabIndex = 7;
            // 
            // btnReport
            // 
            btnReport.BackColor = Color.Transparent;
            btnReport.CornerType = EnButtonCornerType.None;
            btnReport.Cursor = Cursors.Hand;
            btnReport.DisplayText = "[تهیه گزارش]";
            btnReport.Dock = DockStyle.Fill;
            btnReport.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnReport.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnReport.IsShowMoreDetails = false;
            btnReport.Location = new Point(0, 0);
            btnReport.Margin = new Padding(4, 5, 4, 5);
            btnReport.Name = "btnReport";
            btnReport.RightToLeft = RightToLeft.Yes;
            btnReport.Size = new Size(527, 41);
            btnReport.TabIndex = 155;
            btnReport.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnReport.Type = EnButtonType.Default;
            btnReport.OnClick += new UcButtons.OnClickEventHandler(btnReport_OnClick);
            // 
            // ucDate
            // 
            ucDate.BackColor = Color.Transparent;
            ucDate.Enable = true;
            ucDate.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucDate.Location = new Point(2, 2);
            ucDate.Margin = new Padding(4, 5, 4, 5);
            ucDate.Name = "ucDate";
            ucDate.RightToLeft = RightToLeft.Yes;
            ucDate.SelectionType = GardeshHesab.Dates;
            ucDate.Size = new Size(538, 153);
            ucDate.TabIndex = 2;
            ucDate.OnExpandChanged += ucKolNew1_OnExpandChanged;
            ucDate.VisibleChanged += ucKolNew1_VisibleChanged;
            // 
            // ucNumber
            // 
            ucNumber.BackColor = Color.Transparent;
            ucNumber.ContextGuid = null;
            ucNumber.Enable = true;
            ucNumber.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucNumber.Location = new Point(1, 33);
            ucNumber.Margin = new Padding(4, 5, 4, 5);
            ucNumber.Name = "ucNumber";
            ucNumber.NumberFrom = -1;
            ucNumber.NumbersList = (List<int>)resources.GetObject("ucNumber.NumbersList");
            ucNumber.NumberTo = int.MaxValue;
            ucNumber.RightToLeft = RightToLeft.Yes;
            ucNumber.SearchType = ENNumberSelectionType.Between;
            ucNumber.Size = new Size(539, 72);
            ucNumber.TabIndex = 11;
            ucNumber.Title = "[شماره برگه]";
            ucNumber.OnExpandChanged += ucKolNew1_OnExpandChanged;
            ucNumber.VisibleChanged += ucKolNew1_VisibleChanged;
            // 
            // ucCashier
            // 
            ucCashier.BackColor = Color.Transparent;
            ucCashier.Enable = true;
            ucCashier.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucCashier.Location = new Point(2, 93);
            ucCashier.Margin = new Padding(4, 5, 4, 5);
            ucCashier.Name = "ucCashier";
            ucCashier.RightToLeft = RightToLeft.Yes;
            ucCashier.Size = new Size(538, 91);
            ucCashier.TabIndex = 13;
            ucCashier.OnExpandChanged += ucKolNew1_OnExpandChanged;
            ucCashier.VisibleChanged += ucKolNew1_VisibleChanged;
            // 
            // ucDescription
            // 
            ucDescription.BackColor = Color.Transparent;
            ucDescription.ContextGuid = null;
            ucDescription.Description = "%%";
            ucDescription.Enable = true;
            ucDescription.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucDescription.Location = new Point(2, 123);
            ucDescription.Margin = new Padding(4, 5, 4, 5);
            ucDescription.Name = "ucDescription";
            ucDescription.RightToLeft = RightToLeft.Yes;
            ucDescription.SearchType = ENStringSearchPosition.Contain;
            ucDescription.Size = new Size(538, 74);
            ucDescription.TabIndex = 15;
            ucDescription.Title = "[شرح]";
            ucDescription.OnExpandChanged += ucKolNew1_OnExpandChanged;
            ucDescription.VisibleChanged += ucKolNew1_VisibleChanged;
            // 
            // ucSanadNumber
            // 
            ucSanadNumber.BackColor = Color.Transparent;
            ucSanadNumber.ContextGuid = null;
            ucSanadNumber.Enable = true;
            ucSanadNumber.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucSanadNumber.Location = new Point(1, 63);
            ucSanadNumber.Margin = new Padding(4, 5, 4, 5);
            ucSanadNumber.Name = "ucSanadNumber";
            ucSanadNumber.NumberFrom = -1;
            ucSanadNumber.NumbersList = (List<int>)resources.GetObject("ucSanadNumber.NumbersList");
            ucSanadNumber.NumberTo = int.MaxValue;
            ucSanadNumber.RightToLeft = RightToLeft.Yes;
            ucSanadNumber.SearchType = ENNumberSelectionType.Between;
            ucSanadNumber.Size = new Size(539, 72);
            ucSanadNumber.TabIndex = 17;
            ucSanadNumber.Title = "[شماره سند]";
            ucSanadNumber.OnExpandChanged += ucKolNew1_OnExpandChanged;
            ucSanadNumber.VisibleChanged += ucKolNew1_VisibleChanged;
            // 
            // frmEvaluationFilter
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(542, 310);
            ContextMenuStrip = ContextMenuStrip1;
            Controls.Add(ucDescription);
            Controls.Add(ucCashier);
            Controls.Add(ucSanadNumber);
            Controls.Add(ucNumber);
            Controls.Add(Panel1);
            Controls.Add(ucDate);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmEvaluationFilter";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[گزارش تعدیل انبار]";
            FormClosed += frmAccountBallanceFilterNew_FormClosed;
            KeyDown += frmAccountBallanceFilterNew_KeyDown;
            ContextMenuStrip1.ResumeLayout(false);
            Panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
