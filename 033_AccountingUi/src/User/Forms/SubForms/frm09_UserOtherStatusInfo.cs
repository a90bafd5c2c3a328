/*
 * Lets the user view and set a default starting and ending document status for tickets. Loading
 * fetches the status reports of ticket type, waits for the window handle, then starts both status
 * pickers on background tasks with the user's saved ids. Saving copies the pickers' selected ids
 * back into the user's ticket access. After loading, resizes are debounced through a shared
 * cancellation token source, so only the latest pending pass widens the panels. Dispose cancels
 * and releases that source once, guarded by _isDisposed.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.SanadStatusReport;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using FormCustom;
using FormCustom.UC;
using PacketParser.Access.Orders;
using PacketParser.Entities;

namespace AccountingUi.User.Forms.SubForms
{
    public class frm09_UserOtherStatusInfo : frmUserBaseForm
    {
        private bool _isDisposed;
        
        /// <summary>
        /// _isDisposed is set before base.Dispose runs, so this reports true from the start of
        /// disposal, not only after it ends.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Set at the start of LoadDataAsync; OnResize does nothing until then, so resizes raised
        /// while the form is being built schedule no work.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Belongs to the most recent resize pass; each resize replaces it and Dispose cancels it.
        /// </summary>
        private CancellationTokenSource _resizeToken;

        private System.ComponentModel.IContainer components;
        internal BindingSource TafsilLevelBindingSource;
        private FlowLayoutPanel flowLayoutPanel3;
        private Panel panel20;
        private UcSanadStatusReportUserAccess ucSarNakhEdit;
        private UcSanadStatusReportUserAccess ucSarNakhAdd;
        private UcGroupBox ucGroupBox18;
        private Panel panel26;
        private UcSanadStatusReportUserAccess ucTicketEnd;
        private UcSanadStatusReportUserAccess ucTicketStart;
        private UcGroupBox ucGroupBox22;

        // فراخوانی لود
        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _isLoaded = true;

                // If GetAllAsync returns null, ticketStatus stays null and is passed to both
                // pickers as it is.
                var ticketStatus = (await SanadStatusReportBusiness.GetAllAsync(ContextGuid, null, true, token))
                    ?.Where(q => q.AsType == Document.Ticket)
                    ?.ToList();

                // Any null link in this chain makes both pickers start from status 0.
                var ticketAccess = User.UserAccess?.TicketAccess?.DefaultSanadStatusAccess;
                // Polls every 100 ms until the window handle exists, because BeginInvoke needs
                // one; disposal or cancellation ends the wait early.
                while ((IsDisposed || token.IsCancellationRequested) == false)
                {
                    if ((IsHandleCreated == false))
                    {
                        await Task.Delay(100);
                        if (IsDisposed || token.IsCancellationRequested) return;
                    }
                    else
                    {
                        break;
                    }
                }


                if (IsDisposed || token.IsCancellationRequested) return;


                BeginInvoke(new Action(() =>
                {
                    // The form may be disposed or the token cancelled between queuing this
                    // delegate and running it, so both are checked again on the UI thread.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // The tasks are discarded, so the catch blocks below cover only starting
                        // them, not failures inside InitAsync.
                        _ = Task.Run(() => ucTicketStart.InitAsync(ContextGuid, ticketAccess?.Start ?? 0, ticketStatus));

                        _ = Task.Run(() => ucTicketEnd.InitAsync(ContextGuid, ticketAccess?.End ?? 0, ticketStatus));
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        // فراخوانی برای ذخیره
        public override async Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // Expects UserAccess and TicketAccess to be set; if either is null the exception
                // is logged and nothing is saved.
                var ticketAccess = User.UserAccess.TicketAccess;
                ticketAccess.DefaultSanadStatusAccess ??= new TicketDefaultSanadStatusAccess();

                User.UserAccess.TicketAccess.DefaultSanadStatusAccess.Start = ucTicketStart.StatusId;
                User.UserAccess.TicketAccess.DefaultSanadStatusAccess.End = ucTicketEnd.StatusId;
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            await Task.CompletedTask;
        }

        protected override void OnResize(EventArgs e)
        {
            try
            {
                if (!_isLoaded) return;

                this.SuspendDrawing();

                base.OnResize(e);

                // Cancelling the earlier source drops its pass. With two resizes 50 ms apart, only
                // the second one widens the panels.
                _resizeToken?.Cancel();
                // The 60000 ms timeout also cancels a pass that has not run within a minute.
                _resizeToken = new CancellationTokenSource(60000);
                var token = _resizeToken.Token;

                _ = Task.Run(() => ResizePanelsAsync(token));

                this.ResumeDrawing();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task ResizePanelsAsync(CancellationToken token)
        {
            try
            {
                // The wait of 100 to 249 ms gives a following resize time to cancel this pass
                // before it touches any control.
                await Task.Delay(new Random().Next(100, 250));

                while ((IsDisposed || token.IsCancellationRequested) == false)
                {
                    if ((IsHandleCreated == false))
                        await Task.Delay(100);
                    else
                        break;
                }

                if (IsDisposed || token.IsCancellationRequested) return;


                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        foreach (Control item in flowLayoutPanel3.Controls)
                        {
                            if (IsDisposed || token.IsCancellationRequested) return;

                            if (item is Panel panel)
                            {
                                // Only Panel children are resized. With a flow panel 514 wide,
                                // each panel becomes 484.
                                panel.Width = this.flowLayoutPanel3.Width - 30;
                            }
                        }
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));

            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose can run twice, once from the FormClosed handler and again from the
                // framework, so the second call returns here.
                if (_isDisposed) return;
                _isDisposed = true;

                _resizeToken?.Cancel();
                _resizeToken?.Dispose();
                _resizeToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        // فراخوانی فرم
        public frm09_UserOtherStatusInfo(string contextGuid, UserAccBusiness user) : base(contextGuid)
        {
            try
            {
                // The controls are built before User is assigned; an exception is logged and
                // leaves the form partly initialised.
                InitializeComponent();
                User = user;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// Disposes the form as soon as it closes; the _isDisposed guard turns any later Dispose
        /// call into a no-op.
        /// </summary>
        private void frm01_ProductPublicInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TafsilLevelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel20 = new System.Windows.Forms.Panel();
            this.ucSarNakhEdit = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucSarNakhAdd = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox18 = new FormCustom.UC.UcGroupBox();
            this.panel26 = new System.Windows.Forms.Panel();
            this.ucTicketEnd = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucTicketStart = new AccountingUi.SanadStatusReport.UcSanadStatusReportUserAccess();
            this.ucGroupBox22 = new FormCustom.UC.UcGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.TafsilLevelBindingSource)).BeginInit();
            this.flowLayoutPanel3.SuspendLayout();
            this.panel20.SuspendLayout();
            this.panel26.SuspendLayout();
            this.SuspendLayout();
            // 
            // TafsilLevelBindingSource
            // 
            this.TafsilLevelBindingSource.DataSource = typeof(EntityCache.Business.Accounting.TafsilGroupBusiness);
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoScroll = true;
            this.flowLayoutPanel3.Controls.Add(this.panel20);
            this.flowLayoutPanel3.Controls.Add(this.panel26);
            this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(514, 499);
            this.flowLayoutPanel3.TabIndex = 229;
            this.flowLayoutPanel3.WrapContents = false;
            // 
            // panel20
            // 
            this.panel20.Controls.Add(this.ucSarNakhEdit);
            this.panel20.Controls.Add(this.ucSarNakhAdd);
            this.panel20.Controls.Add(this.ucGroupBox18);
            this.panel20.Location = new System.Drawing.Point(12, 3);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(499, 127);
            this.panel20.TabIndex = 1078;
            // 
            // ucSarNakhEdit
            // 
            this.ucSarNakhEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSarNakhEdit.BackColor = System.Drawing.Color.Transparent;
            this.ucSarNakhEdit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSarNakhEdit.Location = new System.Drawing.Point(4, 75);
            this.ucSarNakhEdit.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSarNakhEdit.Name = "ucSarNakhEdit";
            this.ucSarNakhEdit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSarNakhEdit.Size = new System.Drawing.Size(473, 32);
            this.ucSarNakhEdit.TabIndex = 1074;
            this.ucSarNakhEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucSarNakhAdd
            // 
            this.ucSarNakhAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSarNakhAdd.BackColor = System.Drawing.Color.Transparent;
            this.ucSarNakhAdd.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSarNakhAdd.Location = new System.Drawing.Point(4, 40);
            this.ucSarNakhAdd.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSarNakhAdd.Name = "ucSarNakhAdd";
            this.ucSarNakhAdd.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSarNakhAdd.Size = new System.Drawing.Size(473, 32);
            this.ucSarNakhAdd.TabIndex = 1073;
            this.ucSarNakhAdd.Title = "[وضعیت اولیه ثبت]";
            // 
            // ucGroupBox18
            // 
            this.ucGroupBox18.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox18.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox18.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox18.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox18.HeadHeight = 30;
            this.ucGroupBox18.IsShowHeader = true;
            this.ucGroupBox18.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox18.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox18.Name = "ucGroupBox18";
            this.ucGroupBox18.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox18.Size = new System.Drawing.Size(499, 127);
            this.ucGroupBox18.TabIndex = 1072;
            this.ucGroupBox18.Title = "[تنظیمات سرنخ های فروش]";
            // 
            // panel26
            // 
            this.panel26.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel26.Controls.Add(this.ucTicketEnd);
            this.panel26.Controls.Add(this.ucTicketStart);
            this.panel26.Controls.Add(this.ucGroupBox22);
            this.panel26.Location = new System.Drawing.Point(12, 136);
            this.panel26.Name = "panel26";
            this.panel26.Size = new System.Drawing.Size(499, 127);
            this.panel26.TabIndex = 1079;
            // 
            // ucTicketEnd
            // 
            this.ucTicketEnd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucTicketEnd.BackColor = System.Drawing.Color.Transparent;
            this.ucTicketEnd.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucTicketEnd.Location = new System.Drawing.Point(4, 75);
            this.ucTicketEnd.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucTicketEnd.Name = "ucTicketEnd";
            this.ucTicketEnd.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTicketEnd.Size = new System.Drawing.Size(473, 32);
            this.ucTicketEnd.TabIndex = 1074;
            this.ucTicketEnd.Title = "[وضعیت پس از بسته شدن تیکت]";
            // 
            // ucTicketStart
            // 
            this.ucTicketStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucTicketStart.BackColor = System.Drawing.Color.Transparent;
            this.ucTicketStart.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucTicketStart.Location = new System.Drawing.Point(4, 40);
            this.ucTicketStart.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucTicketStart.Name = "ucTicketStart";
            this.ucTicketStart.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTicketStart.Size = new System.Drawing.Size(473, 32);
            this.ucTicketStart.TabIndex = 1073;
            this.ucTicketStart.Title = "[وضعیت اولیه ثبت تیکت]";
            // 
            // ucGroupBox22
            // 
            this.ucGroupBox22.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox22.DisplayFont = new System.Drawing.Font("B Yekan", 12.25F);
            this.ucGroupBox22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox22.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox22.HeadHeight = 30;
            this.ucGroupBox22.IsShowHeader = true;
            this.ucGroupBox22.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox22.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox22.Name = "ucGroupBox22";
            this.ucGroupBox22.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox22.Size = new System.Drawing.Size(499, 127);
            this.ucGroupBox22.TabIndex = 1072;
            this.ucGroupBox22.Title = "[تنظیمات تیکت ها]";
            // 
            // frm09_UserOtherStatusInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(514, 499);
            this.Controls.Add(this.flowLayoutPanel3);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm09_UserOtherStatusInfo";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm01_ProductPublicInfo_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.TafsilLevelBindingSource)).EndInit();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.panel20.ResumeLayout(false);
            this.panel26.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
