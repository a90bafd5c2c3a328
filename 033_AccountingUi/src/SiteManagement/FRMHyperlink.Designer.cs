namespace AccountingUi.SiteManagement
{
    partial class FRMHyperlink
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.BtnAdd = new System.Windows.Forms.Button();
            this.BtnDel = new System.Windows.Forms.Button();
            this.Pic = new System.Windows.Forms.PictureBox();
            this.labelX5 = new System.Windows.Forms.Label();
            this.CmbEnable = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.CMBEn = new DevComponents.Editors.ComboItem();
            this.CMBUnEn = new DevComponents.Editors.ComboItem();
            this.NumOrderID = new System.Windows.Forms.NumericUpDown();
            this.CmbCate = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.labelX4 = new System.Windows.Forms.Label();
            this.CmbTarget = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.CMBBlanck = new DevComponents.Editors.ComboItem();
            this.CmbParent = new DevComponents.Editors.ComboItem();
            this.CmbSearch = new DevComponents.Editors.ComboItem();
            this.CmbSelf = new DevComponents.Editors.ComboItem();
            this.CmbType = new DevComponents.Editors.ComboItem();
            this.TxtStyle = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TxtURL = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TxtTitle = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX7 = new System.Windows.Forms.Label();
            this.labelX6 = new System.Windows.Forms.Label();
            this.labelX3 = new System.Windows.Forms.Label();
            this.labelX2 = new System.Windows.Forms.Label();
            this.labelX1 = new System.Windows.Forms.Label();
            this.BtnACC = new DevComponents.DotNetBar.ButtonX();
            this.BTNCan = new DevComponents.DotNetBar.ButtonX();
            this.FDFace = new System.Windows.Forms.OpenFileDialog();
            this.panelEx1.SuspendLayout();
            this.groupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Pic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumOrderID)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.groupPanel1);
            this.panelEx1.Controls.Add(this.BtnACC);
            this.panelEx1.Controls.Add(this.BTNCan);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(519, 396);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.RoyalBlue;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // groupPanel1
            // 
            this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel1.Controls.Add(this.BtnAdd);
            this.groupPanel1.Controls.Add(this.BtnDel);
            this.groupPanel1.Controls.Add(this.Pic);
            this.groupPanel1.Controls.Add(this.labelX5);
            this.groupPanel1.Controls.Add(this.CmbEnable);
            this.groupPanel1.Controls.Add(this.NumOrderID);
            this.groupPanel1.Controls.Add(this.CmbCate);
            this.groupPanel1.Controls.Add(this.labelX4);
            this.groupPanel1.Controls.Add(this.CmbTarget);
            this.groupPanel1.Controls.Add(this.TxtStyle);
            this.groupPanel1.Controls.Add(this.TxtURL);
            this.groupPanel1.Controls.Add(this.TxtTitle);
            this.groupPanel1.Controls.Add(this.labelX7);
            this.groupPanel1.Controls.Add(this.labelX6);
            this.groupPanel1.Controls.Add(this.labelX3);
            this.groupPanel1.Controls.Add(this.labelX2);
            this.groupPanel1.Controls.Add(this.labelX1);
            this.groupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel1.Location = new System.Drawing.Point(12, 12);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.Size = new System.Drawing.Size(495, 331);
            this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel1.Style.BackColorGradientAngle = 90;
            this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderBottomWidth = 1;
            this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderLeftWidth = 1;
            this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderRightWidth = 1;
            this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderTopWidth = 1;
            this.groupPanel1.Style.CornerDiameter = 4;
            this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
            this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel1.TabIndex = 0;
            this.groupPanel1.Text = "[هایپرلینک]";
            this.groupPanel1.TitleImage = AccountingUi.Properties.Resources.HyperLink;
            // 
            // BtnAdd
            // 
            this.BtnAdd.Location = new System.Drawing.Point(8, 3);
            this.BtnAdd.Name = "BtnAdd";
            this.BtnAdd.Size = new System.Drawing.Size(37, 23);
            this.BtnAdd.TabIndex = 14;
            this.BtnAdd.TabStop = false;
            this.BtnAdd.Text = "...";
            this.BtnAdd.UseVisualStyleBackColor = true;
            this.BtnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // BtnDel
            // 
            this.BtnDel.Image = AccountingUi.Properties.Resources.Delete;
            this.BtnDel.Location = new System.Drawing.Point(8, 32);
            this.BtnDel.Name = "BtnDel";
            this.BtnDel.Size = new System.Drawing.Size(37, 23);
            this.BtnDel.TabIndex = 15;
            this.BtnDel.TabStop = false;
            this.BtnDel.UseVisualStyleBackColor = true;
            this.BtnDel.Click += new System.EventHandler(this.BtnDel_Click);
            // 
            // Pic
            // 
            this.Pic.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Pic.Location = new System.Drawing.Point(51, 3);
            this.Pic.Name = "Pic";
            this.Pic.Size = new System.Drawing.Size(87, 77);
            this.Pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.Pic.TabIndex = 16;
            this.Pic.TabStop = false;
            // 
            // labelX5
            // 
            this.labelX5.Location = new System.Drawing.Point(403, 145);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(75, 21);
            this.labelX5.TabIndex = 6;
            this.labelX5.Text = "[وضعیت لینک :]";
            this.labelX5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CmbEnable
            // 
            this.CmbEnable.DisplayMember = "Text";
            this.CmbEnable.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.CmbEnable.FormattingEnabled = true;
            this.CmbEnable.ItemHeight = 16;
            this.CmbEnable.Items.AddRange(new object[] {
            this.CMBEn,
            this.CMBUnEn});
            this.CmbEnable.Location = new System.Drawing.Point(144, 145);
            this.CmbEnable.Name = "CmbEnable";
            this.CmbEnable.Size = new System.Drawing.Size(248, 22);
            this.CmbEnable.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CmbEnable.TabIndex = 7;
            // 
            // CMBEn
            // 
            this.CMBEn.FontSize = 12F;
            this.CMBEn.FontStyle = System.Drawing.FontStyle.Bold;
            this.CMBEn.Text = "فعال";
            // 
            // CMBUnEn
            // 
            this.CMBUnEn.FontSize = 12F;
            this.CMBUnEn.FontStyle = System.Drawing.FontStyle.Bold;
            this.CMBUnEn.Text = "غیر فعال";
            // 
            // NumOrderID
            // 
            this.NumOrderID.Location = new System.Drawing.Point(292, 54);
            this.NumOrderID.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.NumOrderID.Name = "NumOrderID";
            this.NumOrderID.Size = new System.Drawing.Size(100, 21);
            this.NumOrderID.TabIndex = 13;
            this.NumOrderID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.NumOrderID.Enter += new System.EventHandler(this.NumOrderID_Enter);
            this.NumOrderID.Leave += new System.EventHandler(this.NumOrderID_Leave);
            // 
            // CmbCate
            // 
            this.CmbCate.DisplayMember = "Text";
            this.CmbCate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.CmbCate.FormattingEnabled = true;
            this.CmbCate.ItemHeight = 16;
            this.CmbCate.Location = new System.Drawing.Point(144, 173);
            this.CmbCate.Name = "CmbCate";
            this.CmbCate.Size = new System.Drawing.Size(248, 22);
            this.CmbCate.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CmbCate.TabIndex = 9;
            this.CmbCate.Enter += new System.EventHandler(this.CmbTarget_Enter);
            this.CmbCate.Leave += new System.EventHandler(this.CmbTarget_Leave);
            // 
            // labelX4
            // 
            this.labelX4.Location = new System.Drawing.Point(402, 52);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(75, 21);
            this.labelX4.TabIndex = 12;
            this.labelX4.Text = "[ترتیب نمایش :]";
            this.labelX4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CmbTarget
            // 
            this.CmbTarget.DisplayMember = "Text";
            this.CmbTarget.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.CmbTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbTarget.FormattingEnabled = true;
            this.CmbTarget.ItemHeight = 16;
            this.CmbTarget.Items.AddRange(new object[] {
            this.CMBBlanck,
            this.CmbParent,
            this.CmbSearch,
            this.CmbSelf,
            this.CmbType});
            this.CmbTarget.Location = new System.Drawing.Point(144, 115);
            this.CmbTarget.Name = "CmbTarget";
            this.CmbTarget.Size = new System.Drawing.Size(248, 22);
            this.CmbTarget.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CmbTarget.TabIndex = 5;
            this.CmbTarget.Enter += new System.EventHandler(this.CmbTarget_Enter);
            this.CmbTarget.Leave += new System.EventHandler(this.CmbTarget_Leave);
            // 
            // CMBBlanck
            // 
            this.CMBBlanck.FontSize = 12F;
            this.CMBBlanck.FontStyle = System.Drawing.FontStyle.Bold;
            this.CMBBlanck.Text = "نمایش محتوا در یک پنجره جدید بدون قاب";
            // 
            // CmbParent
            // 
            this.CmbParent.FontSize = 12F;
            this.CmbParent.FontStyle = System.Drawing.FontStyle.Bold;
            this.CmbParent.Text = "نمایش محتوا در پنجره فوری والد";
            // 
            // CmbSearch
            // 
            this.CmbSearch.FontSize = 12F;
            this.CmbSearch.FontStyle = System.Drawing.FontStyle.Bold;
            this.CmbSearch.Text = "نمایش محتوا در پنجره جستجو";
            // 
            // CmbSelf
            // 
            this.CmbSelf.FontSize = 12F;
            this.CmbSelf.FontStyle = System.Drawing.FontStyle.Bold;
            this.CmbSelf.Text = "نمایش محتوا در همان پنجره با فوکوس روی ان";
            // 
            // CmbType
            // 
            this.CmbType.FontSize = 12F;
            this.CmbType.FontStyle = System.Drawing.FontStyle.Bold;
            this.CmbType.Text = "نمایش محتوا در پنجره کامل بدون قاب";
            // 
            // TxtStyle
            // 
            this.TxtStyle.Border.Class = "TextBoxBorder";
            this.TxtStyle.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtStyle.Location = new System.Drawing.Point(16, 199);
            this.TxtStyle.Multiline = true;
            this.TxtStyle.Name = "TxtStyle";
            this.TxtStyle.Size = new System.Drawing.Size(376, 68);
            this.TxtStyle.TabIndex = 11;
            this.TxtStyle.Enter += new System.EventHandler(this.TxtTitle_Enter);
            this.TxtStyle.Leave += new System.EventHandler(this.TxtTitle_Leave);
            // 
            // TxtURL
            // 
            this.TxtURL.Border.Class = "TextBoxBorder";
            this.TxtURL.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtURL.Location = new System.Drawing.Point(16, 86);
            this.TxtURL.Name = "TxtURL";
            this.TxtURL.Size = new System.Drawing.Size(376, 21);
            this.TxtURL.TabIndex = 3;
            this.TxtURL.Enter += new System.EventHandler(this.TxtTitle_Enter);
            this.TxtURL.Leave += new System.EventHandler(this.TxtTitle_Leave);
            // 
            // TxtTitle
            // 
            this.TxtTitle.Border.Class = "TextBoxBorder";
            this.TxtTitle.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtTitle.Location = new System.Drawing.Point(144, 23);
            this.TxtTitle.Name = "TxtTitle";
            this.TxtTitle.Size = new System.Drawing.Size(248, 21);
            this.TxtTitle.TabIndex = 1;
            this.TxtTitle.Enter += new System.EventHandler(this.TxtTitle_Enter);
            this.TxtTitle.Leave += new System.EventHandler(this.TxtTitle_Leave);
            // 
            // labelX7
            // 
            this.labelX7.Location = new System.Drawing.Point(403, 115);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(75, 21);
            this.labelX7.TabIndex = 4;
            this.labelX7.Text = "[نوع نمایش :]";
            this.labelX7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelX6
            // 
            this.labelX6.Location = new System.Drawing.Point(403, 86);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(75, 21);
            this.labelX6.TabIndex = 2;
            this.labelX6.Text = "[آدرس لینک :]";
            this.labelX6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelX3
            // 
            this.labelX3.Location = new System.Drawing.Point(403, 199);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(75, 68);
            this.labelX3.TabIndex = 10;
            this.labelX3.Text = "[سبک :]";
            this.labelX3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelX2
            // 
            this.labelX2.Location = new System.Drawing.Point(403, 173);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(75, 21);
            this.labelX2.TabIndex = 8;
            this.labelX2.Text = "[دسته بندی :]";
            this.labelX2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelX1
            // 
            this.labelX1.Location = new System.Drawing.Point(403, 21);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(75, 21);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "[عنوان :]";
            this.labelX1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnACC
            // 
            this.BtnACC.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnACC.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnACC.Image = AccountingUi.Properties.Resources.accept;
            this.BtnACC.Location = new System.Drawing.Point(120, 349);
            this.BtnACC.Name = "BtnACC";
            this.BtnACC.Size = new System.Drawing.Size(105, 38);
            this.BtnACC.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnACC.TabIndex = 1;
            this.BtnACC.Text = "[ثبت(F5)]";
            this.BtnACC.Click += new System.EventHandler(this.BtnACC_Click);
            // 
            // BTNCan
            // 
            this.BTNCan.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNCan.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNCan.Image = AccountingUi.Properties.Resources.cancel;
            this.BTNCan.Location = new System.Drawing.Point(12, 349);
            this.BTNCan.Name = "BTNCan";
            this.BTNCan.Size = new System.Drawing.Size(105, 38);
            this.BTNCan.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNCan.TabIndex = 2;
            this.BTNCan.TabStop = false;
            this.BTNCan.Text = "[لغو(Esc)]";
            this.BTNCan.Click += new System.EventHandler(this.BTNCan_Click);
            // 
            // FDFace
            // 
            this.FDFace.FileName = "openFileDialog1";
            // 
            // FRMHyperlink
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(519, 396);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMHyperlink";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[هایپرلینک]";
            this.Load += new System.EventHandler(this.FRMHyperlink_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMHyperlink_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.groupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Pic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumOrderID)).EndInit();
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.ButtonX BtnACC;
        private DevComponents.DotNetBar.ButtonX BTNCan;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        private System.Windows.Forms.Label labelX7;
        private System.Windows.Forms.Label labelX6;
        private System.Windows.Forms.Label labelX4;
        private System.Windows.Forms.Label labelX3;
        private System.Windows.Forms.Label labelX2;
        private System.Windows.Forms.Label labelX1;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtTitle;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtStyle;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtURL;
        private DevComponents.DotNetBar.Controls.ComboBoxEx CmbCate;
        private DevComponents.DotNetBar.Controls.ComboBoxEx CmbTarget;
        private DevComponents.Editors.ComboItem CMBBlanck;
        private DevComponents.Editors.ComboItem CmbParent;
        private DevComponents.Editors.ComboItem CmbSearch;
        private DevComponents.Editors.ComboItem CmbSelf;
        private DevComponents.Editors.ComboItem CmbType;
        private System.Windows.Forms.NumericUpDown NumOrderID;
        private System.Windows.Forms.Label labelX5;
        private DevComponents.DotNetBar.Controls.ComboBoxEx CmbEnable;
        private DevComponents.Editors.ComboItem CMBEn;
        private DevComponents.Editors.ComboItem CMBUnEn;
        private System.Windows.Forms.Button BtnAdd;
        private System.Windows.Forms.Button BtnDel;
        private System.Windows.Forms.PictureBox Pic;
        private System.Windows.Forms.OpenFileDialog FDFace;
    }
}
