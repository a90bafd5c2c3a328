/*
 * A user-settings form that holds eight status pickers, four for documents whose AsType is
 * Document.دریافت (the ucReception controls) and four for Document.پرداخت (the ucPardakht
 * controls). LoadDataAsync fetches every status report, splits the list by AsType, waits until the
 * window handle exists, then starts each picker's InitAsync on the UI thread with the user's
 * stored status id, or 0 when none is stored. FetchDataAsync copies each picker's StatusId back
 * into User.UserAccess, creating the default-access objects when they are null. Closing the form
 * disposes it, and failures are logged through WebErrorLog while cancellations are ignored.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using AccountingUi.SanadStatusReport;

using EntityCache.Business.Accounting;
using EntityCache.Business.Report;

using FormCustom.UC;

using PacketParser.Access;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using PacketParser.Entities;


namespace AccountingUi.User.Forms.SubForms
{
    public class frm06_UserKhazaneStatusInfo : frmUserBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call so later calls return early; it is also read through
        /// IsDisposed while loading.
        /// </summary>
        private bool _isDisposed;
        private System.ComponentModel.IContainer components;
        internal BindingSource TafsilLevelBindingSource;
        private Panel pnlKhazaneSetting;
        private Panel panel14;
        private UcSanadStatusReportUserAccess ucPardakhtSmsParser;
        private UcSanadStatusReportUserAccess ucPardakhtAfterEdit;
        private UcSanadStatusReportUserAccess ucPardakhtFromClients;
        private UcSanadStatusReportUserAccess ucPardakhtFromAccounting;
        private UcGroupBox ucGroupBox13;
        private Panel panel8;
        private UcSanadStatusReportUserAccess ucReceptionSmsParser;
        private UcSanadStatusReportUserAccess ucReceptionAfterEdit;
        private UcSanadStatusReportUserAccess ucReceptionFromClients;
        private UcSanadStatusReportUserAccess ucReceptionFromAccounting;
        private UcGroupBox ucGroupBox7;

        /// <summary>
        /// Combines the local flag with the base flag so the async load can stop if the form closes
        /// while data is still arriving.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // If the result is null, both filtered lists stay null and are passed as they are
                // to every picker.
                var list = await SanadStatusReportBusiness.GetAllAsync(ContextGuid, null, true, token);
                var receptionStatus = list?.Where(q => q.AsType == Document.دریافت).ToList();
                var receptionAccess = User.UserAccess?.Reception?.SanadStatusDefaultAccess;
                var pardakhtStatus = list?.Where(q => q.AsType == Document.پرداخت).ToList();
                var pardakhtAccess = User.UserAccess?.Pardakht?.SanadStatusDefaultAccess;
                // BeginInvoke needs a created handle, so this polls every 100 ms. The delay does
                // not take the token, so a cancellation is seen only after the current wait ends.
                while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated)
                {
                    await Task.Delay(100);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke queues the lambda and does not wait for it, so LoadDataAsync can
                // return before any picker is initialized; the checks are repeated because the
                // form may close before the lambda runs.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // These tasks are not awaited, so the eight pickers initialize at the same
                        // time and this lambda returns as soon as they are started.
                        Task.Run(() => ucReceptionFromAccounting.InitAsync(ContextGuid, receptionAccess?.InsertFromAccounting ?? 0, receptionStatus));
                        Task.Run(() => ucReceptionFromClients.InitAsync(ContextGuid, receptionAccess?.InsertFromClients ?? 0, receptionStatus));
                        Task.Run(() => ucReceptionAfterEdit.InitAsync(ContextGuid, receptionAccess?.StatusAfterEdit ?? 0, receptionStatus));
                        Task.Run(() => ucReceptionSmsParser.InitAsync(ContextGuid, receptionAccess?.StatusFromSmsParser ?? 0, receptionStatus));
                        Task.Run(() => ucPardakhtFromAccounting.InitAsync(ContextGuid, pardakhtAccess?.InsertFromAccounting ?? 0, pardakhtStatus));
                        Task.Run(() => ucPardakhtFromClients.InitAsync(ContextGuid, pardakhtAccess?.InsertFromClients ?? 0, pardakhtStatus));
                        Task.Run(() => ucPardakhtAfterEdit.InitAsync(ContextGuid, pardakhtAccess?.StatusAfterEdit ?? 0, pardakhtStatus));
                        Task.Run(() => ucPardakhtSmsParser.InitAsync(ContextGuid, pardakhtAccess?.StatusFromSmsParser ?? 0, pardakhtStatus));
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // The ??= operator creates the access object only when it is missing; otherwise
                // the four values are overwritten in place on the object the user already holds.
                var receptionAccess = User.UserAccess.Reception;
                receptionAccess.SanadStatusDefaultAccess ??= new ReceptionDefaultSanadStatusAccess();
                receptionAccess.SanadStatusDefaultAccess.InsertFromAccounting = ucReceptionFromAccounting.StatusId;
                receptionAccess.SanadStatusDefaultAccess.InsertFromClients = ucReceptionFromClients.StatusId;
                receptionAccess.SanadStatusDefaultAccess.StatusAfterEdit = ucReceptionAfterEdit.StatusId;
                receptionAccess.SanadStatusDefaultAccess.StatusFromSmsParser = ucReceptionSmsParser.StatusId;
                var pardakhtAccess = User.UserAccess.Pardakht;
                pardakhtAccess.SanadStatusDefaultAccess ??= new PardakhtDefaultSanadStatusAccess();
                pardakhtAccess.SanadStatusDefaultAccess.InsertFromAccounting = ucPardakhtFromAccounting.StatusId;
                pardakhtAccess.SanadStatusDefaultAccess.InsertFromClients = ucPardakhtFromClients.StatusId;
                pardakhtAccess.SanadStatusDefaultAccess.StatusAfterEdit = ucPardakhtAfterEdit.StatusId;
                pardakhtAccess.SanadStatusDefaultAccess.StatusFromSmsParser = ucPardakhtSmsParser.StatusId;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            // The method does all its work synchronously, so it returns an already completed task.
            return Task.CompletedTask;
        }


        protected override void Dispose(bool disposing)
        {
            try
            {
                // Keeps components and the base form from being disposed twice when both
                // FormClosed and the framework call Dispose.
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
        /// یک نمونه جدید را ایجاد می کند
        /// </summary>
        /// <param name="contextGuid">شناسه منحصر به فرد متن</param>
        public frm06_UserKhazaneStatusInfo(string contextGuid, UserAccBusiness user) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // User is assigned after InitializeComponent, and LoadDataAsync and FetchDataAsync
                // read it later.
                User = user;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Wired to FormClosed in InitializeComponent, so closing the form disposes it right away.
        /// </summary>
        private void frm01_ProductPublicInfo_FormClosed(object sender, FormClosedEventArgs e) => Dispose(true);

        /// <summary>
        /// The Reception panel sits at the top and the Pardakht panel below it. In each panel a
        /// group box fills the area behind four pickers stacked 31 pixels apart, at y = 40, 71, 102
        /// and 133.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TafsilLevelBindingSource = new BindingSource(components);
            pnlKhazaneSetting = new Panel();
            panel14 = new Panel();
            ucPardakhtSmsParser = new UcSanadStatusReportUserAccess();
            ucPardakhtAfterEdit = new UcSanadStatusReportUserAccess();
            ucPardakhtFromClients = new UcSanadStatusReportUserAccess();
            ucPardakhtFromAccounting = new UcSanadStatusReportUserAccess();
            ucGroupBox13 = new UcGroupBox();
            panel8 = new Panel();
            ucReceptionSmsParser = new UcSanadStatusReportUserAccess();
            ucReceptionAfterEdit = new UcSanadStatusReportUserAccess();
            ucReceptionFromClients = new UcSanadStatusReportUserAccess();
            ucReceptionFromAccounting = new UcSanadStatusReportUserAccess();
            ucGroupBox7 = new UcGroupBox();
            ((System.ComponentModel.ISupportInitialize)TafsilLevelBindingSource).BeginInit();
            pnlKhazaneSetting.SuspendLayout();
            panel14.SuspendLayout();
            panel8.SuspendLayout();
            SuspendLayout();
            // 
            // TafsilLevelBindingSource
            // 
            TafsilLevelBindingSource.DataSource = typeof(TafsilGroupBusiness);
            // 
            // pnlKhazaneSetting
            // 
            pnlKhazaneSetting.Controls.Add(panel14);
            pnlKhazaneSetting.Controls.Add(panel8);
            pnlKhazaneSetting.Dock = DockStyle.Fill;
            pnlKhazaneSetting.Location = new Point(0, 0);
            pnlKhazaneSetting.Name = "pnlKhazaneSetting";
            pnlKhazaneSetting.Size = new Size(514, 499);
            pnlKhazaneSetting.TabIndex = 225;
            // 
            // panel14
            // 
            panel14.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel14.Controls.Add(ucPardakhtSmsParser);
            panel14.Controls.Add(ucPardakhtAfterEdit);
            panel14.Controls.Add(ucPardakhtFromClients);
            panel14.Controls.Add(ucPardakhtFromAccounting);
            panel14.Controls.Add(ucGroupBox13);
            panel14.Location = new Point(12, 183);
            panel14.Name = "panel14";
            panel14.Size = new Size(500, 176);
            panel14.TabIndex = 1080;
            // 
            // ucPardakhtSmsParser
            // 
            ucPardakhtSmsParser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucPardakhtSmsParser.BackColor = Color.Transparent;
            ucPardakhtSmsParser.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucPardakhtSmsParser.Location = new Point(4, 133);
            ucPardakhtSmsParser.Margin = new Padding(4, 5, 4, 5);
            ucPardakhtSmsParser.Name = "ucPardakhtSmsParser";
            ucPardakhtSmsParser.RightToLeft = RightToLeft.Yes;
            ucPardakhtSmsParser.Size = new Size(484, 32);
            ucPardakhtSmsParser.TabIndex = 1076;
            ucPardakhtSmsParser.Title = "[وضعیت اولیه ثبت از طریق پردازش پیامکی]";
            // 
            // ucPardakhtAfterEdit
            // 
            ucPardakhtAfterEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucPardakhtAfterEdit.BackColor = Color.Transparent;
            ucPardakhtAfterEdit.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucPardakhtAfterEdit.Location = new Point(4, 102);
            ucPardakhtAfterEdit.Margin = new Padding(4, 5, 4, 5);
            ucPardakhtAfterEdit.Name = "ucPardakhtAfterEdit";
            ucPardakhtAfterEdit.RightToLeft = RightToLeft.Yes;
            ucPardakhtAfterEdit.Size = new Size(484, 32);
            ucPardakhtAfterEdit.TabIndex = 1075;
            ucPardakhtAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucPardakhtFromClients
            // 
            ucPardakhtFromClients.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucPardakhtFromClients.BackColor = Color.Transparent;
            ucPardakhtFromClients.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucPardakhtFromClients.Location = new Point(4, 71);
            ucPardakhtFromClients.Margin = new Padding(4, 5, 4, 5);
            ucPardakhtFromClients.Name = "ucPardakhtFromClients";
            ucPardakhtFromClients.RightToLeft = RightToLeft.Yes;
            ucPardakhtFromClients.Size = new Size(484, 32);
            ucPardakhtFromClients.TabIndex = 1074;
            ucPardakhtFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
            // 
            // ucPardakhtFromAccounting
            // 
            ucPardakhtFromAccounting.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucPardakhtFromAccounting.BackColor = Color.Transparent;
            ucPardakhtFromAccounting.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucPardakhtFromAccounting.Location = new Point(4, 40);
            ucPardakhtFromAccounting.Margin = new Padding(4, 5, 4, 5);
            ucPardakhtFromAccounting.Name = "ucPardakhtFromAccounting";
            ucPardakhtFromAccounting.RightToLeft = RightToLeft.Yes;
            ucPardakhtFromAccounting.Size = new Size(484, 32);
            ucPardakhtFromAccounting.TabIndex = 1073;
            ucPardakhtFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
            // 
            // ucGroupBox13
            // 
            ucGroupBox13.BackColor = Color.Transparent;
            ucGroupBox13.DisplayFont = new Font("B Yekan", 12.25F);
            ucGroupBox13.Dock = DockStyle.Fill;
            ucGroupBox13.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucGroupBox13.HeadHeight = 30;
            ucGroupBox13.IsShowHeader = true;
            ucGroupBox13.Location = new Point(0, 0);
            ucGroupBox13.Margin = new Padding(4, 5, 4, 5);
            ucGroupBox13.Name = "ucGroupBox13";
            ucGroupBox13.RightToLeft = RightToLeft.Yes;
            ucGroupBox13.Size = new Size(500, 176);
            ucGroupBox13.TabIndex = 1072;
            ucGroupBox13.Title = "[تنظیمات سند پرداخت]";
            // 
            // panel8
            // 
            panel8.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel8.Controls.Add(ucReceptionSmsParser);
            panel8.Controls.Add(ucReceptionAfterEdit);
            panel8.Controls.Add(ucReceptionFromClients);
            panel8.Controls.Add(ucReceptionFromAccounting);
            panel8.Controls.Add(ucGroupBox7);
            panel8.Location = new Point(11, 5);
            panel8.Name = "panel8";
            panel8.Size = new Size(500, 175);
            panel8.TabIndex = 1079;
            // 
            // ucReceptionSmsParser
            // 
            ucReceptionSmsParser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucReceptionSmsParser.BackColor = Color.Transparent;
            ucReceptionSmsParser.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucReceptionSmsParser.Location = new Point(4, 133);
            ucReceptionSmsParser.Margin = new Padding(4, 5, 4, 5);
            ucReceptionSmsParser.Name = "ucReceptionSmsParser";
            ucReceptionSmsParser.RightToLeft = RightToLeft.Yes;
            ucReceptionSmsParser.Size = new Size(485, 32);
            ucReceptionSmsParser.TabIndex = 1076;
            ucReceptionSmsParser.Title = "[وضعیت اولیه ثبت از طریق پردازش پیامکی]";
            // 
            // ucReceptionAfterEdit
            // 
            ucReceptionAfterEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucReceptionAfterEdit.BackColor = Color.Transparent;
            ucReceptionAfterEdit.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucReceptionAfterEdit.Location = new Point(4, 102);
            ucReceptionAfterEdit.Margin = new Padding(4, 5, 4, 5);
            ucReceptionAfterEdit.Name = "ucReceptionAfterEdit";
            ucReceptionAfterEdit.RightToLeft = RightToLeft.Yes;
            ucReceptionAfterEdit.Size = new Size(485, 32);
            ucReceptionAfterEdit.TabIndex = 1075;
            ucReceptionAfterEdit.Title = "[وضعیت پس از ویرایش]";
            // 
            // ucReceptionFromClients
            // 
            ucReceptionFromClients.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucReceptionFromClients.BackColor = Color.Transparent;
            ucReceptionFromClients.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucReceptionFromClients.Location = new Point(4, 71);
            ucReceptionFromClients.Margin = new Padding(4, 5, 4, 5);
            ucReceptionFromClients.Name = "ucReceptionFromClients";
            ucReceptionFromClients.RightToLeft = RightToLeft.Yes;
            ucReceptionFromClients.Size = new Size(485, 32);
            ucReceptionFromClients.TabIndex = 1074;
            ucReceptionFromClients.Title = "[وضعیت اولیه ثبت از کلاینت ها]";
            // 
            // ucReceptionFromAccounting
            // 
            ucReceptionFromAccounting.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ucReceptionFromAccounting.BackColor = Color.Transparent;
            ucReceptionFromAccounting.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucReceptionFromAccounting.Location = new Point(4, 40);
            ucReceptionFromAccounting.Margin = new Padding(4, 5, 4, 5);
            ucReceptionFromAccounting.Name = "ucReceptionFromAccounting";
            ucReceptionFromAccounting.RightToLeft = RightToLeft.Yes;
            ucReceptionFromAccounting.Size = new Size(485, 32);
            ucReceptionFromAccounting.TabIndex = 1073;
            ucReceptionFromAccounting.Title = "[وضعیت اولیه ثبت از نرم افزار مالی]";
            // 
            // ucGroupBox7
            // 
            ucGroupBox7.BackColor = Color.Transparent;
            ucGroupBox7.DisplayFont = new Font("B Yekan", 12.25F);
            ucGroupBox7.Dock = DockStyle.Fill;
            ucGroupBox7.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            ucGroupBox7.HeadHeight = 30;
            ucGroupBox7.IsShowHeader = true;
            ucGroupBox7.Location = new Point(0, 0);
            ucGroupBox7.Margin = new Padding(4, 5, 4, 5);
            ucGroupBox7.Name = "ucGroupBox7";
            ucGroupBox7.RightToLeft = RightToLeft.Yes;
            ucGroupBox7.Size = new Size(500, 175);
            ucGroupBox7.TabIndex = 1072;
            ucGroupBox7.Title = "[تنظیمات سند دریافت]";
            // 
            // frm06_UserKhazaneStatusInfo
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(249, 250, 255);
            ClientSize = new Size(514, 499);
            Controls.Add(pnlKhazaneSetting);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frm06_UserKhazaneStatusInfo";
            FormClosed += frm01_ProductPublicInfo_FormClosed;
            ((System.ComponentModel.ISupportInitialize)TafsilLevelBindingSource).EndInit();
            pnlKhazaneSetting.ResumeLayout(false);
            panel14.ResumeLayout(false);
            panel8.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
