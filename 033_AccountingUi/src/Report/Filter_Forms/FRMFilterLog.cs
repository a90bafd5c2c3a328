/*
 * Filter dialog for a user-activity log report. Four filter controls (date range, user,
 * description, log section) are shown or hidden through checked items on a shared context menu,
 * and the report button passes their values to a log form opened over this dialog. Control resize
 * and visibility events, key presses and form load each cancel the pending layout request and
 * start a new RedrawAsync, so a superseded request stops at its next token check. The only state
 * these handlers share is the token source in _redrawToken.
 */
using AccountingDal.Access.Interfaces;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Report.Filter_Forms
{
    public partial class FRMFilterLog
    {
        /// <summary>
        /// Starts as the construction time and is overwritten with the date control's start value
        /// just before the report opens.
        /// </summary>
        private DateTime _date1;
        private DateTime date1 => _date1;

        private DateTime _date2;
        private DateTime Date2 => _date2;

        private string Description => UcDescription1.Description;
        /// <summary>
        /// Parses the section control's text, falling back to 0 when it is not a number; the
        /// designer presets it to "3".
        /// </summary>
        private int LogSection => PacketParser.Utilities.ParseToInt(UcLogSection1.LSection, 0);
        private Guid CashierGuid => UcUser1.CashierGuid;

        public IMenuAccess Access { get; private set; }
        /// <summary>
        /// Runs off the UI thread through Task.Run. It waits 100 ms, then polls every 100 ms until
        /// the window handle exists, because BeginInvoke needs a handle. It gives up if it is
        /// cancelled, the form is disposed or the form is hidden. The layout work itself is
        /// marshalled back to the UI thread.
        /// </summary>
        private async Task RedrawAsync(System.Threading.CancellationToken token)
        {
            try
            {
                await Task.Delay(100);
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || this.IsDisposed || !Visible)
                        return;
                }
                if (token.IsCancellationRequested || this.IsDisposed || !Visible)
                    return;
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again because the queued delegate may run after a newer request
                        // has already cancelled this one.
                        if (token.IsCancellationRequested || this.IsDisposed || !Visible)
                        {
                            return;
                        }
                        // Visible is assigned only on a mismatch, because each assignment raises
                        // VisibleChanged, which would queue yet another redraw.
                        if (UcDate1.Visible != CMSDate.Checked)
                            UcDate1.Visible = CMSDate.Checked;
                        if (UcDescription1.Visible != CMSDescription.Checked)
                            UcDescription1.Visible = CMSDescription.Checked;
                        if (UcUser1.Visible != CMSUser.Checked)
                            UcUser1.Visible = CMSUser.Checked;
                        if (UcLogSection1.Visible != CMSSection.Checked)
                            UcLogSection1.Visible = CMSSection.Checked;
                        // Stacks the visible controls in the fixed order date, user, description,
                        // section, with 6 px gaps. For example, with only the 181 px date control
                        // visible: 6 + 181 + 6 = 193, plus the 41 px panel gives 234, plus 40
                        // gives a form height of 274.
                        var top = 6;
                        if (UcDate1.Visible)
                        {
                            UcDate1.Enable = UcDate1.Visible;
                            UcDate1.Top = top;
                            top += UcDate1.Height + 6;
                        }
                        if (UcUser1.Visible)
                        {
                            UcUser1.Enable = UcUser1.Visible;
                            UcUser1.Top = top;
                            top += UcUser1.Height + 6;
                        }
                        if (UcDescription1.Visible)
                        {
                            UcDescription1.Enable = UcDescription1.Visible;
                            UcDescription1.Top = top;
                            top += UcDescription1.Height + 6;
                        }
                        if (UcLogSection1.Visible)
                        {
                            UcLogSection1.Enable = UcLogSection1.Visible;
                            UcLogSection1.Top = top;
                            top += UcLogSection1.Height + 6;
                        }
                        top += Panel1.Height;
                        top += 40;
                        this.Height = top;
                        this.AutoScroll = true;
                        // Centres the form vertically on the primary screen. On a 1080 px screen
                        // with a height of 274 this gives 540 − 137 = 403. The top is clamped to 0
                        // when the form is taller than the screen.
                        this.Top = (int)(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2d - top / 2d);
                        if (this.Top < 0)
                            this.Top = 0;
                        this.Refresh();
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Each scheduling handler cancels this source and replaces it, so only the newest redraw
        /// stays live.
        /// </summary>
        private System.Threading.CancellationTokenSource _redrawToken = new System.Threading.CancellationTokenSource();

        /// <summary>
        /// The context guid can only be handed to the filter controls after InitializeComponent has
        /// created them.
        /// </summary>
        public FRMFilterLog(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                _date1 = DateTime.Now;
                _date2 = DateTime.Now;
                this.Access = menu;
                InitializeComponent();
                UcUser1.ContextGuid = contextGuid;
                UcLogSection1.ContextGuid = contextGuid;
                UcDescription1.ContextGuid = contextGuid;
                UcDate1.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        private void UcDate1_Resize(object sender, EventArgs e)
        {
            try
            {
                _redrawToken?.Cancel();
                // Each new source also cancels itself after one minute, so a redraw waiting for a
                // handle that never appears eventually stops.
                _redrawToken = new System.Threading.CancellationTokenSource(TimeSpan.FromMinutes(1));
                var token = _redrawToken.Token;
                Task.Run(() => RedrawAsync(token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void UcNumber1_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new System.Threading.CancellationTokenSource(TimeSpan.FromMinutes(1));
                var token = _redrawToken.Token;
                Task.Run(() => RedrawAsync(token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void FactorType_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F1–F12 are swallowed here. If the date filter is hidden, PerformClick toggles
                // its menu check and runs CMSDate_Click to show it, before the key is passed on to
                // the date control.
                if (e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    if (CMSDate.Checked == false)
                        CMSDate.PerformClick();
                }
                UcDate1.GotoMonth(e);
                _redrawToken?.Cancel();
                _redrawToken = new System.Threading.CancellationTokenSource(TimeSpan.FromMinutes(1));
                var token = _redrawToken.Token;
                Task.Run(() => RedrawAsync(token));
                // Escape closes the dialog with a Cancel result.
                if (e.KeyCode == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        private void FRMFilterRecep_Load(object sender, EventArgs e)
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new System.Threading.CancellationTokenSource(TimeSpan.FromMinutes(1));
                var token = _redrawToken.Token;
                Task.Run(() => RedrawAsync(token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// CheckOnClick has already flipped Checked before Click fires, so Visible follows the new
        /// state.
        /// </summary>
        private void CMSDate_Click(object sender, EventArgs e)
        {
            UcDate1.Visible = CMSDate.Checked;
        }

        private void CMSUser_Click(object sender, EventArgs e)
        {
            UcUser1.Visible = CMSUser.Checked;
        }

        private void CMSDescription_Click(object sender, EventArgs e)
        {
            UcDescription1.Visible = CMSDescription.Checked;
        }

        private void CMSSave_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies the chosen date range, builds the log form from the user, description, dates and
        /// section (cast to EnLog) plus the menu access, awaits ShowAsync, then disposes that form.
        /// </summary>
        private async void BTNGozaresh_Click(object sender, EventArgs e)
        {
            try
            {
                _date1 = UcDate1.Date1;
                _date2 = UcDate1.Date2;
                FormCustom.Cache.CacheBaseForm frm = new CashierLog.FRMLogMain(ContextGuid, CashierGuid, Description, date1, Date2, (PacketParser.Entities.EnLog)LogSection, this.Access);
                FormCustom.Utilities.CheckVisibility(this);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void CMSSection_Click(object sender, EventArgs e)
        {
            UcLogSection1.Visible = CMSSection.Checked;
        }
    }
}
