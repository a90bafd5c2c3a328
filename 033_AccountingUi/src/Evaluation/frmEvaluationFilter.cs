/*
 * Collects report criteria (date range, two number ranges or lists, issuing cashier and
 * description text) into an EvaluationFilter. It then either hands the filter back to the caller
 * with DialogResult.OK or opens frmEvaluationList with it. Checkable context-menu items decide
 * which criteria panels are shown. Their initial state comes from the current cashier's saved
 * settings or from a filter passed in, and mnuSave writes the checks back to those settings.
 * Layout is recomputed off the UI thread by RedrawAsync, which stacks the visible panels and
 * resizes the form. Each redraw request cancels the previous one's token, so a waiting redraw is
 * dropped when a newer one arrives.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using Serilog;
using AccountingUi.Report.UC.NewUserControls;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using UcButtons = FormCustom.UC.UcButtons;

namespace AccountingUi.Evaluation
{
    public partial class frmEvaluationFilter : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// Set by Dispose, so that repeat Dispose calls return at once and background tasks
        /// checking IsDisposed stop early.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Bounds the initial SetDataAsync run: created in the constructor with a 60-second timeout
        /// and cancelled in Dispose.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Replaced on every redraw request; cancelling the old source makes a redraw still in its
        /// delay or handle wait return without touching the layout.
        /// </summary>
        private CancellationTokenSource _redrawToken;

        /// <summary>
        /// Null when the form opens without a prior filter; btnReport_OnClick replaces it with the
        /// criteria read from the controls.
        /// </summary>
        public EvaluationFilter Filter { get; private set; }

        /// <summary>
        /// When true, the report button returns the filter to the caller instead of opening the
        /// list form.
        /// </summary>
        public bool IsInherited { get; private set; }

        public bool IsDisposed => _isDisposed || base.IsDisposed;
        /// <summary>
        /// Loads the current cashier off the UI thread, then waits for a window handle because
        /// BeginInvoke needs one, then applies everything on the UI thread.
        /// </summary>
        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                var cash = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                if (IsDisposed || token.IsCancellationRequested) return;
                // Polls every 100 ms until the handle exists, giving up as soon as the form is
                // disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;
                // Controls are touched only inside this UI-thread callback; the guard is repeated
                // because the form may be disposed between queueing and running.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Both ends of the date range default to DateManagment.DateM; a passed-in
                        // filter overrides them further down.
                        ucDate.SetDate(DateManagment.DateM, DateManagment.DateM);
                        ucNumber.ContextGuid = ContextGuid;
                        ucDescription.ContextGuid = ContextGuid;
                        // The cashier list loads in the background, preselecting the filter's
                        // cashier when one was given.
                        _ = Task.Run(() => ucCashier.InitAsync(ContextGuid, Filter?.CashierGuid, token));
                        // With no filter, the checks mirror the saved per-cashier display
                        // settings, and each Checked is written only when it differs.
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

                            if (mnuDescription.Checked != cash.Settings.OtherSettings.Evaluation
                                .DisplayFilterDescription)
                                mnuDescription.Checked = cash.Settings.OtherSettings.Evaluation
                                    .DisplayFilterDescription;
                        }
                        else
                        {
                            // With a filter, the date panel is always shown and the others only
                            // when the filter carries a value for them, e.g. SanadNoFrom = 5 with
                            // SanadNoTo = 0 and an empty list still checks mnuSanadNo.
                            mnuDate.Checked = true;
                            mnuDescription.Checked = !string.IsNullOrEmpty(Filter.Description);
                            mnuSanadNo.Checked = (Filter.SanadNoList?.Any() == true ||
                                                  Filter.SanadNoFrom > 0 || Filter.SanadNoTo > 0);
                            mnuNumber.Checked = (Filter.NumberList?.Any() == true ||
                                                 Filter.Id2From > 0 || Filter.Id2To > 0);
                            // A null or empty cashier guid counts as no cashier criterion.
                            mnuCashier.Checked = (Filter.CashierGuid ?? Guid.Empty) != Guid.Empty;
                            if (mnuDate.Checked) ucDate.SetDate(Filter.StartDate, Filter.EndDate);
                            if (mnuSanadNo.Checked)
                                ucSanadNumber.SetNumbers(Filter.SanadNoFrom.Value, Filter.SanadNoTo.Value,
                                    Filter.SanadNoList);
                            if (mnuNumber.Checked)
                                ucNumber.SetNumbers(Filter.Id2From.Value, Filter.Id2To.Value, Filter.NumberList);
                            if (mnuDescription.Checked) ucDescription.Description = Filter.Description;
                        }

                        // Setting Checked in code does not raise the menu Click handlers, so this
                        // redraw is what makes the panels' visibility follow the checks just set.
                        _redrawToken?.Cancel();
                        _redrawToken = new CancellationTokenSource(60000);
                        // Linked so the redraw stops if either the load token or a newer redraw
                        // request cancels it.
                        var reToken = CancellationTokenSource.CreateLinkedTokenSource(_redrawToken.Token, token).Token;
                        _ = Task.Run(() => RedrawAsync(reToken));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task RedrawAsync(CancellationToken token)
        {
            try
            {
                // The short delay lets a burst of triggers collapse into the last one, since each
                // trigger cancels the one before.
                await Task.Delay(100);
                if (token.IsCancellationRequested || IsDisposed) return;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed) return;
                }

                if (token.IsCancellationRequested || IsDisposed) return;
                BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed) return;
                    // Changing Visible here raises VisibleChanged and schedules one more redraw;
                    // that one finds visibility already matching and only repeats the layout.
                    if (ucDate.Visible != mnuDate.Checked)
                        ucDate.Visible = mnuDate.Checked;

                    if (ucNumber.Visible != mnuNumber.Checked) ucNumber.Visible = mnuNumber.Checked;

                    if (ucSanadNumber.Visible != mnuSanadNo.Checked) ucSanadNumber.Visible = mnuSanadNo.Checked;

                    if (ucCashier.Visible != mnuCashier.Checked) ucCashier.Visible = mnuCashier.Checked;

                    if (ucDescription.Visible != mnuDescription.Checked) ucDescription.Visible = mnuDescription.Checked;
                    // Visible panels are stacked in a fixed order with a 6-pixel gap. With only
                    // the date panel at its designer height of 153: date at 6, top = 165, Panel1
                    // at 165.
                    var top = 6;
                    if (ucDate.Visible)
                    {
                        ucDate.Top = top;
                        top += ucDate.Height + 6;
                    }

                    if (ucNumber.Visible)
                    {
                        ucNumber.Top = top;
                        top += ucNumber.Height + 6;
                    }

                    if (ucSanadNumber.Visible)
                    {
                        ucSanadNumber.Top = top;
                        top += ucSanadNumber.Height + 6;
                    }

                    if (ucCashier.Visible)
                    {
                        ucCashier.Top = top;
                        top += ucCashier.Height + 6;
                    }

                    if (ucDescription.Visible)
                    {
                        ucDescription.Top = top;
                        top += ucDescription.Height + 6;
                    }

                    Panel1.Top = top;
                    top += Panel1.Height;
                    top += 40;
                    // The form height is the button panel's bottom plus 40; continuing the
                    // example, 165 + 41 + 40 = 246.
                    Height = top;
                    // Centres the form vertically on the primary screen, e.g. height 246 on a
                    // 1080-pixel screen gives Top = 540 - 123 = 417.
                    Top = (int)(Screen.PrimaryScreen.Bounds.Height / 2d - top / 2d);
                    Refresh();
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Expanding or collapsing a criteria panel changes its height, so the stack is recomputed.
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
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Cancels and disposes both token sources before the base dispose, so pending load and
        /// redraw tasks see cancellation and stop.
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
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Filter and IsInherited are stored before the load task starts because SetDataAsync reads
        /// both.
        /// </summary>
        public frmEvaluationFilter(string contextGuid, EvaluationFilter filter = null, bool isInherited = false) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Filter = filter;
                IsInherited = isInherited;
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                _ = Task.Run(() => SetDataAsync(token));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Disposes as soon as the form closes, which cancels any load or redraw still pending.
        /// </summary>
        private void frmAccountBallanceFilterNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// CheckOnClick has already toggled Checked when Click fires, so the panel follows the new
        /// state; the visibility change then triggers a redraw through VisibleChanged.
        /// </summary>
        private void mnuSanadNo_Click(object sender, EventArgs e)
        {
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
        /// Shared VisibleChanged handler for every criteria panel; any show or hide reflows the
        /// stack.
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
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Hidden or disabled criteria become null dates or cashier and 0 number bounds. The
        /// description and both number lists are copied whatever the panels' visibility.
        /// </summary>
        private async void btnReport_OnClick(object sender, EventArgs e)
        {
            try
            {
                Filter = new EvaluationFilter()
                {
                    Description = ucDescription.Description,
                    CashierGuid = ucCashier.Visible && ucCashier.Enable ? ucCashier.CashierGuid : null,
                    StartDate = ucDate.Visible && ucDate.Enable ? ucDate.Date1 : null,
                    EndDate = ucDate.Visible && ucDate.Enable ? ucDate.Date2 : null,
                    SanadNoFrom = ucSanadNumber.Visible && ucSanadNumber.Enable ? ucSanadNumber.NumberFrom : 0,
                    SanadNoTo = ucSanadNumber.Visible && ucSanadNumber.Enable ? ucSanadNumber.NumberTo : 0,
                    SanadNoList = ucSanadNumber.NumbersList,
                    Id2From = ucNumber.Visible && ucNumber.Enable ? ucNumber.NumberFrom : 0,
                    Id2To = ucNumber.Visible && ucNumber.Enable ? ucNumber.NumberTo : 0,
                    NumberList = ucNumber.NumbersList
                };
                // In inherited mode the caller reads Filter after the dialog closes with OK.
                if (IsInherited)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // Otherwise the list form is shown with the new filter and awaited, and focus
                    // returns to this form afterwards.
                    var totalDialog = new frmEvaluationList(ContextGuid, Filter);
                    FormCustom.Utilities.CheckVisibility(this);
                    await totalDialog.ShowAsync(this);
                    Focus();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Copies the five menu checks into the current cashier's evaluation settings and saves
        /// them. Any exception is added to the result, so the finally block shows either the errors
        /// or a success message.
        /// </summary>
        private async void mnuSave_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var cash = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                cash.Settings.OtherSettings.Evaluation.DisplayFilterDate = mnuDate.Checked;
                cash.Settings.OtherSettings.Evaluation.DisplayFilterSanadNo = mnuSanadNo.Checked;
                cash.Settings.OtherSettings.Evaluation.DisplayFilterNumber = mnuNumber.Checked;
                cash.Settings.OtherSettings.Evaluation.DisplayFilterCashier = mnuCashier.Checked;
                cash.Settings.OtherSettings.Evaluation.DisplayFilterDescription =mnuDescription.Checked;
                res.AddReturnedValue(await cash.SaveAsync(true, cash.Settings, system:system));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
                else
                {
                    this.ShowMessage(Utilities.GetTranslate("تنظیمات با موفقیت ثبت شد"), "پیغام سیستم");
                }
            }
        }

        private void mnuNumber_Click(object sender, EventArgs e)
        {
            ucNumber.Visible = mnuNumber.Checked;
        }

        /// <summary>
        /// Enter runs the report and F1–F12 are swallowed. Other keys, Escape included, go to
        /// ucDate.GotoMonth and schedule a redraw, and Escape then closes the form with Cancel.
        /// </summary>
        private void frmAccountBallanceFilterNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    // Returns straight after so Enter neither reaches GotoMonth nor schedules a
                    // redraw.
                    btnReport.PerformClick();
                    return;
                }

                if (e.KeyCode >= Keys.F1 & e.KeyCode <= Keys.F12)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }

                ucDate.GotoMonth(e);
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;
                _ = Task.Run(() => RedrawAsync(token));

                if (e.KeyCode != Keys.Escape) return;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
