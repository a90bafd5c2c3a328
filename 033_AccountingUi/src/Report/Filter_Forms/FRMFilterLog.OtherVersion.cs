/*
 * Gathers filter values for a user-activity log report and opens the log viewer with them. A
 * context menu chooses which filter controls (date, user, description, log section) are shown.
 * Each load, key press, resize or visibility change restarts a delayed redraw through the shared
 * _redrawToken; the redraw syncs visibility with the menu checks, stacks the visible controls,
 * resizes the form and centers it vertically. The report button copies the chosen dates and hands
 * every filter value to FRMLogMain.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.Report.Filter_Forms
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public partial class FRMFilterLog : CacheBaseForm
    {
        #region Properites

        /// <summary>
        /// Both start as DateTime.Now and take UcDate1's range only when the report button is
        /// clicked.
        /// </summary>
        private DateTime _date1;
        private DateTime _date2;

        private DateTime date1 => _date1;
        private DateTime Date2 => _date2;

        private string Description => UcDescription1.Description;

        /// <summary>
        /// Falls back to 0 when LSection is not a number; the designer sets it to "3", giving 3.
        /// </summary>
        private int LogSection => PacketParser.Utilities.ParseToInt(UcLogSection1.LSection, 0);

        private Guid CashierGuid => UcUser1.CashierGuid;
        public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }
        #endregion

        public FRMFilterLog(string contextGuid, AccountingDal.Access.Interfaces.IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                _date1 = DateTime.Now;
                _date2 = DateTime.Now;
                Access = menu;
                // Must run before the ContextGuid assignments, since it creates the controls; an
                // exception here is logged and the remaining assignments are skipped.
                InitializeComponent();
                UcUser1.ContextGuid = contextGuid;
                UcLogSection1.ContextGuid = contextGuid;
                UcDescription1.ContextGuid = contextGuid;
                UcDate1.ContextGuid = contextGuid;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        #region Redraw

        /// <summary>
        /// Each trigger cancels this source and installs a new one with a 60-second timeout, so a
        /// superseded redraw returns at its next token check.
        /// </summary>
        private CancellationTokenSource _redrawToken = new();

        private async Task RedrawAsync(CancellationToken token)
        {
            try
            {
                // This delay lets a burst of events collapse into one layout pass, since every
                // newer event cancels the older token.
                await Task.Delay(100);

                // BeginInvoke needs a window handle, so this polls every 100 ms; the 60-second
                // token timeout ends the wait if no handle appears.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed || !Visible)
                        return;
                }

                if (token.IsCancellationRequested || IsDisposed || !Visible)
                    return;

                // RedrawAsync runs on a thread-pool thread via Task.Run, so all control access is
                // marshalled to the UI thread.
                BeginInvoke(new Action(() =>
               {
                   try
                   {

                       if (token.IsCancellationRequested || IsDisposed || !Visible)
                           return;

                       // Changing Visible on the date, user or description control fires
                       // UcNumber1_VisibleChanged, which schedules one more redraw.
                       if (UcDate1.Visible != CMSDate.Checked)
                           UcDate1.Visible = CMSDate.Checked;
                       if (UcDescription1.Visible != CMSDescription.Checked)
                           UcDescription1.Visible = CMSDescription.Checked;
                       if (UcUser1.Visible != CMSUser.Checked)
                           UcUser1.Visible = CMSUser.Checked;
                       if (UcLogSection1.Visible != CMSSection.Checked)
                           UcLogSection1.Visible = CMSSection.Checked;

                       // Stacks the visible controls with 6-pixel gaps in this order. With only
                       // date (181 high) and user (62 high) visible: date at 6, user at 193, top =
                       // 261, then plus Panel1's 41 and 40 gives a form height of 342.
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
                       Height = top;

                       AutoScroll = true;
                       // Centers the form on the primary screen: a 1080-high screen and height 342
                       // give Top = 540 - 171 = 369. A form taller than the screen is clamped to
                       // 0.
                       Top = (int)((Screen.PrimaryScreen.Bounds.Height / 2d) - (top / 2d));
                       if (Top < 0)
                           Top = 0;
                       Refresh();
                   }

                   catch (Exception exception)
                   {
                       Log.Error(exception, "");
                   }
               }));
            }

            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion


        #region Events

        /// <summary>
        /// KeyPreview is on, so this sees keys first. F1 to F12 are swallowed and only reveal the
        /// date filter; PerformClick is used because CheckOnClick flips the check. Every key goes
        /// to UcDate1.GotoMonth and schedules a redraw, and Escape also closes the form with
        /// Cancel.
        /// </summary>
        private void FactorType_KeyDown(object sender , KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode is >= Keys.F1 and <= Keys.F12)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;

                    if (!CMSDate.Checked)
                        CMSDate.PerformClick();
                }

                UcDate1.GotoMonth(e);

                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _redrawToken.Token;
                _ = Task.Run(() => RedrawAsync(token));

                if (e.KeyCode != Keys.Escape)
                    return;
                DialogResult = DialogResult.Cancel;
                Close();

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Load, the shared Resize handler and VisibleChanged all restart the redraw in this same
        /// way.
        /// </summary>
        private void FRMFilterRecep_Load(object sender , EventArgs e)
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _redrawToken.Token;
                _ = Task.Run(() => RedrawAsync(token));

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void UcDate1_Resize(object sender , EventArgs e)
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _redrawToken.Token;
                _ = Task.Run(() => RedrawAsync(token));

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void UcNumber1_VisibleChanged(object sender , EventArgs e)
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _redrawToken.Token;
                _ = Task.Run(() => RedrawAsync(token));

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// With CheckOnClick, Checked has already flipped when Click fires, so the control follows
        /// the new state.
        /// </summary>
        private void CMSDate_Click(object sender , EventArgs e)
        {
            UcDate1.Visible = CMSDate.Checked;
        }
        private void CMSUser_Click(object sender , EventArgs e)
        {
            UcUser1.Visible = CMSUser.Checked;
        }

        private void CMSDescription_Click(object sender , EventArgs e)
        {
            UcDescription1.Visible = CMSDescription.Checked;
        }


        private void CMSSave_Click(object sender , EventArgs e)
        {

        }

        private void BTNGozaresh_Click(object sender , EventArgs e)
        {
            try
            {
                // The range is read at click time, so later changes in UcDate1 affect only the
                // next report.
                _date1 = UcDate1.Date1;
                _date2 = UcDate1.Date2;

                // LogSection goes through short before the cast to Document. The dialog is modal
                // and owned by this form, and it is disposed once it closes.
                var frm = new CashierLog.FRMLogMain(ContextGuid, CashierGuid, Description, date1, Date2, (PacketParser.Entities.Document)(short)LogSection, Access);
                FormCustom.Utilities.CheckVisibility(this);
                frm.ShowDialog(this);
                frm.Dispose();

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private void CMSSection_Click(object sender , EventArgs e)
        {
            UcLogSection1.Visible = CMSSection.Checked;
        }
        #endregion

    }

}
