using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom.UC;

namespace AccountingUi.Sell_.UC;

partial class UcTemplateCard
{
    private System.ComponentModel.IContainer components;
    private PanelEx panelEx3;
    private PictureBox Pic;
    private UcButtons btnOk;

    protected override void Dispose(bool disposing)
    {
        components?.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        panelEx3 = new PanelEx();
        btnOk = new UcButtons();
        Pic = new PictureBox();
        panelEx3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)Pic).BeginInit();
        SuspendLayout();
        // 
        // panelEx3
        // 
        panelEx3.CanvasColor = Color.Transparent;
        panelEx3.Controls.Add(btnOk);
        panelEx3.Controls.Add(Pic);
        panelEx3.DisabledBackColor = Color.Empty;
        panelEx3.Dock = DockStyle.Fill;
        panelEx3.Location = new Point(0, 0);
        panelEx3.Margin = new Padding(4, 5, 4, 5);
        panelEx3.Name = "panelEx3";
        panelEx3.Size = new Size(374, 231);
        panelEx3.Style.BackColor1.Color = Color.White;
        panelEx3.Style.BackColor2.Color = Color.White;
        panelEx3.Style.BorderColor.Color = Color.FromArgb(65, 81, 220);
        panelEx3.Style.BorderWidth = 0;
        panelEx3.Style.CornerDiameter = 10;
        panelEx3.Style.CornerType = eCornerType.Rounded;
        panelEx3.TabIndex = 276;
        // 
        // btnOk
        // 
        btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        btnOk.BackColor = Color.Transparent;
        btnOk.CornerType = EnButtonCornerType.Round;
        btnOk.Cursor = Cursors.Hand;
        btnOk.DisplayText = "انتخاب";
        btnOk.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        btnOk.IsShowMoreDetails = false;
        btnOk.Location = new Point(26, 196);
        btnOk.Margin = new Padding(4, 5, 4, 5);
        btnOk.Name = "btnOk";
        btnOk.RightToLeft = RightToLeft.Yes;
        btnOk.Size = new Size(320, 30);
        btnOk.TabIndex = 32;
        btnOk.Type = EnButtonType.Ok;
        btnOk.OnClick += btnOk_OnClick;
        // 
        // Pic
        // 
        Pic.Dock = DockStyle.Top;
        Pic.Location = new Point(0, 0);
        Pic.Name = "Pic";
        Pic.Size = new Size(374, 191);
        Pic.SizeMode = PictureBoxSizeMode.Zoom;
        Pic.TabIndex = 0;
        Pic.TabStop = false;
        // 
        // UcTemplateCard
        // 
        AutoScaleDimensions = new SizeF(8f, 20f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.Transparent;
        Controls.Add(panelEx3);
        Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
        Margin = new Padding(4, 5, 4, 5);
        Name = "UcTemplateCard";
        RightToLeft = RightToLeft.Yes;
        Size = new Size(374, 231);
        panelEx3.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)Pic).EndInit();
        ResumeLayout(false);
    }
}
