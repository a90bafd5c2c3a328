/*
 * A borderless, centered dialog for picking a reception type: the BTNNaghd button stores
 * ReceptionType.Sandogh and BTNPOS stores ReceptionType.Bank. Either button then closes the form
 * with DialogResult.OK so the caller can read Type. With KeyPreview on, K and F press those
 * buttons and Escape closes with Cancel. The form disposes itself when it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;

namespace AccountingUi.factor;

public class SellSelectReceptionType : AccountingBaseForm
{
    /// <summary>
    /// Keeps the enum default until a button is clicked, so check DialogResult before trusting
    /// Type.
    /// </summary>
    private ReceptionType _type;
    private bool _isDisposed;
    private Container components;
    internal Button BTNNaghd;
    internal Button BTNPOS;
    internal PanelEx PanelEx1;

    public ReceptionType Type => _type;
    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Makes Dispose run once, since FormClosed calls it too.
            if (_isDisposed) return;
            _isDisposed = true;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception,"");
        }
    }

    public SellSelectReceptionType(string contextGuid):base(contextGuid)
    {
        InitializeComponent();
    }

    private void FRMReception_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Form-level key handling works because KeyPreview is set in InitializeComponent.
            if (e.KeyCode == Keys.K)
                BTNNaghd.PerformClick();
            else if (e.KeyCode == Keys.F)
                BTNPOS.PerformClick();
            else if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception,"");
        }
    }

    private void BTNNaghd_Click(object sender, EventArgs e)
    {
        try
        {
            _type = ReceptionType.Sandogh;
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception,"");
        }
    }

    private void BTNPOS_Click(object sender, EventArgs e)
    {
        try
        {
            _type = ReceptionType.Bank;
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception,"");
        }
    }

    private void SellSelectReceptionType_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Type stays readable after this because it is a plain field.
        Dispose(true);
    }

    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
        BTNNaghd = new Button();
        BTNPOS = new Button();
        PanelEx1 = new PanelEx();
        PanelEx1.SuspendLayout();
        SuspendLayout();
        // 
        // BTNNaghd
        // 
        BTNNaghd.Location = new Point(18, 18);
        BTNNaghd.Margin = new Padding(4, 5, 4, 5);
        BTNNaghd.Name = "BTNNaghd";
        BTNNaghd.Size = new Size(390, 92);
        BTNNaghd.TabIndex = 0;
        BTNNaghd.Text = "[&نقدی به صندوق]";
        BTNNaghd.UseVisualStyleBackColor = true;
        BTNNaghd.Click += BTNNaghd_Click;
        // 
        // BTNPOS
        // 
        BTNPOS.Location = new Point(18, 120);
        BTNPOS.Margin = new Padding(4, 5, 4, 5);
        BTNPOS.Name = "BTNPOS";
        BTNPOS.Size = new Size(390, 92);
        BTNPOS.TabIndex = 1;
        BTNPOS.Text = "[دستگاه کارت خوان &بانکی]";
        BTNPOS.UseVisualStyleBackColor = true;
        BTNPOS.Click += BTNPOS_Click;
        // 
        // PanelEx1
        // 
        PanelEx1.CanvasColor = SystemColors.Control;
        PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
        PanelEx1.Controls.Add(BTNPOS);
        PanelEx1.Controls.Add(BTNNaghd);
        PanelEx1.DisabledBackColor = Color.Empty;
        PanelEx1.Dock = DockStyle.Fill;
        PanelEx1.Location = new Point(0, 0);
        PanelEx1.Margin = new Padding(4, 5, 4, 5);
        PanelEx1.Name = "PanelEx1";
        PanelEx1.Size = new Size(426, 232);
        PanelEx1.Style.Alignment = StringAlignment.Center;
        PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
        PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
        PanelEx1.Style.Border = eBorderType.SingleLine;
        PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
        PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
        PanelEx1.Style.GradientAngle = 90;
        PanelEx1.TabIndex = 2;
        // 
        // SellSelectReceptionType
        // 
        AutoScaleDimensions = new SizeF(9f, 20f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(426, 232);
        Controls.Add(PanelEx1);
        FormBorderStyle = FormBorderStyle.None;
        KeyPreview = true;
        Margin = new Padding(4, 5, 4, 5);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "SellSelectReceptionType";
        RightToLeft = RightToLeft.Yes;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "SellSelectReceptionType";
        FormClosed += SellSelectReceptionType_FormClosed;
        KeyDown += FRMReception_KeyDown;
        PanelEx1.ResumeLayout(false);
        ResumeLayout(false);
    }
}
