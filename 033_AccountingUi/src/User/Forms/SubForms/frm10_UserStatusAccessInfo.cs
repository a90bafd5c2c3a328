/*
 * Shows a user's access to each Sanad status in a panel on a borderless sub-form. LoadDataAsync
 * fetches every status for the context, waits for the window handle, then starts the panel's
 * InitAsync on the UI thread with the context, User and that list, and awaits it. FetchDataAsync
 * only calls the panel's SetData. Errors are logged through WebErrorLog rather than thrown,
 * cancellation is swallowed, and closing the form disposes it.
 */
namespace AccountingUi.User.Forms.SubForms
{
    using AccountingUi.SanadStatusReport.UserControls;
    using EntityCache.Business.Accounting;
    using EntityCache.Business.Report;
    using FormCustom.UC;
    using PacketParser.Entities;
    using System;
    using System.Drawing;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public class frm10_UserStatusAccessInfo : frmUserBaseForm
    {
        #region disposed
        /// <summary>
        /// Set as the first step of Dispose, so IsDisposed reports true once disposal has begun and
        /// repeated Dispose calls return at once.
        /// </summary>
        private bool _isDisposed;

        public new bool IsDisposed
        {
            get { return _isDisposed || base.IsDisposed; }
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private UcGroupBox ucGroupBox1;
        private UcSanadStatusAccess ucSanadStatusAccess1;


        public async override Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                var listStatus = await SanadStatusReportBusiness.GetAllAsync(ContextGuid, null, true, token)
                    ;
                // The form may have been closed while the query ran, so this is checked before
                // touching any control.
                if (IsDisposed || token.IsCancellationRequested) return;

                // Invoke throws until the window handle exists, so poll every 100 ms,
                // rechecking disposal and cancellation after each wait.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                Task initTask = null;
                // Invoke blocks until the delegate has run, so initTask is already assigned or
                // still null when read below.
                Invoke(new Action(() =>
                {
                    // Disposal or cancellation can happen between the outer check and the
                    // marshalled call running.
                    if (IsDisposed || token.IsCancellationRequested) return;

                    try
                    {
                        // The panel's init starts on the UI thread; its task is awaited below so
                        // its exceptions reach the outer catch blocks.
                        initTask = ucSanadStatusAccess1.InitAsync(ContextGuid, User, listStatus);
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
                // Stays null if the delegate returned early or InitAsync threw before giving back
                // a task.
                if (initTask != null) await initTask;
            }
            catch (OperationCanceledException) { } // Task was cancelled - normal behavior
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Works synchronously and returns a finished task; the token is not read.
        /// </summary>
        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                ucSanadStatusAccess1.SetData();
            }
            catch (OperationCanceledException) { } // Task was cancelled - normal behavior
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }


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
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Constructor errors are only logged, so the form can exist with controls partly built and
        /// User unset.
        /// </summary>
        public frm10_UserStatusAccessInfo(string contextGuid, UserAccBusiness user)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                User = user;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Wired to FormClosed in InitializeComponent despite its name.
        /// </summary>
        private void frm01_ProductPublicInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Both controls dock Fill; ucSanadStatusAccess1 is added first, so it sits on top of the
        /// group box.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucGroupBox1 = new UcGroupBox();
            this.ucSanadStatusAccess1 = new UcSanadStatusAccess();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = Color.Transparent;
            this.ucGroupBox1.DisplayFont = new Font("B Yekan", 12.25F);
            this.ucGroupBox1.Dock = DockStyle.Fill;
            this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 30;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new Point(0, 0);
            this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox1.Size = new Size(512, 499);
            this.ucGroupBox1.TabIndex = 30;
            this.ucGroupBox1.Title = "[مشخصات عمومی]";
            // 
            // ucSanadStatusAccess1
            // 
            this.ucSanadStatusAccess1.ContextGuid = null;
            this.ucSanadStatusAccess1.Dock = DockStyle.Fill;
            this.ucSanadStatusAccess1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucSanadStatusAccess1.Location = new Point(0, 0);
            this.ucSanadStatusAccess1.Margin = new Padding(4, 5, 4, 5);
            this.ucSanadStatusAccess1.Name = "ucSanadStatusAccess1";
            this.ucSanadStatusAccess1.RightToLeft = RightToLeft.Yes;
            this.ucSanadStatusAccess1.Size = new Size(512, 499);
            this.ucSanadStatusAccess1.TabIndex = 31;
            // 
            // frm10_UserStatusAccessInfo
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(249, 250, 255);
            this.ClientSize = new Size(512, 499);
            this.Controls.Add(this.ucSanadStatusAccess1);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm10_UserStatusAccessInfo";
            this.FormClosed += new FormClosedEventHandler(this.frm01_ProductPublicInfo_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
