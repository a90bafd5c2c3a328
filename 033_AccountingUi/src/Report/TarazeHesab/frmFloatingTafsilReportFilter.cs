/*
 * A filter window for a report: the user picks a date period, one Moein account and up to four
 * Tafsil accounts, and the window opens FRMRPTGardeshPerson with a GardeshTafsiliFilter built from
 * those choices. The constructor builds the controls and starts SetDataAsync on a thread-pool
 * task. That task waits for the window handle, then hands the control setup to the UI thread. A
 * 60-second CancellationTokenSource, cancelled in Dispose, stops this work if the form goes away
 * first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.TarazeHesab;
using AccountingUi.Report.UC.NewUserControls;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Filters;

namespace AccountingUi.Report.TarazeHesab
{
    public class frmFloatingTafsilReportFilter : AccountingBaseForm
    {
        /// <summary>
        /// Set at the start of Dispose. It turns a second Dispose call into a no-op and is read by
        /// IsDisposed.
        /// </summary>
        private bool _isDisposed;

        private CancellationTokenSource _loadDataToken;
        public IMenuAccess Access { get; private set; }

        private System.ComponentModel.IContainer components;
        private UcDateNew ucDateNew1;
        internal Panel Panel1;
        private UcButtons btnReport;
        private UcGroupBox grpTafsil;
        internal Label Label3;
        private UcSelectHesab UcTafsil1;
        internal Label label1;
        private UcSelectHesab UcTafsil2;
        internal Label label2;
        private UcSelectHesab UcTafsil3;
        internal Label label4;
        private UcSelectHesab UcTafsil4;
        private UcGroupBox ucGroupBox1;
        private UcSelectHesab UcMoein;


        /// <summary>
        /// Combines the form's own flag with the base flag, so background work sees disposal as
        /// soon as Dispose starts.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;


        #region SetData
        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a window handle, so the loop polls every 100 ms. It gives up
                // if the form is disposed or the token is cancelled, including by the 60-second
                // timeout.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;
                // SetDataAsync runs on the thread pool, so control updates are queued to the UI
                // thread.
                BeginInvoke(new Action(() =>
                {
                    // Checked again because the form may be disposed between queuing this callback
                    // and running it.
                    if (IsDisposed || token.IsCancellationRequested) return;

                    try
                    {
                        ucDateNew1.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
                        // Both ends of the period start at DateManagment.DateM.
                        ucDateNew1.SetDate(DateManagment.DateM, DateManagment.DateM);

                        UcMoein.Init(ContextGuid, ENHesabLevel.Moein);
                        UcTafsil1.Init(ContextGuid, ENHesabLevel.Tafsil);
                        UcTafsil2.Init(ContextGuid, ENHesabLevel.Tafsil);
                        UcTafsil3.Init(ContextGuid, ENHesabLevel.Tafsil);
                        UcTafsil4.Init(ContextGuid, ENHesabLevel.Tafsil);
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
        #endregion

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose can run twice: once from the FormClosed handler and again during normal
                // form teardown.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Cancelling before disposing lets the polling loop and any queued callback, which
                // hold the token, see the request and stop.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #region Constructor
        public frmFloatingTafsilReportFilter(string contextGuid, IMenuAccess access)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = access;

                // 60000 ms: if the handle is not created within a minute, the token cancels and
                // the setup is abandoned.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;

                // The task is not awaited; SetDataAsync logs its own exceptions.
                Task.Run(() => SetDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion



        #region frmAccountBallanceFilterNew_FormClosed
        private void frmAccountBallanceFilterNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
        #endregion


        #region btnReport_OnClick
        private async void btnReport_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Dates are sent only when the date control is visible and enabled; otherwise they
                // are null. MoeinGuids is null when no Moein is chosen or its Guid is Guid.Empty.
                // A chosen Moein X gives a one-item list containing X.
                var filter = new GardeshTafsiliFilter
                {
                    Date1 = ucDateNew1.Visible && ucDateNew1.Enable ? ucDateNew1.Date1 : (DateTime?)null,
                    Date2 = ucDateNew1.Visible && ucDateNew1.Enable ? ucDateNew1.Date2 : (DateTime?)null,
                    TafsilGuid = UcTafsil1.Guid,
                    TafsilGuid2 = UcTafsil2.Guid,
                    TafsilGuid3 = UcTafsil3.Guid,
                    TafsilGuid4 = UcTafsil4.Guid,
                    MoeinGuids = (UcMoein.Guid ?? Guid.Empty) == Guid.Empty ? null : new List<Guid> { UcMoein.Guid.Value },
                };

                var report = new FRMRPTGardeshPerson(ContextGuid, Access, filter, true);
                this.CheckVisibility();
                // Awaits the report window, then gives focus back to this filter.
                await report.ShowAsync(this);
                Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        #region frmAccountBallanceFilterNew_KeyDown
        private void frmAccountBallanceFilterNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter takes the same path as clicking the report button.
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    btnReport.PerformClick();
                    return;
                }
                // F1 to F12 are marked handled so no other handler acts on them, but they still
                // reach GotoMonth below.
                if (e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }

                // Every key that is not Enter is passed to the date control.
                ucDateNew1.GotoMonth(e);

                // Closing raises FormClosed, which disposes the form.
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
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Lays out the date control at the top, the Moein group under it, and then four Tafsil
        /// rows. The report button sits in the bottom panel. The click, FormClosed and KeyDown
        /// handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFloatingTafsilReportFilter));
            Panel1 = new Panel();
            btnReport = new UcButtons();
            ucDateNew1 = new UcDateNew();
            grpTafsil = new UcGroupBox();
            Label3 = new Label();
            UcTafsil1 = new UcSelectHesab();
            label1 = new Label();
            UcTafsil2 = new UcSelectHesab();
            label2 = new Label();
            UcTafsil3 = new UcSelectHesab();
            label4 = new Label();
            UcTafsil4 = new UcSelectHesab();
            ucGroupBox1 = new UcGroupBox();
            UcMoein = new UcSelectHesab();
            Panel1.SuspendLayout();
            SuspendLayout();
            // 
            // Panel1
            // 
            Panel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Panel1.Controls.Add(btnReport);
            Panel1.Location = new System.Drawing.Point(8, 419);
            Panel1.Margin = new Padding(4, 3, 4, 3);
            Panel1.Name = "Panel1";
            Panel1.Size = new System.Drawing.Size(527, 41);
            Panel1.TabIndex = 7;
            // 
            // btnReport
            // 
            btnReport.BackColor = System.Drawing.Color.Transparent;
            btnReport.CornerType = default(EnButtonCornerType);
            btnReport.Cursor = Cursors.Hand;
            btnReport.DisplayText = "[تهیه گزارش]";
            btnReport.Dock = DockStyle.Fill;
            btnReport.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnReport.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnReport.IsShowMoreDetails = false;
            btnReport.Location = new System.Drawing.Point(0, 0);
            btnReport.Margin = new Padding(4, 5, 4, 5);
            btnReport.Name = "btnReport";
            btnReport.RightToLeft = RightToLeft.Yes;
            btnReport.Size = new System.Drawing.Size(527, 41);
            btnReport.TabIndex = 155;
            btnReport.TitleFont = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnReport.Type = default(EnButtonType);
            btnReport.OnClick += new UcButtons.OnClickEventHandler(btnReport_OnClick);
            // 
            // ucDateNew1
            // 
            ucDateNew1.BackColor = System.Drawing.Color.Transparent;
            ucDateNew1.Enable = true;
            ucDateNew1.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            ucDateNew1.Location = new System.Drawing.Point(2, 2);
            ucDateNew1.Margin = new Padding(4, 5, 4, 5);
            ucDateNew1.Name = "ucDateNew1";
            ucDateNew1.RightToLeft = RightToLeft.Yes;
            ucDateNew1.SelectionType = GardeshHesab.Period;
            ucDateNew1.ShowExpandIcon = false;
            ucDateNew1.Size = new System.Drawing.Size(538, 153);
            ucDateNew1.TabIndex = 2;
            // 
            // grpTafsil
            // 
            grpTafsil.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grpTafsil.BackColor = System.Drawing.Color.Transparent;
            grpTafsil.DisplayFont = new System.Drawing.Font("B Yekan", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            grpTafsil.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            grpTafsil.HeadHeight = 30;
            grpTafsil.IsShowHeader = true;
            grpTafsil.Location = new System.Drawing.Point(2, 235);
            grpTafsil.Margin = new Padding(4, 5, 4, 5);
            grpTafsil.Name = "grpTafsil";
            grpTafsil.RightToLeft = RightToLeft.Yes;
            grpTafsil.Size = new System.Drawing.Size(538, 178);
            grpTafsil.TabIndex = 9;
            grpTafsil.Title = "[حساب تفصیلی]";
            // 
            // Label3
            // 
            Label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label3.AutoSize = true;
            Label3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            Label3.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            Label3.Location = new System.Drawing.Point(460, 276);
            Label3.Name = "Label3";
            Label3.Size = new System.Drawing.Size(70, 20);
            Label3.TabIndex = 14;
            Label3.Text = "[تفصیلی 1]:";
            Label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UcTafsil1
            // 
            UcTafsil1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            UcTafsil1.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            UcTafsil1.Location = new System.Drawing.Point(13, 269);
            UcTafsil1.Margin = new Padding(4, 5, 4, 5);
            UcTafsil1.Name = "UcTafsil1";
            UcTafsil1.RightToLeft = RightToLeft.Yes;
            UcTafsil1.SelectedCode = 0L;
            UcTafsil1.Size = new System.Drawing.Size(440, 34);
            UcTafsil1.TabIndex = 15;
            UcTafsil1.TextForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label1.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            label1.Location = new System.Drawing.Point(460, 310);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(70, 20);
            label1.TabIndex = 14;
            label1.Text = "[تفصیلی 2]:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UcTafsil2
            // 
            UcTafsil2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            UcTafsil2.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            UcTafsil2.Location = new System.Drawing.Point(13, 303);
            UcTafsil2.Margin = new Padding(4, 5, 4, 5);
            UcTafsil2.Name = "UcTafsil2";
            UcTafsil2.RightToLeft = RightToLeft.Yes;
            UcTafsil2.SelectedCode = 0L;
            UcTafsil2.Size = new System.Drawing.Size(440, 34);
            UcTafsil2.TabIndex = 15;
            UcTafsil2.TextForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label2.AutoSize = true;
            label2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label2.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            label2.Location = new System.Drawing.Point(460, 344);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(70, 20);
            label2.TabIndex = 14;
            label2.Text = "[تفصیلی 3]:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UcTafsil3
            // 
            UcTafsil3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            UcTafsil3.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            UcTafsil3.Location = new System.Drawing.Point(13, 337);
            UcTafsil3.Margin = new Padding(4, 5, 4, 5);
            UcTafsil3.Name = "UcTafsil3";
            UcTafsil3.RightToLeft = RightToLeft.Yes;
            UcTafsil3.SelectedCode = 0L;
            UcTafsil3.Size = new System.Drawing.Size(440, 34);
            UcTafsil3.TabIndex = 15;
            UcTafsil3.TextForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            // 
            // label4
            // 
            label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label4.AutoSize = true;
            label4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label4.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
            label4.Location = new System.Drawing.Point(460, 378);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(70, 20);
            label4.TabIndex = 14;
            label4.Text = "[تفصیلی 4]:";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UcTafsil4
            // 
            UcTafsil4.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            UcTafsil4.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            UcTafsil4.Location = new System.Drawing.Point(13, 371);
            UcTafsil4.Margin = new Padding(4, 5, 4, 5);
            UcTafsil4.Name = "UcTafsil4";
            UcTafsil4.RightToLeft = RightToLeft.Yes;
            UcTafsil4.SelectedCode = 0L;
            UcTafsil4.Size = new System.Drawing.Size(440, 34);
            UcTafsil4.TabIndex = 15;
            UcTafsil4.TextForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            // 
            // ucGroupBox1
            // 
            ucGroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            ucGroupBox1.DisplayFont = new System.Drawing.Font("B Yekan", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            ucGroupBox1.HeadHeight = 30;
            ucGroupBox1.IsShowHeader = true;
            ucGroupBox1.Location = new System.Drawing.Point(2, 156);
            ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            ucGroupBox1.Name = "ucGroupBox1";
            ucGroupBox1.RightToLeft = RightToLeft.Yes;
            ucGroupBox1.Size = new System.Drawing.Size(538, 78);
            ucGroupBox1.TabIndex = 16;
            ucGroupBox1.Title = "[حساب معین]";
            // 
            // UcMoein
            // 
            UcMoein.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            UcMoein.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            UcMoein.Location = new System.Drawing.Point(13, 190);
            UcMoein.Margin = new Padding(4, 5, 4, 5);
            UcMoein.Name = "UcMoein";
            UcMoein.RightToLeft = RightToLeft.Yes;
            UcMoein.SelectedCode = 0L;
            UcMoein.Size = new System.Drawing.Size(516, 34);
            UcMoein.TabIndex = 15;
            UcMoein.TextForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            // 
            // frmFloatingTafsilReportFilter
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8f, 20f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(542, 462);
            Controls.Add(UcTafsil4);
            Controls.Add(UcTafsil2);
            Controls.Add(label4);
            Controls.Add(label1);
            Controls.Add(UcTafsil3);
            Controls.Add(label2);
            Controls.Add(UcMoein);
            Controls.Add(UcTafsil1);
            Controls.Add(Label3);
            Controls.Add(grpTafsil);
            Controls.Add(Panel1);
            Controls.Add(ucDateNew1);
            Controls.Add(ucGroupBox1);
            Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmFloatingTafsilReportFilter";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[گزارش حساب های تفصیلی شناور]";
            FormClosed += new FormClosedEventHandler(frmAccountBallanceFilterNew_FormClosed);
            KeyDown += new KeyEventHandler(frmAccountBallanceFilterNew_KeyDown);
            Panel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
