/*
 * Lets the user pick default document statuses for three areas: AnbarGardani, Resid and Tolid.
 * LoadDataAsync fetches all status records and splits them by document type. It reads the user's
 * current defaults and fills six picker controls, an insert one and an after-edit one per area, on
 * the UI thread. FetchDataAsync later copies each picker's StatusId back into the User object
 * passed to the constructor, so it should run only after the pickers have been filled. Closing the
 * form disposes it, and every async step checks IsDisposed before touching controls.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using PacketParser.Entities;

namespace AccountingUi.User.Forms.SubForms
{
    public class frm08_UserDepotStatusInfo : frmUserBaseForm
    {
        /// <summary>
        /// Set by Dispose so a second call returns at once; IsDisposed also reads it.
        /// </summary>
        private bool _isDisposed;
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.BindingSource TafsilLevelBindingSource;
        private System.Windows.Forms.Panel panel21;
        private System.Windows.Forms.Panel panel22;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucAnbarGardaniAfterEdit;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucAnbarGardaniInsert;
        private FormCustom.UC.UcGroupBox ucGroupBox20;
        private System.Windows.Forms.Panel panel23;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucResidAfterEdit;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucResidInsert;
        private FormCustom.UC.UcGroupBox ucGroupBox21;
        private System.Windows.Forms.Panel panel1;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucTolidAfterEdit;
        private AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess ucTolidInsert;
        private FormCustom.UC.UcGroupBox ucGroupBox1;

        /// <summary>
        ///فرم ثبت اطلاعات
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="user"></param>
        public frm08_UserDepotStatusInfo(string contextGuid,UserAccBusiness user) : base(contextGuid)
        {
            // Errors are logged and not rethrown, so the form can exist with User unset if
            // InitializeComponent throws.
            try
            {
                InitializeComponent();
                this.User = user;
                
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Disposes as soon as the form closes; pending LoadDataAsync steps then see IsDisposed and
        /// stop.
        /// </summary>
        private void frm01_ProductPublicInfo_FormClosed(object sender,FormClosedEventArgs e)
        {

            Dispose(true);
        }
        
        /// <summary>
        /// True once this class's Dispose has started, even before base disposal has finished.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Stops before any server call if the form is already gone or the load was
                // cancelled.
                if (this.IsDisposed || token.IsCancellationRequested) return;

                // 1) دریافت لیست وضعیت‌ها به‌صورت همزمان
                var all = await SanadStatusReportBusiness.GetAllAsync(this.ContextGuid, null, null, token: token);
                // If GetAllAsync returns null, all three lists are null and are passed on to the
                // pickers as null.
                var anbarGardaniStatus = all?.Where(q => q.AsType == Document.AnbarGardaniReceiptExpenses).ToList();
                var residStatus        = all?.Where(q => q.AsType == Document.ResidReceiptExpenses).ToList();
                var tolidStatus        = all?.Where(q => q.AsType == Document.Production).ToList();


                // 2) گرفتن آبجکت‌های دسترسی‌ها از منبع توافقی
                var anbarGardaniAccess = User.UserAccess?.AnbarGardani?.SanadStatusDefaultAccess;
                // Any missing level in the chain gives a null access object, and the pickers below
                // then receive 0 as the selected status.
                var residAccess = User.UserAccess?.Resid?.SanadStatusDefaultAccess;
                var tolidAccess = User.UserAccess?.Tolid?.SanadStatusDefaultAccess;



                // 4) رندر UIها فقط زمانی که فرم آماده باشد
                while (!this.IsDisposed && !token.IsCancellationRequested && !this.IsHandleCreated)
                    await Task.Delay(100);

                // The loop above polls every 100 ms until the window handle exists, because
                // BeginInvoke needs one. The loop can also end on disposal or cancellation, so
                // this check is repeated.
                if (this.IsDisposed || token.IsCancellationRequested) return;

                // Queues the work to the UI thread and returns at once, so LoadDataAsync completes
                // without waiting for the pickers.
                this.BeginInvoke(new Action(() =>
                {
                    // The form may close between queueing and running, so the state is checked
                    // again here.
                    if (this.IsDisposed || token.IsCancellationRequested) return;

                    // Each InitAsync runs on the thread pool and its task is discarded. The
                    // catches below see only errors thrown while starting a task, not failures
                    // inside InitAsync.
                    try
                    {
                        // انبارگردانی
                        _ = Task.Run(() => ucAnbarGardaniInsert.InitAsync(
                                this.ContextGuid,
                                anbarGardaniAccess?.InsertFromAccounting ?? 0,
                                anbarGardaniStatus));

                        // The insert picker and the after-edit picker receive the same list for
                        // their area.
                        _ = Task.Run(() => ucAnbarGardaniAfterEdit.InitAsync(
                                this.ContextGuid,
                                anbarGardaniAccess?.StatusAfterEdit ?? 0,
                                anbarGardaniStatus));

                        // رسید/تحویل
                        _ = Task.Run(() => ucResidInsert.InitAsync(
                                this.ContextGuid,
                                residAccess?.InsertFromAccounting ?? 0,
                                residStatus));

                        _ = Task.Run(() => ucResidAfterEdit.InitAsync(
                                this.ContextGuid,
                                residAccess?.StatusAfterEdit ?? 0,
                                residStatus));

                        // تولید
                        _ = Task.Run(() => ucTolidInsert.InitAsync(
                                this.ContextGuid,
                                tolidAccess?.InsertFromAccounting ?? 0,
                                tolidStatus));

                        _ = Task.Run(() => ucTolidAfterEdit.InitAsync(
                                this.ContextGuid,
                                tolidAccess?.StatusAfterEdit ?? 0,
                                tolidStatus));
                    }
                    catch (OperationCanceledException) {}
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException) {}
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // The token is never checked here. If AnbarGardani, Resid or Tolid is null, the
                // exception is logged and the remaining areas are not written.
                if (this.User.UserAccess.AnbarGardani.SanadStatusDefaultAccess == null)
                    this.User.UserAccess.AnbarGardani.SanadStatusDefaultAccess = new AnbarGardaniDefaultSanadStatusAccess();

                // Overwrites both defaults with whatever each picker currently holds.
                User.UserAccess.AnbarGardani.SanadStatusDefaultAccess.InsertFromAccounting = this.ucAnbarGardaniInsert.StatusId;
                User.UserAccess.AnbarGardani.SanadStatusDefaultAccess.StatusAfterEdit = this.ucAnbarGardaniAfterEdit.StatusId;

                if (this.User.UserAccess.Resid.SanadStatusDefaultAccess == null)
                    this.User.UserAccess.Resid.SanadStatusDefaultAccess = new ResidDefaultSanadStatusAccess();

                User.UserAccess.Resid.SanadStatusDefaultAccess.InsertFromAccounting = this.ucResidInsert.StatusId;
                User.UserAccess.Resid.SanadStatusDefaultAccess.StatusAfterEdit = this.ucResidAfterEdit.StatusId;

                if (this.User.UserAccess.Tolid.SanadStatusDefaultAccess == null)
                    this.User.UserAccess.Tolid.SanadStatusDefaultAccess = new TolidDefaultSanadStatusAccess();

                User.UserAccess.Tolid.SanadStatusDefaultAccess.InsertFromAccounting = this.ucTolidInsert.StatusId;
                User.UserAccess.Tolid.SanadStatusDefaultAccess.StatusAfterEdit = this.ucTolidAfterEdit.StatusId;
            }
            catch (OperationCanceledException) {}
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            // Returns a completed task even when writing failed.
            return Task.CompletedTask;
        }
        /// <summary>
        /// The flag is set before disposing, so a re-entrant call from base.Dispose returns early.
        /// Exceptions are logged, not thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                
            }
        }

        /// <summary>
        /// Builds three identical 500×118 panels at y = 7, 131 and 254. Each has a filling group
        /// box, with the insert picker at y = 36 and the after-edit picker at y = 69. It also wires
        /// FormClosed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TafsilLevelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panel21 = new System.Windows.Forms.Panel();
            this.panel22 = new System.Windows.Forms.Panel();
            this.ucAnbarGardaniAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucAnbarGardaniInsert = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox20 = new FormCustom.UC.UcGroupBox();
            this.panel23 = new System.Windows.Forms.Panel();
            this.ucResidAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucResidInsert = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox21 = new FormCustom.UC.UcGroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ucTolidAfterEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucTolidInsert = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.TafsilLevelBindingSource)).BeginInit();
            this.panel21.SuspendLayout();
            this.panel22.SuspendLayout();
            this.panel23.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TafsilLevelBindingSource
            // 
            this.TafsilLevelBindingSource.DataSource = typeof(EntityCache.Business.Accounting.TafsilGroupBusiness);
            // 
            // panel21
            // 
            this.panel21.Controls.Add(this.panel1);
            this.panel21.Controls.Add(this.panel22);
            this.panel21.Controls.Add(this.panel23);
            this.panel21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel21.Location = new System.Drawing.Point(0, 0);
            this.panel21.Name = "panel21";
            this.panel21.Size = new System.Drawing.Size(514, 499);
            this.panel21.TabIndex = 1085;
            // 
            // panel22
            // 
            this.panel22.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel22.Controls.Add(this.ucAnbarGardaniAfterEdit);
            this.panel22.Controls.Add(this.ucAnbarGardaniInsert);
            this.panel22.Controls.Add(this.ucGroupBox20);
            this.panel22.Location = new System.Drawing.Point(7, 7);
            this.panel22.Name = "panel22";
            this.panel22.Size = new System.Drawing.Size(500, 118);
            this.panel22.TabIndex = 1083;
            // 
            // ucAnbarGardaniAfterEdit
            // 
            this.ucAnbarGardaniAfterEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ucAnbarGardaniAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucAnbarGardaniAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAnbarGardaniAfterEdit.Location = new System.Drawing.Point(4, 69);
            this.ucAnbarGardaniAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAnbarGardaniAfterEdit.Name = "ucAnbarGardaniAfterEdit";
            this.ucAnbarGardaniAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAnbarGardaniAfterEdit.Size = new System.Drawing.Size(482, 32);
            this.ucAnbarGardaniAfterEdit.TabIndex = 1075;
            this.ucAnbarGardaniAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucAnbarGardaniInsert
            // 
            this.ucAnbarGardaniInsert.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ucAnbarGardaniInsert.BackColor = System.Drawing.Color.Transparent;
            this.ucAnbarGardaniInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAnbarGardaniInsert.Location = new System.Drawing.Point(4, 36);
            this.ucAnbarGardaniInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAnbarGardaniInsert.Name = "ucAnbarGardaniInsert";
            this.ucAnbarGardaniInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAnbarGardaniInsert.Size = new System.Drawing.Size(482, 32);
            this.ucAnbarGardaniInsert.TabIndex = 1073;
            this.ucAnbarGardaniInsert.Title = "[وضعیت اولیه ثبت]";
            // 
            // ucGroupBox20
            // 
            this.ucGroupBox20.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox20.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox20.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox20.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox20.HeadHeight = 30;
            this.ucGroupBox20.IsShowHeader = true;
            this.ucGroupBox20.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox20.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox20.Name = "ucGroupBox20";
            this.ucGroupBox20.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox20.Size = new System.Drawing.Size(500, 118);
            this.ucGroupBox20.TabIndex = 1072;
            this.ucGroupBox20.Title = "[تنظیمات سند انبارگردانی]";
            // 
            // panel23
            // 
            this.panel23.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel23.Controls.Add(this.ucResidAfterEdit);
            this.panel23.Controls.Add(this.ucResidInsert);
            this.panel23.Controls.Add(this.ucGroupBox21);
            this.panel23.Location = new System.Drawing.Point(7, 131);
            this.panel23.Name = "panel23";
            this.panel23.Size = new System.Drawing.Size(500, 118);
            this.panel23.TabIndex = 1082;
            // 
            // ucResidAfterEdit
            // 
            this.ucResidAfterEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ucResidAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucResidAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucResidAfterEdit.Location = new System.Drawing.Point(4, 69);
            this.ucResidAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucResidAfterEdit.Name = "ucResidAfterEdit";
            this.ucResidAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucResidAfterEdit.Size = new System.Drawing.Size(482, 32);
            this.ucResidAfterEdit.TabIndex = 1075;
            this.ucResidAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucResidInsert
            // 
            this.ucResidInsert.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ucResidInsert.BackColor = System.Drawing.Color.Transparent;
            this.ucResidInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucResidInsert.Location = new System.Drawing.Point(4, 36);
            this.ucResidInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucResidInsert.Name = "ucResidInsert";
            this.ucResidInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucResidInsert.Size = new System.Drawing.Size(482, 32);
            this.ucResidInsert.TabIndex = 1073;
            this.ucResidInsert.Title = "[وضعیت اولیه ثبت]";
            // 
            // ucGroupBox21
            // 
            this.ucGroupBox21.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox21.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox21.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox21.HeadHeight = 30;
            this.ucGroupBox21.IsShowHeader = true;
            this.ucGroupBox21.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox21.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox21.Name = "ucGroupBox21";
            this.ucGroupBox21.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox21.Size = new System.Drawing.Size(500, 118);
            this.ucGroupBox21.TabIndex = 1072;
            this.ucGroupBox21.Title = "[تنظیمات سند رسید تحویل کالا]";
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel1.Controls.Add(this.ucTolidAfterEdit);
            this.panel1.Controls.Add(this.ucTolidInsert);
            this.panel1.Controls.Add(this.ucGroupBox1);
            this.panel1.Location = new System.Drawing.Point(7, 254);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(500, 118);
            this.panel1.TabIndex = 1084;
            // 
            // ucTolidAfterEdit
            // 
            this.ucTolidAfterEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ucTolidAfterEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucTolidAfterEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucTolidAfterEdit.Location = new System.Drawing.Point(4, 69);
            this.ucTolidAfterEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucTolidAfterEdit.Name = "ucTolidAfterEdit";
            this.ucTolidAfterEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTolidAfterEdit.Size = new System.Drawing.Size(482, 32);
            this.ucTolidAfterEdit.TabIndex = 1075;
            this.ucTolidAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucTolidInsert
            // 
            this.ucTolidInsert.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ucTolidInsert.BackColor = System.Drawing.Color.Transparent;
            this.ucTolidInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucTolidInsert.Location = new System.Drawing.Point(4, 36);
            this.ucTolidInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucTolidInsert.Name = "ucTolidInsert";
            this.ucTolidInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTolidInsert.Size = new System.Drawing.Size(482, 32);
            this.ucTolidInsert.TabIndex = 1073;
            this.ucTolidInsert.Title = "[وضعیت اولیه ثبت]";
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 30;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(500, 118);
            this.ucGroupBox1.TabIndex = 1072;
            this.ucGroupBox1.Title = "[تنظیمات سند تولید]";
            // 
            // frm08_UserDepotStatusInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.ClientSize = new System.Drawing.Size(514, 499);
            this.Controls.Add(this.panel21);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm08_UserDepotStatusInfo";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm01_ProductPublicInfo_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.TafsilLevelBindingSource)).EndInit();
            this.panel21.ResumeLayout(false);
            this.panel22.ResumeLayout(false);
            this.panel23.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
