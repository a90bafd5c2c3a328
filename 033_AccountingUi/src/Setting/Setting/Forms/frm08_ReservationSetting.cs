/*
 * Lets the user pick the document status stored in LocalSetting.Reservation.StatusId, from a combo
 * box bound by Id and Name to status records. LoadDataAsync fetches the records first and adds a
 * placeholder entry. It then waits for the window handle and posts the binding and selection to
 * the UI thread. FetchDataAsync copies the selected Id back into the setting. The FormClosed
 * handler calls Dispose(true), and the _isDisposed flag stops the load steps once disposal begins.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Report;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;

namespace AccountingUi.Setting.Setting.Forms;

public partial class frm08_ReservationSetting : frmSettingBaseForm
{
    private bool _isDisposed;
    private System.ComponentModel.IContainer components;
    internal System.Windows.Forms.ComboBox cmbSanadType;
    private System.Windows.Forms.BindingSource SanadStatusReportBindingSource;
    internal System.Windows.Forms.Label label411;
    public new bool IsDisposed => _isDisposed || base.IsDisposed;

    public override async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            // The fetch runs before the handle wait. A null result becomes an empty list, so the
            // placeholder is still added.
            var status = await SanadStatusReportBusiness.GetAllAsync(ContextGuid, Document.Factor, true) ?? [];
            var statusList = status.ToList();
            // The placeholder, carrying Guid.Empty, is added only when no fetched record already
            // has that Guid.
            if (!statusList.Any(q => q.Guid == Guid.Empty))
            {
                statusList.Insert(0, new SanadStatusReportBusiness(ContextGuid) { AsType = Document.NoSanad, Guid = Guid.Empty, Name = PacketParser.Utilities.GetTranslate("<انتخاب نشده>") });

            }

            while (!IsDisposed && !token.IsCancellationRequested)
            {
                if (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    continue;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        // Sorting by Name happens after the insert, so the placeholder lands
                        // wherever its name sorts, not necessarily first.
                        SanadStatusReportBindingSource.DataSource = statusList?.OrderBy(q => q.Name).ToSortableBindingList(token);

                        // A missing or non-positive StatusId leaves the combo box on whichever
                        // item the binding selects first.
                        if ((LocalSetting?.Reservation?.StatusId ?? 0) <= 0)
                        {
                            return;
                        }

                        cmbSanadType.SelectedValue = LocalSetting.Reservation.StatusId;
                    }
                    catch (Exception e)
                    {
                        Serilog.Log.Error(e, "");
                        throw;
                    }

                }));
                break;
            }
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
            throw;
        }
    }

    public override Task FetchDataAsync(CancellationToken token)
    {
        try
        {
            // With nothing selected, the stored StatusId is kept. The cast expects Id to be an
            // int, and any failure is logged and not rethrown.
            if (cmbSanadType.SelectedValue != null)
            {
                LocalSetting.Reservation.StatusId = (int)cmbSanadType.SelectedValue;
            }
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }

        return Task.CompletedTask;
    }


    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }

    public frm08_ReservationSetting(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(contextGuid, setting, cashierSetting)
    {
        InitializeComponent();
    }

    private void frm07_ChequePrint_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.cmbSanadType = new System.Windows.Forms.ComboBox();
        this.SanadStatusReportBindingSource = new System.Windows.Forms.BindingSource(this.components);
        this.label411 = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.SanadStatusReportBindingSource)).BeginInit();
        this.SuspendLayout();
        // 
        // cmbSanadType
        // 
        this.cmbSanadType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.cmbSanadType.Cursor = System.Windows.Forms.Cursors.Hand;
        this.cmbSanadType.DataSource = this.SanadStatusReportBindingSource;
        this.cmbSanadType.DisplayMember = "Name";
        this.cmbSanadType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmbSanadType.Font = new System.Drawing.Font("B Yekan", 9.75F);
        this.cmbSanadType.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.cmbSanadType.FormattingEnabled = true;
        this.cmbSanadType.Location = new System.Drawing.Point(21, 10);
        this.cmbSanadType.Name = "cmbSanadType";
        this.cmbSanadType.Size = new System.Drawing.Size(240, 28);
        this.cmbSanadType.TabIndex = 152;
        this.cmbSanadType.ValueMember = "Id";
        // 
        // SanadStatusReportBindingSource
        // 
        this.SanadStatusReportBindingSource.DataSource = typeof(EntityCache.Business.Report.SanadStatusReportBusiness);
        // 
        // label411
        // 
        this.label411.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.label411.AutoSize = true;
        this.label411.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.label411.Location = new System.Drawing.Point(266, 14);
        this.label411.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label411.Name = "label411";
        this.label411.Size = new System.Drawing.Size(189, 20);
        this.label411.TabIndex = 1062;
        this.label411.Text = "[وضعیت فاکتورها بعد از تسویه میز:]";
        this.label411.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // frm08_ReservationSetting
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
        this.ClientSize = new System.Drawing.Size(457, 47);
        this.Controls.Add(this.label411);
        this.Controls.Add(this.cmbSanadType);
        this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.Name = "frm08_ReservationSetting";
        this.Text = "frm07_ChequePrint";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm07_ChequePrint_FormClosed);
        ((System.ComponentModel.ISupportInitialize)(this.SanadStatusReportBindingSource)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
