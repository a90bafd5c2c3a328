using DevComponents.DotNetBar;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace AccountingUi.SanadUi.Forms;

[DesignerGenerated]
public partial class FRMMoeinReport : FormCustom.AccountingBaseForm
{
    public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
        try
        {
            Container components = this.components;
            if (components != null) {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        this.PanelEx1 = new PanelEx();
        this.LBLAfterSanad = new Label();
        this.Label6 = new Label();
        this.LBLMande = new Label();
        this.Label4 = new Label();
        this.LBLName = new Label();
        this.LBLCode = new Label();
        this.Label1 = new Label();
        this.Label2 = new Label();
        this.BTNMoeinTafsil = new ButtonX();
        this.BTNMoein = new ButtonX();
        this.PanelEx1.SuspendLayout();
        this.SuspendLayout();
        this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
        this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.PanelEx1.Controls.Add(this.LBLAfterSanad);
        this.PanelEx1.Controls.Add(this.Label6);
        this.PanelEx1.Controls.Add(this.LBLMande);
        this.PanelEx1.Controls.Add(this.Label4);
        this.PanelEx1.Controls.Add(this.LBLName);
        this.PanelEx1.Controls.Add(this.LBLCode);
        this.PanelEx1.Controls.Add(this.Label1);
        this.PanelEx1.Controls.Add(this.Label2);
        this.PanelEx1.Controls.Add(this.BTNMoeinTafsil);
        this.PanelEx1.Controls.Add(this.BTNMoein);
        this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
        this.PanelEx1.Dock = DockStyle.Fill;
        this.PanelEx1.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
        this.PanelEx1.Location = new System.Drawing.Point(0, 0);
        this.PanelEx1.Margin = new Padding(6);
        this.PanelEx1.Name = "PanelEx1";
        this.PanelEx1.Size = new System.Drawing.Size(519, 172);
        this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
        this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.PanelEx1.Style.BorderWidth = 5;
        this.PanelEx1.Style.CornerDiameter = 10;
        this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.PanelEx1.Style.GradientAngle = 90;
        this.PanelEx1.TabIndex = 3;
        this.LBLAfterSanad.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.LBLAfterSanad.BackColor = System.Drawing.Color.Transparent;
        this.LBLAfterSanad.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
        this.LBLAfterSanad.ForeColor = System.Drawing.Color.Red;
        this.LBLAfterSanad.Location = new System.Drawing.Point(11, 68);
        this.LBLAfterSanad.Margin = new Padding(2, 0, 2, 0);
        this.LBLAfterSanad.Name = "LBLAfterSanad";
        this.LBLAfterSanad.Size = new System.Drawing.Size(378, 28);
        this.LBLAfterSanad.TabIndex = 14;
        this.LBLAfterSanad.Text = "......";
        this.LBLAfterSanad.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.Label6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label6.BackColor = System.Drawing.Color.Transparent;
        this.Label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
        this.Label6.Location = new System.Drawing.Point(396, 68);
        this.Label6.Margin = new Padding(2, 0, 2, 0);
        this.Label6.Name = "Label6";
        this.Label6.Size = new System.Drawing.Size(112, 28);
        this.Label6.TabIndex = 13;
        this.Label6.Text = "مانده پس از سند :";
        this.Label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.LBLMande.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.LBLMande.BackColor = System.Drawing.Color.Transparent;
        this.LBLMande.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
        this.LBLMande.ForeColor = System.Drawing.Color.Red;
        this.LBLMande.Location = new System.Drawing.Point(11, 40);
        this.LBLMande.Margin = new Padding(2, 0, 2, 0);
        this.LBLMande.Name = "LBLMande";
        this.LBLMande.Size = new System.Drawing.Size(378, 28);
        this.LBLMande.TabIndex = 12;
        this.LBLMande.Text = "......";
        this.LBLMande.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.Label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label4.BackColor = System.Drawing.Color.Transparent;
        this.Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
        this.Label4.Location = new System.Drawing.Point(396, 38);
        this.Label4.Margin = new Padding(2, 0, 2, 0);
        this.Label4.Name = "Label4";
        this.Label4.Size = new System.Drawing.Size(112, 28);
        this.Label4.TabIndex = 11;
        this.Label4.Text = "[مانده فعلی :]";
        this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.LBLName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.LBLName.BackColor = System.Drawing.Color.Transparent;
        this.LBLName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
        this.LBLName.ForeColor = System.Drawing.Color.Red;
        this.LBLName.Location = new System.Drawing.Point(11, 9);
        this.LBLName.Margin = new Padding(2, 0, 2, 0);
        this.LBLName.Name = "LBLName";
        this.LBLName.Size = new System.Drawing.Size(213, 28);
        this.LBLName.TabIndex = 10;
        this.LBLName.Text = "......";
        this.LBLName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.LBLCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.LBLCode.BackColor = System.Drawing.Color.Transparent;
        this.LBLCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
        this.LBLCode.ForeColor = System.Drawing.Color.Red;
        this.LBLCode.Location = new System.Drawing.Point(288, 9);
        this.LBLCode.Margin = new Padding(2, 0, 2, 0);
        this.LBLCode.Name = "LBLCode";
        this.LBLCode.Size = new System.Drawing.Size(101, 28);
        this.LBLCode.TabIndex = 9;
        this.LBLCode.Text = "......";
        this.LBLCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label1.BackColor = System.Drawing.Color.Transparent;
        this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
        this.Label1.Location = new System.Drawing.Point(226, 9);
        this.Label1.Margin = new Padding(2, 0, 2, 0);
        this.Label1.Name = "Label1";
        this.Label1.Size = new System.Drawing.Size(101, 28);
        this.Label1.TabIndex = 8;
        this.Label1.Text = "[نام معین :]";
        this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.Label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label2.BackColor = System.Drawing.Color.Transparent;
        this.Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte("178"));
        this.Label2.Location = new System.Drawing.Point(396, 9);
        this.Label2.Margin = new Padding(2, 0, 2, 0);
        this.Label2.Name = "Label2";
        this.Label2.Size = new System.Drawing.Size(112, 28);
        this.Label2.TabIndex = 7;
        this.Label2.Text = "[کد معین :]";
        this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.BTNMoeinTafsil.AccessibleRole = AccessibleRole.PushButton;
        this.BTNMoeinTafsil.BackColor = System.Drawing.Color.Lavender;
        this.BTNMoeinTafsil.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
        this.BTNMoeinTafsil.Location = new System.Drawing.Point(15, 104);
        this.BTNMoeinTafsil.Margin = new Padding(6, 8, 6, 8);
        this.BTNMoeinTafsil.Name = "BTNMoeinTafsil";
        this.BTNMoeinTafsil.Size = new System.Drawing.Size(236, 45);
        this.BTNMoeinTafsil.TabIndex = 3;
        this.BTNMoeinTafsil.Text = "[گزارش معین با تفصیل (F4)]";
        this.BTNMoeinTafsil.Click += new EventHandler(this.BTNMoeinTafsil_Click);
        this.BTNMoein.AccessibleRole = AccessibleRole.PushButton;
        this.BTNMoein.BackColor = System.Drawing.Color.Lavender;
        this.BTNMoein.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
        this.BTNMoein.Location = new System.Drawing.Point(263, 104);
        this.BTNMoein.Margin = new Padding(6, 8, 6, 8);
        this.BTNMoein.Name = "BTNMoein";
        this.BTNMoein.Size = new System.Drawing.Size(242, 45);
        this.BTNMoein.TabIndex = 2;
        this.BTNMoein.Text = "[گزارش معین (F3)]";
        this.BTNMoein.Click += new EventHandler(this.BTNMoein_Click);
        this.AutoScaleDimensions = new System.Drawing.SizeF(11f, 24f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(519, 172);
        this.Controls.Add(this.PanelEx1);
        this.Font = new System.Drawing.Font("B Mitra", 12f, System.Drawing.FontStyle.Bold);
        this.KeyPreview = true;
        this.Margin = new Padding(6);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FRMMoeinReport";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.ShowIcon = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "[گزارش حساب معین]";
        this.KeyDown += new KeyEventHandler(this.FRMMoeinReport_KeyDown);
        this.PanelEx1.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    internal PanelEx PanelEx1;

    internal ButtonX BTNMoein;

    internal ButtonX BTNMoeinTafsil;

    internal Label Label2;

    internal Label Label1;

    internal Label LBLAfterSanad;

    internal Label Label6;

    internal Label LBLMande;

    internal Label Label4;

    internal Label LBLName;

    internal Label LBLCode;

    private decimal _Price;

    private int _SanadNO;

    private Guid _guidMoein = Guid.Empty;

    private Guid _guidTafsil = Guid.Empty;

    private Container components;
}
