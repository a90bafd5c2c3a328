/*
 * A filter dialog for one TafsilGuid account: the user picks a date range and, when the account
 * has more than one related account, a Moein account, then opens an FRMRPTGardeshPerson turnover
 * report. The constructor starts SetDataAsync on a thread-pool task. SetDataAsync loads related
 * accounts, waits for the window handle, then on the UI thread fills the controls and queues
 * RedrawAsync. RedrawAsync stacks the visible controls, then resizes and recentres the form. Each
 * layout trigger cancels the previous redraw token before starting a new one, so only the newest
 * pending layout runs.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.UC.NewUserControls;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Report.TarazeHesab
{
    public class frmBankSandouqFilter : AccountingBaseForm
    {
        /// <summary>
        /// Set at the start of Dispose. IsDisposed combines it with the base flag, so queued async
        /// work stops as soon as disposal begins, not only after the base class finishes.
        /// </summary>
        private bool _isDisposed;

        // Cancellation Token ها
        private System.Threading.CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Replaced on every layout request. Cancelling the old source makes any pending
        /// RedrawAsync return at its next check, so the most recent request wins.
        /// </summary>
        private System.Threading.CancellationTokenSource _redrawToken;

        private System.ComponentModel.IContainer components;
        private UcDateNew ucDateNew1;
        internal Panel Panel1;
        private FormCustom.UC.UcButtons btnReport;
        private UcBankSandouqMoein ucBankSandouqMoein1;

        public Guid TafsilGuid { get; private set; }
        public Guid? MoeinGuid { get; private set; }

        public IMenuAccess Access { get; private set; }
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        private async System.Threading.Tasks.Task SetDataAsync(CancellationToken token)
        {
            try
            {
                // Runs off the UI thread before any control is touched. The token lets the
                // 60-second load timeout or disposal cut the query short.
                var relation = await AccountBusiness.GetAllAsync(ContextGuid, TafsilGuid, false, true, "", token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The constructor starts this task before the form is shown, and BeginInvoke needs
                // a window handle. The loop polls every 100 ms until one exists or the work is
                // cancelled.
                while (!IsHandleCreated)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(new Action(() =>
                {
                    // Checked again on the UI thread because the form may have closed between
                    // queueing and running this delegate.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        this.ucDateNew1.SetDate(DateManagment.DateM, DateManagment.DateM);
                        ucBankSandouqMoein1.Init(ContextGuid, TafsilGuid, MoeinGuid, true);

                        // The selector appears only with more than one relation. With a count of 1
                        // it is hidden, and the redraw that follows closes the gap it leaves.
                        if (relation != null && relation.Any() && relation.Count() > 1)
                            ucBankSandouqMoein1.Visible = true;
                        else
                            ucBankSandouqMoein1.Visible = false;

                        // لغو و ایجاد Token جدید برای Redraw
                        _redrawToken?.Cancel();
                        _redrawToken = new CancellationTokenSource(60000);
                        // Linking the tokens stops this redraw if a newer layout request
                        // supersedes it or the load token is cancelled or times out.
                        var reToken = CancellationTokenSource.CreateLinkedTokenSource(_redrawToken.Token, token).Token;

                        _ = Task.Run(() => RedrawAsync(reToken));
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

        private async System.Threading.Tasks.Task RedrawAsync(CancellationToken token)
        {
            try
            {
                // The short initial delay gives a quick burst of triggers, such as several key
                // presses, time to cancel this pass before it does any work.
                await System.Threading.Tasks.Task.Delay(100);
                if (token.IsCancellationRequested || IsDisposed) return;

                while (!IsHandleCreated)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed) return;
                }

                if (token.IsCancellationRequested || IsDisposed) return;

                BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed) return;

                    // Layout example with both controls visible at their designer heights of 153
                    // and 69: the date control sits at top 6 and cal becomes 165; the selector
                    // sits at 165 and cal becomes 240; Panel1 sits at 240 and cal becomes 281;
                    // adding 40 gives a form height of 321. With the selector hidden, Panel1 moves
                    // up to 165.
                    int cal = 6;
                    if (this.ucDateNew1.Visible)
                    {
                        this.ucDateNew1.Top = cal;
                        cal += this.ucDateNew1.Height + 6;
                    }

                    if (this.ucBankSandouqMoein1.Visible)
                    {
                        this.ucBankSandouqMoein1.Top = cal;
                        cal += this.ucBankSandouqMoein1.Height + 6;
                    }

                    Panel1.Top = cal;
                    cal += Panel1.Height;
                    cal += 40;

                    Height = cal;
                    // Centres the form vertically on the primary screen. For a 1080-pixel screen
                    // and cal of 321, Top is (int)(540 − 160.5) = 379.
                    Top = (int)(Screen.PrimaryScreen.Bounds.Height / 2.0 - cal / 2.0);
                    Refresh();
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void ucKolNew1_OnExpandChanged()
        {
            try
            {
                // Wired to OnExpandChanged of both the date control and the selector, because
                // expanding either one changes the heights that RedrawAsync stacks.
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;
                Task.Run(() => RedrawAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes repeat calls no-ops. FormClosed calls Dispose(true), and the form may be
                // disposed again afterwards.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Tokens are cancelled before the base disposal so running tasks see cancellation.
                // They are nulled so later ?. calls skip the disposed sources.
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

        public frmBankSandouqFilter(string contextGuid, Guid tafsilGuid, Guid? moeinGuid, IMenuAccess access) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                TafsilGuid = tafsilGuid;
                MoeinGuid = moeinGuid;
                Access = access;

                // The initial load gives up after 60 seconds. SetDataAsync passes this token on to
                // the linked redraw token it creates.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;

                // Started without being awaited. SetDataAsync logs its own exceptions, so failures
                // here surface only in the error log.
                Task.Run(() => SetDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmAccountBallanceFilterNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void ucKolNew1_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;
                Task.Run(() => RedrawAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void btnReport_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The turnover permission is checked before any filter is read. If it is denied,
                // an error message is shown and no report form is created.
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, "", CancellationToken.None);

                if (!await tafsil.CanShowTurnoverAsync(system, CancellationToken.None, ""))
                {
                    await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate("کاربر گرامی، شما مجوز مشاهده گردش این حساب را ندارید"), "خطا");
                    return;
                }

                // Dates are passed only when the date control is both visible and enabled;
                // otherwise the report receives null for both bounds.
                var dateStart = (ucDateNew1.Visible && ucDateNew1.Enable) ? ucDateNew1.Date1 : null;
                var dateEnd = (ucDateNew1.Visible && ucDateNew1.Enable) ? ucDateNew1.Date2 : null;

                CacheBaseForm forms;
                // The Moein filter applies only when the selector is visible, enabled and holds a
                // non-empty guid. Otherwise null is passed and the report is not limited to one
                // Moein account.
                if (ucBankSandouqMoein1.Visible && ucBankSandouqMoein1.Enable && ucBankSandouqMoein1.MoeinGuid != Guid.Empty)
                {
                    forms = new FRMRPTGardeshPerson(ContextGuid, Access, tafsil, dateStart, dateEnd, true, null, ucBankSandouqMoein1.MoeinGuid);
                }
                else
                {
                    forms = new FRMRPTGardeshPerson(ContextGuid, Access, tafsil, dateStart, dateEnd, true, null, null);
                }

                FormCustom.Utilities.CheckVisibility(this);
                // Awaits the report form before returning focus to this dialog.
                await forms.ShowAsync(this);
                Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmAccountBallanceFilterNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter runs the report and returns at once, skipping the month navigation and
                // relayout below.
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    btnReport.PerformClick();
                    return;
                }
                else if (e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12)
                {
                    // F1 to F12 are swallowed so they do nothing else. Unlike Enter, they still
                    // reach GotoMonth and trigger a relayout.
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }

                // Every key except Enter is forwarded to the date control, which may change its
                // size, so a relayout is requested right after.
                ucDateNew1.GotoMonth(e);

                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;
                Task.Run(() => RedrawAsync(token));

                // Escape closes the dialog after the relayout is queued. Dispose then cancels that
                // redraw token, so the queued pass ends without touching the form.
                if (e.KeyCode == Keys.Escape)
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
        /// These designer positions and the client size are only starting values; RedrawAsync
        /// recomputes the tops and the form height once data loads.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBankSandouqFilter));
            Panel1 = new Panel();
            btnReport = new FormCustom.UC.UcButtons();
            ucDateNew1 = new UcDateNew();
            ucBankSandouqMoein1 = new UcBankSandouqMoein();
            Panel1.SuspendLayout();
            SuspendLayout();

            Panel1.Controls.Add(btnReport);
            Panel1.Location = new Point(8, 226);
            Panel1.Margin = new Padding(4, 3, 4, 3);
            Panel1.Name = "Panel1";
            Panel1.Size = new Size(527, 41);
            Panel1.TabIndex = 7;

            btnReport.BackColor = Color.Transparent;
            btnReport.CornerType = default(FormCustom.UC.EnButtonCornerType);
            btnReport.Cursor = Cursors.Hand;
            btnReport.DisplayText = "[تهیه گزارش]";
            btnReport.Dock = DockStyle.Fill;
            btnReport.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnReport.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnReport.IsShowMoreDetails = false;
            btnReport.Location = new Point(0, 0);
            btnReport.Margin = new Padding(4, 5, 4, 5);
            btnReport.Name = "btnReport";
            btnReport.RightToLeft = RightToLeft.Yes;
            btnReport.Size = new Size(527, 41);
            btnReport.TabIndex = 155;
            btnReport.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            btnReport.Type = default(FormCustom.UC.EnButtonType);
            btnReport.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(btnReport_OnClick);

            ucDateNew1.BackColor = Color.Transparent;
            ucDateNew1.Enable = true;
            ucDateNew1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucDateNew1.Location = new Point(2, 2);
            ucDateNew1.Margin = new Padding(4, 5, 4, 5);
            ucDateNew1.Name = "ucDateNew1";
            ucDateNew1.RightToLeft = RightToLeft.Yes;
            ucDateNew1.SelectionType = GardeshHesab.BankSandouq;
            ucDateNew1.Size = new Size(538, 153);
            ucDateNew1.TabIndex = 2;
            ucDateNew1.OnExpandChanged += new Action(ucKolNew1_OnExpandChanged);
            ucDateNew1.VisibleChanged += new EventHandler(ucKolNew1_VisibleChanged);

            ucBankSandouqMoein1.BackColor = Color.Transparent;
            ucBankSandouqMoein1.Enable = true;
            ucBankSandouqMoein1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucBankSandouqMoein1.Location = new Point(2, 155);
            ucBankSandouqMoein1.Margin = new Padding(4, 5, 4, 5);
            ucBankSandouqMoein1.Name = "ucBankSandouqMoein1";
            ucBankSandouqMoein1.RightToLeft = RightToLeft.Yes;
            ucBankSandouqMoein1.SelectedCode = 0L;
            ucBankSandouqMoein1.Size = new Size(538, 69);
            ucBankSandouqMoein1.TabIndex = 8;
            ucBankSandouqMoein1.TextForeColor = Color.FromArgb(64, 64, 64);
            ucBankSandouqMoein1.OnExpandChanged += new Action(ucKolNew1_OnExpandChanged);
            ucBankSandouqMoein1.VisibleChanged += new EventHandler(ucKolNew1_VisibleChanged);

            AutoScaleDimensions = new SizeF(8f, 20f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(542, 269);
            Controls.Add(ucBankSandouqMoein1);
            Controls.Add(Panel1);
            Controls.Add(ucDateNew1);
            Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmBankSandouqFilter";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[گزارش اسناد]";
            FormClosed += new FormClosedEventHandler(frmAccountBallanceFilterNew_FormClosed);
            KeyDown += new KeyEventHandler(frmAccountBallanceFilterNew_KeyDown);
            Panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
