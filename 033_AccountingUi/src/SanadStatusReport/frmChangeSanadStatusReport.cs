/*
 * A small dialog in which the user picks one status for a document type; after OK the choice is
 * read back through StatusId. The constructor starts SetDataAsync on a thread-pool task. That task
 * loads the statuses, waits until the window handle exists and binds them to the combo box on the
 * UI thread through BeginInvoke. The confirm button stores the selected Id and closes with OK.
 * Escape and F5 are routed to the cancel and confirm buttons. Dispose sets a flag that the
 * background load checks, so the load stops once the form is gone.
 */
using EntityCache.Business.Report;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser.Entities;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SanadStatusReport;

public partial class frmChangeSanadStatusReport : AccountingBaseForm
{
    #region Constructor

    public frmChangeSanadStatusReport(string contextGuid, Document asType) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            AsType = asType;
            // Not awaited: the constructor returns at once, and SetDataAsync logs its own
            // failures. No token is passed, so only disposal stops the load.
            Task.Run(() => SetDataAsync());
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion

    #region Implementation

    private bool _isDisposed;
    /// <summary>
    /// Declared with new, so only callers that hold this type see the flag that Dispose sets.
    /// </summary>
    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    public int? StatusId { get; private set; }

    public Document AsType { get; private set; }

    private async Task SetDataAsync(CancellationToken token = default)
    {
        try
        {
            var _sanadList =
                await SanadStatusReportBusiness.GetAllAsync(ContextGuid, AsType, ENAction.List, true, token);

            // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
            // exists and gives up if the form is disposed meanwhile.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            //اگر فقط یک مورد در استخر باشد
            if (_sanadList?.Any() != true) return;
            // With zero or one status the binding is never replaced, so the combo offers nothing
            // to pick.
            if (_sanadList?.Count() <= 1) return;

            var sanadStatusList = _sanadList?.ToSortableBindingList(token);

            BeginInvoke(new Action(() =>
            {
                try
                {
                    // Checked again on the UI thread, because the form may close between queuing
                    // this delegate and running it.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    StatusBindingSource.DataSource = sanadStatusList?.OrderBy(q => q.Id);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion

    #region Events

    private void btn_cancel_OnClick(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void btnSabt_OnClick(object sender, EventArgs e)
    {
        try
        {
            // Because ValueMember is Id, SelectedValue carries the status Id, which is unboxed as
            // int here.
            if (cmbSanadType.SelectedValue == null)
                StatusId = null;
            else
                StatusId = (int)cmbSanadType.SelectedValue;

            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void frmChangeSanadStatusReport_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    btn_cancel.PerformClick();
                    break;
                case Keys.F5:
                    btnSabt.PerformClick();
                    break;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #endregion

    #region Designer

    protected override void Dispose(bool disposing)
    {
        try
        {
            // A second call returns early; the flag is also what IsDisposed and the background
            // load observe.
            if (_isDisposed) return;
            _isDisposed = true;

            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private IContainer components;

    private DevComponents.DotNetBar.PanelEx pnlPublicInfoMaster;
    internal ComboBox cmbSanadType;
    internal Label label6;
    private UcButtons btnSabt;
    private UcButtons btn_cancel;
    private BindingSource StatusBindingSource;


    /// <summary>
    /// The combo shows each status Name and yields its Id through StatusBindingSource, which
    /// SetDataAsync later points at the list sorted by Id.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        pnlPublicInfoMaster = new DevComponents.DotNetBar.PanelEx();
        cmbSanadType = new ComboBox();
        StatusBindingSource = new BindingSource(components);
        label6 = new Label();
        btnSabt = new UcButtons();
        btn_cancel = new UcButtons();
        ((Control)pnlPublicInfoMaster).SuspendLayout();
        ((ISupportInitialize)StatusBindingSource).BeginInit();
        ((Form)this).SuspendLayout();
        pnlPublicInfoMaster.CanvasColor = System.Drawing.Color.Transparent;
        ((Control)pnlPublicInfoMaster).Controls.Add((Control)(object)cmbSanadType);
        ((Control)pnlPublicInfoMaster).Controls.Add((Control)(object)label6);
        pnlPublicInfoMaster.DisabledBackColor = System.Drawing.Color.Empty;
        ((Control)pnlPublicInfoMaster).Location = new Point(6, 6);
        ((Control)pnlPublicInfoMaster).Margin = new Padding(4, 5, 4, 5);
        ((Control)pnlPublicInfoMaster).Name = "pnlPublicInfoMaster";
        ((Control)pnlPublicInfoMaster).Size = new System.Drawing.Size(298, 55);
        pnlPublicInfoMaster.Style.BackColor1.Color = System.Drawing.Color.White;
        pnlPublicInfoMaster.Style.BackColor2.Color = System.Drawing.Color.White;
        pnlPublicInfoMaster.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        pnlPublicInfoMaster.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
        pnlPublicInfoMaster.Style.BorderWidth = 2;
        pnlPublicInfoMaster.Style.CornerDiameter = 10;
        pnlPublicInfoMaster.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
        ((Control)pnlPublicInfoMaster).TabIndex = 4;
        ((ListControl)cmbSanadType).Cursor = Cursors.Hand;
        ((ListControl)cmbSanadType).DataSource = StatusBindingSource;
        cmbSanadType.DisplayMember = "Name";
        cmbSanadType.DropDownStyle = ComboBoxStyle.DropDownList;
        ((Control)cmbSanadType).Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
        ((ComboBox)cmbSanadType).FormattingEnabled = true;
        ((Control)cmbSanadType).Location = new Point(28, 12);
        ((Control)cmbSanadType).Name = "cmbSanadType";
        ((Control)cmbSanadType).Size = new System.Drawing.Size(194, 26);
        ((Control)cmbSanadType).TabIndex = 1;
        cmbSanadType.ValueMember = "Id";
        StatusBindingSource.DataSource = typeof(SanadStatusReportBusiness);
        label6.AutoSize = true;
        label6.BackColor = System.Drawing.Color.Transparent;
        label6.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, FontStyle.Bold);
        ((Control)label6).Location = new Point(228, 15);
        ((Control)label6).Name = "label6";
        ((Control)label6).Size = new System.Drawing.Size(63, 18);
        ((Control)label6).TabIndex = 72;
        label6.Text = "[وضعیت:]";
        label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        ((Control)btnSabt).BackColor = System.Drawing.Color.Transparent;
        btnSabt.CornerType = EnButtonCornerType.Top;
        ((Control)btnSabt).Cursor = Cursors.Hand;
        btnSabt.DisplayText = "[تایید (F5)]";
        ((Control)btnSabt).Font = new System.Drawing.Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        btnSabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        btnSabt.IsShowMoreDetails = false;
        ((Control)btnSabt).Location = new Point(6, 71);
        ((Control)btnSabt).Margin = new Padding(4, 5, 4, 5);
        ((Control)btnSabt).Name = "btnSabt";
        ((Control)btnSabt).RightToLeft = RightToLeft.Yes;
        ((Control)btnSabt).Size = new System.Drawing.Size(298, 30);
        ((Control)btnSabt).TabIndex = 155;
        btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        btnSabt.Type = EnButtonType.Ok;
        btnSabt.OnClick += btnSabt_OnClick;
        ((Control)btn_cancel).BackColor = System.Drawing.Color.Transparent;
        btn_cancel.CornerType = EnButtonCornerType.Top;
        ((Control)btn_cancel).Cursor = Cursors.Hand;
        btn_cancel.DisplayText = "[انصراف (Esc)]";
        ((Control)btn_cancel).Font = new System.Drawing.Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        btn_cancel.IsShowMoreDetails = false;
        ((Control)btn_cancel).Location = new Point(6, 111);
        ((Control)btn_cancel).Margin = new Padding(4, 5, 4, 5);
        ((Control)btn_cancel).Name = "btn_cancel";
        ((Control)btn_cancel).RightToLeft = RightToLeft.Yes;
        ((Control)btn_cancel).Size = new System.Drawing.Size(298, 30);
        ((Control)btn_cancel).TabIndex = 156;
        btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        btn_cancel.Type = EnButtonType.Back;
        btn_cancel.OnClick += btn_cancel_OnClick;
        ((ContainerControl)this).AutoScaleDimensions = new System.Drawing.SizeF(8f, 20f);
        ((ContainerControl)this).AutoScaleMode = AutoScaleMode.Font;
        ((Form)this).ClientSize = new System.Drawing.Size(309, 152);
        ((Control)this).Controls.Add((Control)(object)btnSabt);
        ((Control)this).Controls.Add((Control)(object)btn_cancel);
        ((Control)this).Controls.Add((Control)pnlPublicInfoMaster);
        ((Control)this).Font = new System.Drawing.Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        ((Form)this).FormBorderStyle = FormBorderStyle.FixedSingle;
        ((Form)this).Margin = new Padding(4, 5, 4, 5);
        ((Form)this).MaximizeBox = false;
        ((Form)this).MinimizeBox = false;
        ((Control)this).Name = "frmChangeSanadStatusReport";
        ((Form)this).StartPosition = FormStartPosition.CenterScreen;
        ((Form)this).Text = "[تغییر وضعیت سند]";
        ((Control)this).KeyDown += frmChangeSanadStatusReport_KeyDown;
        ((Control)pnlPublicInfoMaster).ResumeLayout(false);
        ((Control)pnlPublicInfoMaster).PerformLayout();
        ((ISupportInitialize)StatusBindingSource).EndInit();
        ((Form)this).ResumeLayout(false);
    }

    #endregion
}
