using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.Drawing;
using System.Windows.Forms;


namespace PayamakUi.Forms.FRMPhoneBook
{
    partial class FRMPersonGroup : Form
    {
        //Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMPersonGroup));
            this.BtnRegister = new ButtonX();
            this.GroupPanel1 = new GroupPanel();
            this.Btncancela = new ButtonX();
            this.GroupPanel2 = new GroupPanel();
            this.TXTGroup = new TextBoxX();
            this.LabelX1 = new System.Windows.Forms.Label();
            this.GroupPanel1.SuspendLayout();
            this.GroupPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // BtnRegister
            // 
            this.BtnRegister.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnRegister.Anchor = AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.BtnRegister.ColorTable = eButtonColor.OrangeWithBackground;
            this.BtnRegister.Image = (Image)resources.GetObject("BtnRegister.Image");
            this.BtnRegister.ImagePosition = eImagePosition.Right;
            this.BtnRegister.Location = new Point(48, 59);
            this.BtnRegister.Name = "BtnRegister";
            this.BtnRegister.Size = new Size(42, 33);
            this.BtnRegister.Style = eDotNetBarStyle.Office2013;
            this.BtnRegister.TabIndex = 5;
            this.BtnRegister.Click += this.BtnRegister_Click_1;
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.CanvasColor = SystemColors.Control;
            this.GroupPanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.GroupPanel1.Controls.Add(this.BtnRegister);
            this.GroupPanel1.Controls.Add(this.Btncancela);
            this.GroupPanel1.Controls.Add(this.GroupPanel2);
            this.GroupPanel1.DisabledBackColor = Color.Empty;
            this.GroupPanel1.Dock = DockStyle.Fill;
            this.GroupPanel1.Location = new Point(0, 0);
            this.GroupPanel1.Name = "GroupPanel1";
            this.GroupPanel1.Size = new Size(213, 107);
            // 
            // 
            // 
            this.GroupPanel1.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.GroupPanel1.Style.BackColorGradientAngle = 90;
            this.GroupPanel1.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.GroupPanel1.Style.BorderBottom = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderBottomWidth = 3;
            this.GroupPanel1.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.GroupPanel1.Style.BorderLeft = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderLeftWidth = 3;
            this.GroupPanel1.Style.BorderRight = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderRightWidth = 3;
            this.GroupPanel1.Style.BorderTop = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderTopWidth = 3;
            this.GroupPanel1.Style.CornerDiameter = 4;
            this.GroupPanel1.Style.CornerType = eCornerType.Rounded;
            this.GroupPanel1.Style.TextAlignment = eStyleTextAlignment.Center;
            this.GroupPanel1.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.GroupPanel1.StyleMouseDown.CornerType = eCornerType.Square;
            // 
            // 
            // 
            this.GroupPanel1.StyleMouseOver.CornerType = eCornerType.Square;
            this.GroupPanel1.TabIndex = 6;
            // 
            // Btncancela
            // 
            this.Btncancela.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Btncancela.Anchor = AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.Btncancela.ColorTable = eButtonColor.OrangeWithBackground;
            this.Btncancela.Image = (Image)resources.GetObject("Btncancela.Image");
            this.Btncancela.ImagePosition = eImagePosition.Right;
            this.Btncancela.Location = new Point(3, 59);
            this.Btncancela.Name = "Btncancela";
            this.Btncancela.Size = new Size(39, 33);
            this.Btncancela.Style = eDotNetBarStyle.Office2013;
            this.Btncancela.TabIndex = 4;
            this.Btncancela.TabStop = false;
            this.Btncancela.Click += this.Btncancela_Click_1;
            // 
            // GroupPanel2
            // 
            this.GroupPanel2.Anchor = AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.GroupPanel2.CanvasColor = SystemColors.Control;
            this.GroupPanel2.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.GroupPanel2.Controls.Add(this.TXTGroup);
            this.GroupPanel2.Controls.Add(this.LabelX1);
            this.GroupPanel2.DisabledBackColor = Color.Empty;
            this.GroupPanel2.Location = new Point(3, 9);
            this.GroupPanel2.Name = "GroupPanel2";
            this.GroupPanel2.Size = new Size(197, 39);
            // 
            // 
            // 
            this.GroupPanel2.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.GroupPanel2.Style.BackColorGradientAngle = 90;
            this.GroupPanel2.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.GroupPanel2.Style.BorderBottom = eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderBottomWidth = 2;
            this.GroupPanel2.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.GroupPanel2.Style.BorderLeft = eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderLeftWidth = 2;
            this.GroupPanel2.Style.BorderRight = eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderRightWidth = 2;
            this.GroupPanel2.Style.BorderTop = eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderTopWidth = 2;
            this.GroupPanel2.Style.CornerDiameter = 4;
            this.GroupPanel2.Style.CornerType = eCornerType.Rounded;
            this.GroupPanel2.Style.TextAlignment = eStyleTextAlignment.Center;
            this.GroupPanel2.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.GroupPanel2.Style.TextLineAlignment = eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.GroupPanel2.StyleMouseDown.CornerType = eCornerType.Square;
            // 
            // 
            // 
            this.GroupPanel2.StyleMouseOver.CornerType = eCornerType.Square;
            this.GroupPanel2.TabIndex = 6;
            // 
            // TXTGroup
            // 
            // 
            // 
            // 
            this.TXTGroup.Border.Class = "TextBoxBorder";
            this.TXTGroup.Border.CornerType = eCornerType.Square;
            this.TXTGroup.Location = new Point(3, 7);
            this.TXTGroup.Name = "TXTGroup";
            this.TXTGroup.Size = new Size(142, 20);
            this.TXTGroup.TabIndex = 0;
            this.TXTGroup.Enter += this.TXTGroup_Enter;
            this.TXTGroup.Leave += this.TXTGroup_Leave;
            // 
            // LabelX1
            // 
            this.LabelX1.Anchor = AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.LabelX1.BackColor = Color.Transparent;
            this.LabelX1.Text = "";
            this.LabelX1.Location = new Point(157, 7);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new Size(31, 23);
            this.LabelX1.TabIndex = 2;
            this.LabelX1.Text = "گروه :";
            // 
            // FRMPersonGroup
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new Size(213, 107);
            Controls.Add(this.GroupPanel1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMPersonGroup";
            RightToLeft = RightToLeft.Yes;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "گروه شخص";
            KeyDown += this.FRMPersonGroup_KeyDown;
            this.GroupPanel1.ResumeLayout(false);
            this.GroupPanel2.ResumeLayout(false);
            ResumeLayout(false);

        }

        internal ButtonX BtnRegister;
        internal GroupPanel GroupPanel1;
        internal TextBoxX TXTGroup;
        internal Label LabelX1;
        internal ButtonX Btncancela;
        internal GroupPanel GroupPanel2;
    }
}
