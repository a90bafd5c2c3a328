/*
 * Edits a SarNakhFilter object supplied by the caller. The constructor stores the filter and
 * starts SetDataAsync on a pool thread, which loads the cashier, status and introduction pickers
 * and then fills the date range on the UI thread. OK copies the control values back into that same
 * filter object. If IsInherited is false, OK then opens frmSarNakhMain with the filter and closes
 * this dialog only when that form returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Report.UC.NewUserControls;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser.Entities;
using EntityCache.Business.Global.Tasks.SarNakh;
using PacketParser.Filters.Global;

namespace AccountingUi.SarNakh
{
    public class frmSarNakhFilter : AccountingBaseForm
    {
        /// <summary>
        /// Set by Dispose so that repeated calls return early. Combined with the base flag in
        /// IsDisposed, it stops the background setup from touching a disposed form.
        /// </summary>
        private bool _isDisposed;

        private IContainer components;
        private UcGroupBox ucGroupBox2;
        private UcButtons btn_cancel;
        private UcButtons btnOk;
        private UcDateNew ucDateNew1;
        private UcCashierNew ucCashierNew1;
        private UcSanadStatusReportNew ucSanadStatusReportNew1;
        private UcIntroductionMethodNew ucIntroductionMethodNew1;

        public bool IsDisposed
        {
            get { return _isDisposed || base.IsDisposed; }
        }



        public SarNakhFilter Filter { get; private set; }
        public bool IsInherited { get; private set; }

        /// <summary>
        /// The three picker loads are started without being awaited, so they run alongside the date
        /// setup. They receive a default token, so cancelling this method's token does not stop
        /// them.
        /// </summary>
        private async Task SetDataAsync(CancellationToken token = default)
        {
            try
            {
                Task.Run(() => ucCashierNew1.InitAsync(ContextGuid, Filter.CashierGuid, default(CancellationToken)));
                Task.Run(() => ucSanadStatusReportNew1.InitAsync(ContextGuid, Document.ReceiptProject, Filter.StatusId, default(CancellationToken)));
                Task.Run(() => ucIntroductionMethodNew1.InitAsync(ContextGuid, Filter.IntroductionGuid, default(CancellationToken)));

                if (IsDisposed || token.IsCancellationRequested) return;

                // BeginInvoke needs a window handle, and the handle may not exist yet because this
                // runs from the constructor. The loop polls every 100 ms and gives up if the form
                // is disposed or cancelled while waiting.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // This method runs on a pool thread, so the date control is updated by posting to
                // the UI thread. The checks are repeated inside because the form may close before
                // the posted delegate runs.
                BeginInvoke((Action)(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;

                    try
                    {
                        ucDateNew1.SetDate(Filter.DateFrom, Filter.DateTo);
                    }
                    catch (Exception ex)
                    {
                        ex.StartLog();
                    }
                }));
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }


        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                // The flag is set before any disposing happens. The FormClosed handler also calls
                // Dispose, so a second call returns at the check above instead of disposing twice.
                _isDisposed = true;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        public frmSarNakhFilter(string contextGuid, SarNakhFilter _filter, bool isInheritred = false) :
            base(contextGuid)
        {
            // The filter is checked before any control is built, because both SetDataAsync and the
            // OK handler read Filter without null checks.
            if (_filter == null)
                throw new ArgumentNullException("Please Pass new Filter");


            try
            {
                InitializeComponent();

                // Filter is assigned before the background setup starts, so SetDataAsync reads the
                // caller's values.
                Filter = _filter;
                IsInherited = isInheritred;

                Task.Run(() => SetDataAsync());
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }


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
                ex.StartLog();
            }
        }

        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            try
            {
                Filter.DateFrom = ucDateNew1.Date1;
                Filter.DateTo = ucDateNew1.Date2;

                Filter.CashierGuid = ucCashierNew1.CashierGuid;

                // Status is overwritten only when the control reports a non-zero value. A null or
                // 0 keeps the status the filter already had.
                if (ucSanadStatusReportNew1.StatusId.GetValueOrDefault() != 0)
                    Filter.StatusId = ucSanadStatusReportNew1.StatusId;

                Filter.IntroductionGuid = ucIntroductionMethodNew1.IntroductionGuid;

                // When IsInherited is true, the caller receives OK and the edited filter directly,
                // and no results form is opened.
                if (!IsInherited)
                {
                    var res = await new frmSarNakhMain(ContextGuid, Filter).ShowAsync(this);
                    if (res != DialogResult.OK) return;
                }

                DialogResult = DialogResult.OK;

                Close();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// This handler receives keys from any focused child control because KeyPreview is set to
        /// true in InitializeComponent.
        /// </summary>
        private void frmDepotReceiptFilter_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        return;

                    case Keys.F5:
                        btnOk.PerformClick();
                        return;
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmSarNakhFilter));
            this.ucGroupBox2 = new UcGroupBox();
            this.btn_cancel = new UcButtons();
            this.btnOk = new UcButtons();
            this.ucDateNew1 = new UcDateNew();
            this.ucCashierNew1 = new UcCashierNew();
            this.ucSanadStatusReportNew1 = new UcSanadStatusReportNew();
            this.ucIntroductionMethodNew1 = new UcIntroductionMethodNew();
            this.SuspendLayout();
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ucGroupBox2.BackColor = Color.Transparent;
            this.ucGroupBox2.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox2.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox2.HeadHeight = 40;
            this.ucGroupBox2.IsShowHeader = false;
            this.ucGroupBox2.Location = new Point(3, 434);
            this.ucGroupBox2.Margin = new Padding(5, 8, 5, 8);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox2.Size = new Size(571, 52);
            this.ucGroupBox2.TabIndex = 1092;
            this.ucGroupBox2.Title = "[عنوان]";
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btn_cancel.BackColor = Color.Transparent;
            this.btn_cancel.CornerType = EnButtonCornerType.Rounded;
            this.btn_cancel.DisplayText = "[انصراف](Esc)";
            this.btn_cancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new Point(20, 442);
            this.btn_cancel.Margin = new Padding(5, 8, 5, 8);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = RightToLeft.Yes;
            this.btn_cancel.Size = new Size(119, 35);
            this.btn_cancel.TabIndex = 1094;
            this.btn_cancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = EnButtonType.Default;
            this.btn_cancel.OnClick += new UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOk.BackColor = Color.Transparent;
            this.btnOk.CornerType = EnButtonCornerType.Rounded;
            this.btnOk.DisplayText = "[تایید](F5)";
            this.btnOk.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new Point(149, 442);
            this.btnOk.Margin = new Padding(5, 8, 5, 8);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = RightToLeft.Yes;
            this.btnOk.Size = new Size(258, 35);
            this.btnOk.TabIndex = 1093;
            this.btnOk.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Type = EnButtonType.Primary;
            this.btnOk.OnClick += new UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // ucDateNew1
            // 
            this.ucDateNew1.BackColor = Color.Transparent;
            this.ucDateNew1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucDateNew1.Location = new Point(3, 1);
            this.ucDateNew1.Margin = new Padding(4, 5, 4, 5);
            this.ucDateNew1.Name = "ucDateNew1";
            this.ucDateNew1.RightToLeft = RightToLeft.Yes;
            this.ucDateNew1.Size = new Size(571, 153);
            this.ucDateNew1.TabIndex = 1095;
            // 
            // ucCashierNew1
            // 
            this.ucCashierNew1.BackColor = Color.Transparent;
            this.ucCashierNew1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucCashierNew1.Location = new Point(3, 155);
            this.ucCashierNew1.Margin = new Padding(4, 5, 4, 5);
            this.ucCashierNew1.Name = "ucCashierNew1";
            this.ucCashierNew1.RightToLeft = RightToLeft.Yes;
            this.ucCashierNew1.Size = new Size(571, 91);
            this.ucCashierNew1.TabIndex = 1096;
            // 
            // ucSanadStatusReportNew1
            // 
            this.ucSanadStatusReportNew1.BackColor = Color.Transparent;
            this.ucSanadStatusReportNew1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucSanadStatusReportNew1.Location = new Point(3, 248);
            this.ucSanadStatusReportNew1.Margin = new Padding(4, 5, 4, 5);
            this.ucSanadStatusReportNew1.Name = "ucSanadStatusReportNew1";
            this.ucSanadStatusReportNew1.RightToLeft = RightToLeft.Yes;
            this.ucSanadStatusReportNew1.Size = new Size(571, 91);
            this.ucSanadStatusReportNew1.TabIndex = 1097;
            // 
            // ucIntroductionMethodNew1
            // 
            this.ucIntroductionMethodNew1.BackColor = Color.Transparent;
            this.ucIntroductionMethodNew1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucIntroductionMethodNew1.Location = new Point(3, 342);
            this.ucIntroductionMethodNew1.Margin = new Padding(4, 5, 4, 5);
            this.ucIntroductionMethodNew1.Name = "ucIntroductionMethodNew1";
            this.ucIntroductionMethodNew1.RightToLeft = RightToLeft.Yes;
            this.ucIntroductionMethodNew1.Size = new Size(571, 91);
            this.ucIntroductionMethodNew1.TabIndex = 1098;
            // 
            // frmSarNakhFilter
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(575, 488);
            this.Controls.Add(this.ucIntroductionMethodNew1);
            this.Controls.Add(this.ucSanadStatusReportNew1);
            this.Controls.Add(this.ucCashierNew1);
            this.Controls.Add(this.ucDateNew1);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.ucGroupBox2);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSarNakhFilter";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[جستجوی پیشرفته سرنخ های فروش]";
            this.FormClosed += new FormClosedEventHandler(this.frmDepotReceiptFilter_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmDepotReceiptFilter_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
