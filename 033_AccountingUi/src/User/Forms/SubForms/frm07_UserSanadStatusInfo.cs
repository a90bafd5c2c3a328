/*
 * Lets an administrator pick a user's default document statuses: the status for new accounting
 * documents, the status after an edit, and the status for new cheque documents. LoadDataAsync
 * loads every status report, splits them by document type and hands each list to one picker
 * control, along with the user's saved status id. FetchDataAsync works the other way, copying each
 * picker's StatusId into User.UserAccess. So FetchDataAsync only reflects the user's choice after
 * LoadDataAsync has filled the pickers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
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

namespace AccountingUi.User.Forms.SubForms;

public class frm07_UserSanadStatusInfo : frmUserBaseForm
{
    /// <summary>
    /// Set at the start of Dispose so later calls return early and the load loop stops.
    /// </summary>
    private bool _isDisposed;
    private IContainer components;
    internal BindingSource TafsilLevelBindingSource;
    private Panel pnlSanadSetting;
    private Panel panel16;
    private UcSanadStatusReportUserAccess ucSanadChequeInsert;
    private UcGroupBox ucGroupBox15;
    private Panel panel15;
    private UcSanadStatusReportUserAccess ucSanadAfterEdit;
    private UcSanadStatusReportUserAccess ucSanadInsert;
    private UcGroupBox ucGroupBox14;

    /// <summary>
    /// Hides the base property so the form counts as disposed as soon as its own Dispose has begun,
    /// not only after the base finishes.
    /// </summary>
    public new bool IsDisposed => _isDisposed || base.IsDisposed;

    #region Constructor
    public frm07_UserSanadStatusInfo(string contextGuid, UserAccBusiness user)
        : base(contextGuid)
    {
        // Errors during setup are logged rather than thrown to the caller.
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
    #endregion

    #region BaseForm Overrides

    public override async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            var statues = await SanadStatusReportBusiness.GetAllAsync(ContextGuid, null, true, token);

            // If no statuses come back, both lists stay null and are passed to the pickers as
            // null.
            List<SanadStatusReportBusiness> sanadStatus = statues?.Where(q => q.AsType == Document.Sanad).ToList();
            List<SanadStatusReportBusiness> sanadChequeStatus = statues?.Where(q => q.AsType == Document.Check).ToList();

            // A user with no saved defaults yields null here, and the pickers then get id 0.
            SanadDefaultSanadStatusAccess sanadAccess = User.UserAccess?.ManualSanad?.SanadStatusDefaultAccess;
            SanadChequeDefaultSanadStatusAccess sanadChequeAccess = User.UserAccess?.Check?.SanadStatusDefaultAccess;

            // Fill UI
            while (!IsDisposed && !token.IsCancellationRequested)
            {
                // Controls can only be marshalled to once the window handle exists, so this polls
                // every 100 ms until it does or the load is cancelled.
                if (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    continue;
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                // Posts the fill to the UI thread without waiting for it, since this method may be
                // running on a worker thread.
                BeginInvoke(new Action(() =>
                {
                    // Checked again because the form may have closed between posting and running.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Each picker starts on its own task without being awaited, so the three
                        // fill in any order.
                        Task.Run(() => ucSanadInsert.InitAsync(ContextGuid, ((BaseDefaultSanadStatusAccess)sanadAccess)?.InsertFromAccounting ?? 0, sanadStatus));
                        Task.Run(() => ucSanadAfterEdit.InitAsync(ContextGuid, ((BaseDefaultSanadStatusAccess)sanadAccess)?.StatusAfterEdit ?? 0, sanadStatus));
                        Task.Run(() => ucSanadChequeInsert.InitAsync(ContextGuid, sanadChequeAccess?.InsertFromAccounting ?? 0, sanadChequeStatus));
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));

                // One successful post is enough, so the loop ends here.
                break;
            }
        }
        catch (OperationCanceledException){}
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    public override Task FetchDataAsync(CancellationToken token)
    {
        try
        {
            ManualSanadAccess sa = User.UserAccess.ManualSanad;
            // Creates an empty defaults object the first time, so the casts below never cast null.
            sa.SanadStatusDefaultAccess ??= new SanadDefaultSanadStatusAccess();
            ((BaseDefaultSanadStatusAccess)User.UserAccess.ManualSanad.SanadStatusDefaultAccess).InsertFromAccounting = ucSanadInsert.StatusId;
            ((BaseDefaultSanadStatusAccess)User.UserAccess.ManualSanad.SanadStatusDefaultAccess).StatusAfterEdit = ucSanadAfterEdit.StatusId;

            CheckAccess ca = User.UserAccess.Check;
            // Same for cheques; e.g. a picker with StatusId 5 stores 5 as the cheque insert
            // status.
            ca.SanadStatusDefaultAccess ??= new SanadChequeDefaultSanadStatusAccess();
            User.UserAccess.Check.SanadStatusDefaultAccess.InsertFromAccounting = ucSanadChequeInsert.StatusId;
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }

        return Task.CompletedTask;
    }
    #endregion

    #region Dispose
    protected override void Dispose(bool disposing)
    {
        try
        {
            // Guards against a second call, such as FormClosed running after an earlier Dispose.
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
    #endregion

    #region Event

    /// <summary>
    /// Disposes the form as soon as it closes.
    /// </summary>
    private void frm01_ProductPublicInfo_FormClosed(object? sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }
    #endregion

    #region Designer
    private void InitializeComponent()
    {
        components = new Container();
        TafsilLevelBindingSource = new BindingSource(components);
        pnlSanadSetting = new Panel();
        panel16 = new Panel();
        ucSanadChequeInsert = new UcSanadStatusReportUserAccess();
        ucGroupBox15 = new UcGroupBox();
        panel15 = new Panel();
        ucSanadAfterEdit = new UcSanadStatusReportUserAccess();
        ucSanadInsert = new UcSanadStatusReportUserAccess();
        ucGroupBox14 = new UcGroupBox();
        ((ISupportInitialize)TafsilLevelBindingSource).BeginInit();
        pnlSanadSetting.SuspendLayout();
        panel16.SuspendLayout();
        panel15.SuspendLayout();
        SuspendLayout();
        // 
        // TafsilLevelBindingSource
        // 
        TafsilLevelBindingSource.DataSource = typeof(TafsilGroupBusiness);
        // 
        // pnlSanadSetting
        // 
        pnlSanadSetting.Controls.Add(panel16);
        pnlSanadSetting.Controls.Add(panel15);
        pnlSanadSetting.Dock = DockStyle.Fill;
        pnlSanadSetting.Location = new Point(0, 0);
        pnlSanadSetting.Name = "pnlSanadSetting";
        pnlSanadSetting.Size = new Size(514, 499);
        pnlSanadSetting.TabIndex = 226;
        // 
        // panel16
        // 
        panel16.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        panel16.Controls.Add(ucSanadChequeInsert);
        panel16.Controls.Add(ucGroupBox15);
        panel16.Location = new Point(7, 128);
        panel16.Name = "panel16";
        panel16.Size = new Size(498, 79);
        panel16.TabIndex = 1082;
        // 
        // ucSanadChequeInsert
        // 
        ucSanadChequeInsert.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ucSanadChequeInsert.BackColor = Color.Transparent;
        ucSanadChequeInsert.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        ucSanadChequeInsert.Location = new Point(4, 35);
        ucSanadChequeInsert.Margin = new Padding(4, 5, 4, 5);
        ucSanadChequeInsert.Name = "ucSanadChequeInsert";
        ucSanadChequeInsert.RightToLeft = RightToLeft.Yes;
        ucSanadChequeInsert.Size = new Size(482, 32);
        ucSanadChequeInsert.TabIndex = 1073;
        ucSanadChequeInsert.Title = "[وضعیت اولیه ثبت]";
        // 
        // ucGroupBox15
        // 
        ucGroupBox15.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ucGroupBox15.BackColor = Color.Transparent;
        ucGroupBox15.DisplayFont = new Font("B Yekan", 12.25f);
        ucGroupBox15.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        ucGroupBox15.HeadHeight = 30;
        ucGroupBox15.IsShowHeader = true;
        ucGroupBox15.Location = new Point(0, 0);
        ucGroupBox15.Margin = new Padding(4, 5, 4, 5);
        ucGroupBox15.Name = "ucGroupBox15";
        ucGroupBox15.RightToLeft = RightToLeft.Yes;
        ucGroupBox15.Size = new Size(498, 79);
        ucGroupBox15.TabIndex = 1072;
        ucGroupBox15.Title = "[تنظیمات سند چک ها]";
        // 
        // panel15
        // 
        panel15.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        panel15.Controls.Add(ucSanadAfterEdit);
        panel15.Controls.Add(ucSanadInsert);
        panel15.Controls.Add(ucGroupBox14);
        panel15.Location = new Point(7, 8);
        panel15.Name = "panel15";
        panel15.Size = new Size(498, 118);
        panel15.TabIndex = 1081;
        // 
        // ucSanadAfterEdit
        // 
        ucSanadAfterEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ucSanadAfterEdit.BackColor = Color.Transparent;
        ucSanadAfterEdit.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        ucSanadAfterEdit.Location = new Point(4, 69);
        ucSanadAfterEdit.Margin = new Padding(4, 5, 4, 5);
        ucSanadAfterEdit.Name = "ucSanadAfterEdit";
        ucSanadAfterEdit.RightToLeft = RightToLeft.Yes;
        ucSanadAfterEdit.Size = new Size(482, 32);
        ucSanadAfterEdit.TabIndex = 1075;
        ucSanadAfterEdit.Title = "[وضعیت پس از ویرایش]";
        // 
        // ucSanadInsert
        // 
        ucSanadInsert.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ucSanadInsert.BackColor = Color.Transparent;
        ucSanadInsert.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        ucSanadInsert.Location = new Point(4, 36);
        ucSanadInsert.Margin = new Padding(4, 5, 4, 5);
        ucSanadInsert.Name = "ucSanadInsert";
        ucSanadInsert.RightToLeft = RightToLeft.Yes;
        ucSanadInsert.Size = new Size(482, 32);
        ucSanadInsert.TabIndex = 1073;
        ucSanadInsert.Title = "[وضعیت اولیه ثبت]";
        // 
        // ucGroupBox14
        // 
        ucGroupBox14.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ucGroupBox14.BackColor = Color.Transparent;
        ucGroupBox14.DisplayFont = new Font("B Yekan", 12.25f);
        ucGroupBox14.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        ucGroupBox14.HeadHeight = 30;
        ucGroupBox14.IsShowHeader = true;
        ucGroupBox14.Location = new Point(0, 0);
        ucGroupBox14.Margin = new Padding(4, 5, 4, 5);
        ucGroupBox14.Name = "ucGroupBox14";
        ucGroupBox14.RightToLeft = RightToLeft.Yes;
        ucGroupBox14.Size = new Size(498, 118);
        ucGroupBox14.TabIndex = 1072;
        ucGroupBox14.Title = "[تنظیمات سند حسابداری]";
        // 
        // frm07_UserSanadStatusInfo
        // 
        AutoScaleDimensions = new SizeF(8f, 20f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(249, 250, 255);
        ClientSize = new Size(514, 499);
        Controls.Add(pnlSanadSetting);
        Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        FormBorderStyle = FormBorderStyle.None;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frm07_UserSanadStatusInfo";
        FormClosed += frm01_ProductPublicInfo_FormClosed;
        ((ISupportInitialize)TafsilLevelBindingSource).EndInit();
        pnlSanadSetting.ResumeLayout(false);
        panel16.ResumeLayout(false);
        panel15.ResumeLayout(false);
        ResumeLayout(false);
    }
    #endregion
}
