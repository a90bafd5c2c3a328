using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Aghsat;

[DesignerGenerated]
public partial class FRMAghsatPrint : AccountingBaseForm
{
    private int _refrencedId;

    private bool _isDisposed;

    private Container components = null;

    internal Button BTN8CM;

    internal Button BTNA5;

    internal Button BTNA4;

    internal DevComponents.DotNetBar.PanelEx PanelEx1;

    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public FRMAghsatPrint(string contextGuid, int refId)
        : base(contextGuid)
    {
        InitializeComponent();
        _refrencedId = refId;
    }

    public async void BTNA4_Click(object sender, EventArgs e)
    {
        try
        {
            await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);
            PrintV6.ReportGenerator reportGenerator = await PrintV6.ReportGenerator.GetFactoryAsync(ContextGuid, StiType.MonthSaveAndContract, ENPrintType.AllA4Printers);
            reportGenerator.RefrenceId = _refrencedId;
            await reportGenerator.PrintAsync(this);
            base.DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public async void BTNA5_Click(object sender, EventArgs e)
    {
        try
        {
            await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);
            PrintV6.ReportGenerator reportGenerator = await PrintV6.ReportGenerator.GetFactoryAsync(ContextGuid, StiType.MonthSaveAndContract, ENPrintType.A5);
            reportGenerator.RefrenceId = _refrencedId;
            await reportGenerator.PrintAsync(this);
            base.DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public async void BTN8CM_Click(object sender, EventArgs e)
    {
        try
        {
            await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);
            PrintV6.ReportGenerator reportGenerator = await PrintV6.ReportGenerator.GetFactoryAsync(ContextGuid, StiType.MonthSaveAndContract, ENPrintType.Thermal);
            reportGenerator.RefrenceId = _refrencedId;
            await reportGenerator.PrintAsync(this);
            base.DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void FRMAghsatPrint_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose();
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        BTN8CM = new System.Windows.Forms.Button();
        BTNA5 = new System.Windows.Forms.Button();
        BTNA4 = new System.Windows.Forms.Button();
        PanelEx1 = new DevComponents.DotNetBar.PanelEx();
        PanelEx1.SuspendLayout();
        SuspendLayout();
        BTN8CM.Location = new System.Drawing.Point(14, 123);
        BTN8CM.Name = "BTN8CM";
        BTN8CM.Size = new System.Drawing.Size(258, 47);
        BTN8CM.TabIndex = 5;
        BTN8CM.Text = "[چاپ حرارتی 8 سانت]";
        BTN8CM.UseVisualStyleBackColor = true;
        BTN8CM.Click += new System.EventHandler(BTN8CM_Click);
        BTNA5.Location = new System.Drawing.Point(12, 70);
        BTNA5.Name = "BTNA5";
        BTNA5.Size = new System.Drawing.Size(260, 47);
        BTNA5.TabIndex = 4;
        BTNA5.Text = "[جـــــــاپ A5]";
        BTNA5.UseVisualStyleBackColor = true;
        BTNA5.Click += new System.EventHandler(BTNA5_Click);
        BTNA4.Location = new System.Drawing.Point(12, 16);
        BTNA4.Name = "BTNA4";
        BTNA4.Size = new System.Drawing.Size(258, 47);
        BTNA4.TabIndex = 3;
        BTNA4.Text = "[چــــــاپ A4]";
        BTNA4.UseVisualStyleBackColor = true;
        BTNA4.Click += new System.EventHandler(BTNA4_Click);
        PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
        PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        PanelEx1.Controls.Add(BTN8CM);
        PanelEx1.Controls.Add(BTNA4);
        PanelEx1.Controls.Add(BTNA5);
        PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
        PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
        PanelEx1.Location = new System.Drawing.Point(0, 0);
        PanelEx1.Name = "PanelEx1";
        PanelEx1.Size = new System.Drawing.Size(283, 190);
        PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
        PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        PanelEx1.Style.GradientAngle = 90;
        PanelEx1.TabIndex = 36;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(283, 190);
        Controls.Add(PanelEx1);
        Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FRMAghsatPrint";
        RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "[چاپ]";
        FormClosed += new System.Windows.Forms.FormClosedEventHandler(FRMAghsatPrint_FormClosed);
        PanelEx1.ResumeLayout(false);
        ResumeLayout(false);
    }
}
