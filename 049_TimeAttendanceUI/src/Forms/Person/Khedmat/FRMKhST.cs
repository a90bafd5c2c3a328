/*
 * Provides a dialog that adds or edits one Per_Khedmat record, which has a name and a description.
 * The constructor without an ID builds an empty record, and the one with an ID loads the record
 * asynchronously and then copies it into the text boxes on the UI thread. Register copies the
 * trimmed text back into the shared _cls record, requires a name, saves the record and closes the
 * form with OK. _loadDataToken holds the current load or save cancellation source, and Dispose
 * cancels it.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Utility;
using TimeAttendanceUI.Properties;

namespace TimeAttendanceUI.Forms.Person.Khedmat;

public class FRMKhST : CacheBaseForm, IHasContext
{
    /// <summary>
    /// Holds the record being edited; it is filled by LoadDataAsync and read by FillForm, GetData
    /// and the save.
    /// </summary>
    private TimeAttendanceDAL.Dal.DALNENORPerson.Per_Khedmat _cls;
    /// <summary>
    /// Each new load or save replaces this source after cancelling the previous one, so only the
    /// latest operation keeps a live token.
    /// </summary>
    private CancellationTokenSource _loadDataToken;
    private bool _isDisposed;
    private System.ComponentModel.IContainer components;
    internal DevComponents.DotNetBar.PanelEx PanelEx1;
    internal DevComponents.DotNetBar.ButtonX BtnRegister;
    internal DevComponents.DotNetBar.ButtonX Btncancela;
    internal DevComponents.DotNetBar.PanelEx PanelEx2;
    internal DevComponents.DotNetBar.Controls.TextBoxX TxtDesc;
    internal DevComponents.DotNetBar.LabelX labelX2;
    internal DevComponents.DotNetBar.Controls.TextBoxX TxtType;
    internal DevComponents.DotNetBar.LabelX LabelX1;

    public bool IsDisposed => _isDisposed || base.IsDisposed;

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Repeated Dispose calls return here, so the token and components are released once.
            if (_isDisposed)
                return;
            _isDisposed = true;
            _loadDataToken?.Cancel();
            _loadDataToken?.Dispose();
            _loadDataToken = null;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public FRMKhST(string contextGuid)
        : base(contextGuid, false)
    {
        InitializeComponent();
        try
        {
            // A pending load is cancelled before a new one starts.
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            new Waiter("بارگذاری داده", this, LoadDataAsync(0, token), false);
            Text = @"افزودن وضعیت خدمت";
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    public FRMKhST(string contextGuid, short ID)
        : base(contextGuid, false)
    {
        InitializeComponent();
        try
        {
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            var loadTask = LoadDataAsync(ID, token);
            new Waiter("بارگذاری داده", this, loadTask, false);
            // FillForm must not run before _cls is loaded, so it is chained to the load task. It
            // is marshalled to the UI thread because it writes to controls. It is skipped if the
            // load does not complete normally or the token is cancelled first.
            loadTask.ContinueWith(_ => FillForm(), token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
            Text = @"ویرایش وضعیت خدمت";
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// An ID above zero fetches that record, and any other value, including 0 from the add
    /// constructor, creates a new empty one. A cancellation ends the method quietly, and other
    /// errors are only logged.
    /// </summary>
    private async Task LoadDataAsync(short khedmatId, CancellationToken token)
    {
        try
        {
            if (khedmatId > 0)
            {
                _cls = await TimeAttendanceDAL.Dal.DALNENORPerson.Per_Khedmat.GetAsync(ContextGuid, khedmatId, token);
            }
            else
            {
                _cls = new TimeAttendanceDAL.Dal.DALNENORPerson.Per_Khedmat(ContextGuid);
            }

        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    void FillForm()
    {
        try
        {
            TxtType.Text = _cls.Name;
            TxtDesc.Text = _cls.Desc;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    void GetData()
    {
        try
        {
            // Text is trimmed and then passed through FixString before it is stored.
            _cls.Name = PacketParser.Text.FixString(TxtType.Text.Trim());
            _cls.Desc = PacketParser.Text.FixString(TxtDesc.Text.Trim());
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    bool CheckValid()
    {
        // Only the name box is required; the description may be empty.
        return TxtType.Text != "";
    }

    private async void BtnRegister_Click(object sender, EventArgs e)
    {
        // Returns early when the button is hidden or disabled, so an F5 press routed through
        // PerformClick cannot save in that state.
        if (!BtnRegister.Visible || !BtnRegister.Enabled) return;
        try
        {
            GetData();
            if (!CheckValid())
            {
                Utility.MessageBoxShowError("لطفا وضعیت خدمت را پر کنید", ContextGuid);
                TxtType.Focus();
                return;
            }
            // Creating a new source cancels any load still running, which also drops its pending
            // FillForm continuation.
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            // A false result from SaveAsync keeps the form open so the user can retry.
            if (!await _cls.SaveAsync(token))
                return;
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    private void Btncancela_Click(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    private void FRMKhST_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                // Enter moves focus forward like Tab; this works because KeyPreview lets the form
                // see keys before the focused control.
                case Keys.Return:
                    {
                        e.Handled = true;
                        SelectNextControl(ActiveControl, true, true, true, true);
                        break;
                    }
                case Keys.F5:
                    {
                        e.Handled = true;
                        BtnRegister.PerformClick();
                        break;
                    }
                case Keys.Escape:
                    {
                        e.Handled = true;
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                    }
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    private void FRMKhST_Load(object sender, EventArgs e)
    {
        TxtType.Focus();
    }

    /// <summary>
    /// Both text boxes share this handler and TxtType_Leave, so the focused box is highlighted and
    /// its text selected.
    /// </summary>
    private void TxtType_Enter(object sender, EventArgs e)
    {
        try
        {
            ((TextBox)sender).SelectAll();
            ((TextBox)sender).BackColor = Color.Yellow;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }
    private void TxtType_Leave(object sender, EventArgs e)
    {
        try
        {
            ((TextBox)sender).BackColor = Color.White;
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// This method also wires the Click, Enter, Leave, Load and KeyDown handlers, and it sets
    /// KeyPreview, which FRMKhST_KeyDown depends on.
    /// </summary>
    private void InitializeComponent()
    {
        this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
        this.BtnRegister = new DevComponents.DotNetBar.ButtonX();
        this.Btncancela = new DevComponents.DotNetBar.ButtonX();
        this.PanelEx2 = new DevComponents.DotNetBar.PanelEx();
        this.TxtDesc = new DevComponents.DotNetBar.Controls.TextBoxX();
        this.labelX2 = new DevComponents.DotNetBar.LabelX();
        this.TxtType = new DevComponents.DotNetBar.Controls.TextBoxX();
        this.LabelX1 = new DevComponents.DotNetBar.LabelX();
        this.PanelEx1.SuspendLayout();
        this.PanelEx2.SuspendLayout();
        this.SuspendLayout();
        // 
        // PanelEx1
        // 
        this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
        this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
        this.PanelEx1.Controls.Add(this.BtnRegister);
        this.PanelEx1.Controls.Add(this.Btncancela);
        this.PanelEx1.Controls.Add(this.PanelEx2);
        this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.PanelEx1.Location = new System.Drawing.Point(0, 0);
        this.PanelEx1.Name = "PanelEx1";
        this.PanelEx1.Size = new System.Drawing.Size(378, 158);
        this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
        this.PanelEx1.Style.BackColor1.Color = System.Drawing.Color.SteelBlue;
        this.PanelEx1.Style.BackColor2.Color = System.Drawing.Color.LightSteelBlue;
        this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.PanelEx1.Style.GradientAngle = 90;
        this.PanelEx1.TabIndex = 2;
        // 
        // BtnRegister
        // 
        this.BtnRegister.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BtnRegister.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.BtnRegister.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.BtnRegister.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.BtnRegister.Image = Resources.accept;
        this.BtnRegister.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
        this.BtnRegister.Location = new System.Drawing.Point(118, 113);
        this.BtnRegister.Name = "BtnRegister";
        this.BtnRegister.Size = new System.Drawing.Size(106, 33);
        this.BtnRegister.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.BtnRegister.TabIndex = 1;
        this.BtnRegister.Text = "ثبت(F5)";
        this.BtnRegister.Click += new System.EventHandler(this.BtnRegister_Click);
        // 
        // Btncancela
        // 
        this.Btncancela.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.Btncancela.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        this.Btncancela.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.Btncancela.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.Btncancela.Image = Resources.stop1;
        this.Btncancela.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
        this.Btncancela.Location = new System.Drawing.Point(3, 113);
        this.Btncancela.Name = "Btncancela";
        this.Btncancela.Size = new System.Drawing.Size(106, 33);
        this.Btncancela.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.Btncancela.TabIndex = 2;
        this.Btncancela.TabStop = false;
        this.Btncancela.Text = "لغـو(Esc)";
        this.Btncancela.Click += new System.EventHandler(this.Btncancela_Click);
        // 
        // PanelEx2
        // 
        this.PanelEx2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.PanelEx2.CanvasColor = System.Drawing.SystemColors.Control;
        this.PanelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.PanelEx2.Controls.Add(this.TxtDesc);
        this.PanelEx2.Controls.Add(this.labelX2);
        this.PanelEx2.Controls.Add(this.TxtType);
        this.PanelEx2.Controls.Add(this.LabelX1);
        this.PanelEx2.Location = new System.Drawing.Point(3, 12);
        this.PanelEx2.Name = "PanelEx2";
        this.PanelEx2.Size = new System.Drawing.Size(369, 95);
        this.PanelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
        this.PanelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.PanelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.PanelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.PanelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.PanelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.PanelEx2.Style.GradientAngle = 90;
        this.PanelEx2.TabIndex = 0;
        // 
        // TxtDesc
        // 
        this.TxtDesc.Border.Class = "TextBoxBorder";
        this.TxtDesc.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtDesc.Location = new System.Drawing.Point(9, 41);
        this.TxtDesc.Multiline = true;
        this.TxtDesc.Name = "TxtDesc";
        this.TxtDesc.Size = new System.Drawing.Size(256, 40);
        this.TxtDesc.TabIndex = 3;
        this.TxtDesc.Leave += new System.EventHandler(this.TxtType_Leave);
        this.TxtDesc.Enter += new System.EventHandler(this.TxtType_Enter);
        // 
        // labelX2
        // 
        this.labelX2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.labelX2.BackgroundStyle.Class = "";
        this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.labelX2.Location = new System.Drawing.Point(276, 38);
        this.labelX2.Name = "labelX2";
        this.labelX2.Size = new System.Drawing.Size(72, 23);
        this.labelX2.TabIndex = 2;
        this.labelX2.Text = "توضیحات :";
        this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // TxtType
        // 
        this.TxtType.Border.Class = "TextBoxBorder";
        this.TxtType.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtType.Location = new System.Drawing.Point(115, 15);
        this.TxtType.Name = "TxtType";
        this.TxtType.Size = new System.Drawing.Size(150, 21);
        this.TxtType.TabIndex = 1;
        this.TxtType.Leave += new System.EventHandler(this.TxtType_Leave);
        this.TxtType.Enter += new System.EventHandler(this.TxtType_Enter);
        // 
        // LabelX1
        // 
        this.LabelX1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LabelX1.BackgroundStyle.Class = "";
        this.LabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LabelX1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.LabelX1.Location = new System.Drawing.Point(276, 14);
        this.LabelX1.Name = "LabelX1";
        this.LabelX1.Size = new System.Drawing.Size(87, 23);
        this.LabelX1.TabIndex = 0;
        this.LabelX1.Text = "وضعیت خدمت :";
        this.LabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // FRMKhST
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(378, 158);
        this.Controls.Add(this.PanelEx1);
        this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MaximumSize = new System.Drawing.Size(384, 186);
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(384, 186);
        this.Name = "FRMKhST";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "FRMKhST";
        this.Load += new System.EventHandler(this.FRMKhST_Load);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMKhST_KeyDown);
        this.PanelEx1.ResumeLayout(false);
        this.PanelEx2.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
